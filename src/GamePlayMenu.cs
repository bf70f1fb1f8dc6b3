/*
 * The in-game HUD. It shows gold and ruby labels and wires the pause and speed-up buttons to the
 * gameplay manager through Finder. ShowGold and ShowRuby write the number directly. The missile
 * button starts hidden and shows only when PlayerPrefsManager allows missile support. A tap
 * disables it until MissileSupportController calls back when the strike ends, and that callback
 * enables it again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayMenu : SimpleMenu<GamePlayMenu>
{
    [Header("Money")]
    public TextMeshProUGUI textGold;
    public TextMeshProUGUI textRuby;
    public Image goldTargetPosition;

    [Header("Buttons")]
    public Button buttonUseMissile;
    public Button buttonPause;
    public Button buttonSpeedUp;

    private bool isMissileRunning;

    protected override void Awake()
    {
        base.Awake();
        // Hidden until the game manager (or the intro) says missile support is unlocked.
        buttonUseMissile.gameObject.SetActive(false);
        buttonUseMissile.onClick.AddListener(OnUseMissile);
        buttonPause.onClick.AddListener(() => Finder.Instance.gamePlayerManager.ShowPauseMenu(true));
        buttonSpeedUp.onClick.AddListener(() => Finder.Instance.gamePlayerManager.SpeedUp(true));
    }

    public void ShowGold(int gold, bool isAnimate)
    {
        textGold.text = gold.ToString();
    }

    public void ShowRuby(int ruby, bool isAnimate)
    {
        textRuby.text = ruby.ToString();
    }

    public void SetActiveButtonUseMissile()
    {
        buttonUseMissile.gameObject.SetActive(PlayerPrefsManager.IsCanUseMissileSupport());
    }

    private void OnUseMissile()
    {
        // One strike at a time: taps while the missiles fly do nothing.
        if (isMissileRunning) return;
        isMissileRunning = true;
        buttonUseMissile.interactable = false;
        // The callback passed here is the only place that clears isMissileRunning.
        MissileSupportController.Instance.SpawnMissiles(() =>
        {
            isMissileRunning = false;
            buttonUseMissile.interactable = true;
        });
    }
}
