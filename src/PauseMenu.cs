/*
 * Pause dialog with resume, quit, music and sound switches. A switch is on when its stored volume
 * is zero, so on means muted; toggling stores 0 or 1 and raises a global volume event. Quit asks
 * for confirmation; confirming closes the dialog and returns to the main menu, directly if a
 * first-time purchase is recorded and otherwise through the game player's finish-level ads. Resume
 * and the back key close the dialog and unpause the game player.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PauseMenu : Dialog<PauseMenu>
{
    [Header("Buttons")]
    public Button buttonResume;
    public Button buttonQuit;

    [Header("Sounds")]
    public Switch musicSwitch;
    public Switch soundSwitch;

    private void Start()
    {
        if (buttonResume != null)
            buttonResume.onClick.AddListener(Resume);
        if (buttonQuit != null)
            buttonQuit.onClick.AddListener(OnQuitPressed);

        musicSwitch.isOn = PlayerPrefsManager.GetMusicVolume() <= 0;
        soundSwitch.isOn = PlayerPrefsManager.GetSoundVolume() <= 0;

        musicSwitch.onValueChanged.AddListener(OnMusicToggle);
        soundSwitch.onValueChanged.AddListener(OnSoundToggle);
    }
    public static void Show()
    {
        Open();
        SingletonDontDestroyMono<OneTracker>.Instance.TriggerEvent(FireBaseEvent.EVENT_PAUSE);
    }

    public static void Hide()
    {
        Close();
    }

    private void OnMusicToggle(bool isOn)
    {
        // On means muted: on stores 0, off stores 1.
        int volume = isOn ? 0 : 1;
        // Stored only when different, but the event fires on every toggle.
        if (PlayerPrefsManager.GetMusicVolume() != volume)
            PlayerPrefsManager.SetMusicVolume(volume);
        GlobalEventsTrigger.OnMusicVolumeChangedTrigger(volume);
    }

    private void OnSoundToggle(bool isOn)
    {
        int volume = isOn ? 0 : 1;
        if (PlayerPrefsManager.GetSoundVolume() != volume)
            PlayerPrefsManager.SetSoundVolume(volume);
        GlobalEventsTrigger.OnSoundVolumeChangedTrigger(volume);
    }

    public void OnQuitPressed()
    {
        new DialogBuilder()
            .SetTitle("NOTICE")
            .SetMessage("You'll lost all gems and score on game!\nStill want to give up?")
            .SetOnPositiveButtonClick(OnClickedPopupOK)
            .SetOnNegativeButtonClick(OnClickedPopupClose)
            .Show();
    }

    void OnClickedPopupClose()
    {
    }

    void OnClickedPopupOK()
    {
        // The dialog closes before the scene load or the ad starts.
        Close();

        Intent mainMenuIntent = new Intent("MainMenu");
        int firstTimePurchase = PlayerPrefsManager.GetInt("first_time_purchase", 0);
        if (firstTimePurchase >= 1)
        {
            SceneLoader.Load(mainMenuIntent, true);
        }
        else
            Finder.Instance.gamePlayerManager.ShowFinishLevelAds(mainMenuIntent);
    }

    void Resume()
    {
        Close();
        // The pause flag is cleared only when a game player manager exists.
        if (Finder.Instance.gamePlayerManager != null)
        {
            Finder.Instance.gamePlayerManager.Pause(false);
        }
    }

    public override void OnBackPressed()
    {
        Resume();
    }
}
