/// <summary>
/// Raised by PlayerController: changeValue is negative for damage and positive on revive.
/// </summary>
public class OnPlayerHealthChange
{
    public float changeValue;
    public float currentHealth;
    public float maxHealth;
}
