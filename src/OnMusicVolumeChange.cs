/// <summary>
/// Carries the music volume passed to GlobalEventsTrigger.OnMusicVolumeChangedTrigger.
/// </summary>
public class OnMusicVolumeChange
{
    public float currentVolume;
}
