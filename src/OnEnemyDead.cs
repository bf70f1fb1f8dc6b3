/// <summary>
/// Event payload naming the enemy that died; GrenadeIndicator counts these.
/// </summary>
public class OnEnemyDead
{
    public BaseEnemy deadEnemy;
}
