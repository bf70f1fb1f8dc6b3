using UnityEngine;

public class SettingMenu : SimpleMenu<SettingMenu>
{
    [Header("Sounds")]
    public Switch musicSwitch;
    public Switch soundSwitch;

    public static new void Show()
    {
        Open();
        Instance.Sync();
    }

    void Sync()
    {
        // As in PauseMenu: on means muted; the switches are set before listening so no change fires.
        musicSwitch.onValueChanged.RemoveAllListeners();
        soundSwitch.onValueChanged.RemoveAllListeners();
        musicSwitch.isOn = PlayerPrefsManager.GetMusicVolume() <= 0;
        soundSwitch.isOn = PlayerPrefsManager.GetSoundVolume() <= 0;
        musicSwitch.onValueChanged.AddListener(OnMusicToggle);
        soundSwitch.onValueChanged.AddListener(OnSoundToggle);
    }

    void OnMusicToggle(bool isOn)
    {
        int volume = isOn ? 0 : 1;
        PlayerPrefsManager.SetMusicVolume(volume);
        GlobalEventsTrigger.OnMusicVolumeChangedTrigger(volume);
    }

    void OnSoundToggle(bool isOn)
    {
        int volume = isOn ? 0 : 1;
        PlayerPrefsManager.SetSoundVolume(volume);
        GlobalEventsTrigger.OnSoundVolumeChangedTrigger(volume);
    }

    public override void OnBackPressed()
    {
        Close();
    }
}
