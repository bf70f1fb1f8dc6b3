/*
 * The game-over screen showing score, gold and ruby. If the run was doubled, Show pays gold and
 * ruby once more and displays twice the amounts. Retry and Home both close it and load MainMenu
 * with an "open_menu" extra of "Equip" or "Stage". The back key acts like Home.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameOverMenu : SimpleMenu<GameOverMenu>
{
    [Header("Texts")]
    public TextMeshProUGUI textScore;
    public TextMeshProUGUI textGold;
    public TextMeshProUGUI textRuby;

    [Header("Buttons")]
    public Button buttonRetry;
    public Button buttonHome;

    protected override void Awake()
    {
        base.Awake();
        buttonRetry.onClick.AddListener(() => BackToMainMenu("Equip"));
        buttonHome.onClick.AddListener(() => BackToMainMenu("Stage"));
    }

    public static void Show(int score, int gold, int ruby, bool isDoubled)
    {
        Open();
        // The game manager already paid the run's money once; doubling pays it again.
        if (isDoubled)
        {
            MoneySystem.Instance.AddGolds(gold);
            MoneySystem.Instance.AddRubys(ruby);
        }
        int times = isDoubled ? 2 : 1;
        Instance.textScore.text = score.ToString();
        // A doubled run with 40 gold pays 40 more and shows 80.
        Instance.textGold.text = (gold * times).ToString();
        Instance.textRuby.text = (ruby * times).ToString();
    }

    private void BackToMainMenu(string openMenu)
    {
        Close();
        SceneLoader.Load(new Intent("MainMenu").PutExtra("open_menu", openMenu));
    }

    public override void OnBackPressed()
    {
        BackToMainMenu("Stage");
    }
}
