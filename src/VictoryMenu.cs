/*
 * Shows the results of a won level. Show opens the menu, pays the money a second time when
 * doubled, fills in the score, combo, health, gold and ruby texts and lights the earned stars.
 * Both buttons and a back press close the menu and load the main menu scene with an intent naming
 * the menu to open there: Equip for Next, and Stage otherwise.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VictoryMenu : SimpleMenu<VictoryMenu>
{
    [Header("Texts")]
    public TextMeshProUGUI textScore;
    public TextMeshProUGUI textCombo;
    public TextMeshProUGUI textHealth;
    public TextMeshProUGUI textGold;
    public TextMeshProUGUI textRuby;

    [Header("Stars")]
    public GameObject[] stars;
    public GameObject comboStar;
    public GameObject healthStar;

    [Header("Buttons")]
    public Button buttonNext;
    public Button buttonHome;

    protected override void Awake()
    {
        base.Awake();
        // After the intro, Next opens the selected level (1-1) rather than the one after it.
        buttonNext.onClick.AddListener(() => BackToMainMenu(Finder.Instance.gamePlayerManager.playMode != PlayMode.INTRO, "Equip"));
        buttonHome.onClick.AddListener(() => BackToMainMenu(false, "Stage"));
    }

    public static void Show(int score, int combo, int health, int gold, int ruby, int numberOfStars,
        bool isComboStar, bool isHealthStar, bool isDoubled)
    {
        Open();
        // The game manager already paid the run's money once; doubling pays it again.
        if (isDoubled)
        {
            MoneySystem.Instance.AddGolds(gold);
            MoneySystem.Instance.AddRubys(ruby);
        }
        // The gold and ruby shown are the run's amounts times this, so 30 gold doubled shows 60,
        // matching the two payments.
        int times = isDoubled ? 2 : 1;
        VictoryMenu menu = Instance;
        menu.textScore.text = score.ToString();
        menu.textCombo.text = combo.ToString();
        menu.textHealth.text = health.ToString();
        menu.textGold.text = (gold * times).ToString();
        menu.textRuby.text = (ruby * times).ToString();
        // Stars light in order, so with three star objects and numberOfStars of 2, the first two
        // show.
        for (int i = 0; i < menu.stars.Length; i++)
        {
            menu.stars[i].SetActive(i < numberOfStars);
        }
        menu.comboStar.SetActive(isComboStar);
        menu.healthStar.SetActive(isHealthStar);
        // The star sound plays only when at least one star is earned; combo and health stars on
        // their own do not play it.
        if (numberOfStars > 0)
        {
            SingletonBehaviour<SoundManager>.Instance.PlaySoundStar();
        }
    }

    private void BackToMainMenu(bool isNextLevel, string openMenu)
    {
        Close();
        Intent intent = new Intent("MainMenu").PutExtra("open_menu", openMenu);
        if (isNextLevel)
        {
            intent.PutExtra("next_level", "true");
        }
        SceneLoader.Load(intent);
    }

    public override void OnBackPressed()
    {
        BackToMainMenu(false, "Stage");
    }
}
