public enum WarningType
{
    Normal,
    Danger
}
