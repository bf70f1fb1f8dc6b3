/// <summary>
/// Marker event with no data, raised by GlobalEventsTrigger.TriggerEventOnGamePlayEnding.
/// </summary>
public class OnGamePlayEnding
{
}
