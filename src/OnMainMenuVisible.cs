/// <summary>
/// Marker event with no data, raised by GlobalEventsTrigger.TriggerEventOnMainMenuVisible.
/// </summary>
public class OnMainMenuVisible
{
}
