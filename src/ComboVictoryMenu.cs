/*
 * The combo-mode result screen. Show opens it and writes the gold and ruby amounts. The Home
 * button and the back key both close it and load the MainMenu scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ComboVictoryMenu : SimpleMenu<ComboVictoryMenu>
{
    [Header("References")]
    public TextMeshProUGUI textGold;
    public TextMeshProUGUI textRuby;
    public Button buttonHome;

    protected override void Awake()
    {
        base.Awake();
        buttonHome.onClick.AddListener(BackToMainMenu);
    }

    public static void Show(int gold, int ruby)
    {
        Open();
        Instance.textGold.text = gold.ToString();
        Instance.textRuby.text = ruby.ToString();
    }

    private void BackToMainMenu()
    {
        // Popped from the menu stack before the scene load starts.
        Close();
        SceneLoader.Load(new Intent("MainMenu"));
    }

    public override void OnBackPressed()
    {
        BackToMainMenu();
    }
}
