/// <summary>
/// Marker event with no data, raised by GlobalEventsTrigger.TriggerEventOnGameShowUpReadyEnd.
/// </summary>
public class OnGameShowUpReadyEnd
{
}
