/// <summary>
/// Carries the sound volume passed to GlobalEventsTrigger.OnSoundVolumeChangedTrigger.
/// </summary>
public class OnSoundVolumeChange
{
    public float currentVolume;
}
