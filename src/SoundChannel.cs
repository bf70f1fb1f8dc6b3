/// <summary>
/// Lists five kinds of sound: UI, zombie hit, zombie death, warning and player hurt.
/// </summary>
public enum SoundChannel
{
    UI,
    ZombieHit,
    ZombieDead,
    Warning,
    PlayerHurt
}
