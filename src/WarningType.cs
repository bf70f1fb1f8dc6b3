/// <summary>
/// The kinds of warning; Normal is the only one.
/// </summary>
public enum WarningType
{
    Normal
}
