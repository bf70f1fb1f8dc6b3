/// <summary>
/// Marker event with no data, raised by GlobalEventsTrigger.TriggerEventOnReviveSuccess.
/// </summary>
public class OnReviveSuccess
{
}
