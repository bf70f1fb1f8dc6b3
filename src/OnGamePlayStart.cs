/// <summary>
/// Marker event with no data, raised by GlobalEventsTrigger.TriggerEventOnGamePlayStart.
/// </summary>
public class OnGamePlayStart
{
}
