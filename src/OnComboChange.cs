/// <summary>
/// Event payload carrying the combo count at the moment it is raised.
/// </summary>
public class OnComboChange
{
    public int currentCombo;
}
