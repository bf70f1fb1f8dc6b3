/// <summary>
/// Marker event that GrenadeIndicator raises when its kills reach killsToCharge.
/// </summary>
public class OnGrenadeFullCharged
{
}
