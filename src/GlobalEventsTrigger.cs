// Raises the game-wide events through EventManager.
public static class GlobalEventsTrigger
{
    /// <summary>
    /// Each trigger builds a new event object per call and passes it to EventManager.Instance, so
    /// no event instance is shared between two raises.
    /// </summary>
    public static void TriggerEventOnGamePlayStart()
    {
        EventManager.Instance.TriggerEvent(new OnGamePlayStart());
    }

    public static void TriggerEventOnGamePlayEnding()
    {
        EventManager.Instance.TriggerEvent(new OnGamePlayEnding());
    }

    public static void TriggerEventOnReviveSuccess()
    {
        EventManager.Instance.TriggerEvent(new OnReviveSuccess());
    }

    public static void TriggerEventOnGameShowUpReadyEnd()
    {
        EventManager.Instance.TriggerEvent(new OnGameShowUpReadyEnd());
    }

    public static void TriggerEventOnMainMenuVisible()
    {
        EventManager.Instance.TriggerEvent(new OnMainMenuVisible());
    }

    /// <summary>
    /// The isHurt argument is copied into the event unchanged, so listeners see whatever the caller
    /// passed.
    /// </summary>
    public static void TriggerEventOnPlayerCompleteStage(bool isHurt)
    {
        EventManager.Instance.TriggerEvent(new OnPlayerCompleteStage { isHurt = isHurt });
    }

    /// <summary>
    /// The volume triggers only announce the new value in currentVolume; storing it is separate,
    /// through PlayerPrefsManager.SetMusicVolume or SetSoundVolume.
    /// </summary>
    public static void OnMusicVolumeChangedTrigger(float volume)
    {
        EventManager.Instance.TriggerEvent(new OnMusicVolumeChange { currentVolume = volume });
    }

    public static void OnSoundVolumeChangedTrigger(float volume)
    {
        EventManager.Instance.TriggerEvent(new OnSoundVolumeChange { currentVolume = volume });
    }
}
