/// <summary>
/// Marker event with no fields; its type is its only information.
/// </summary>
public class OnMainMenuInvisible
{
}
