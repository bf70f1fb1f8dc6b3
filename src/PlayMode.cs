/// <summary>
/// Picks which gameplay variant Scenes.BuildGamePlay builds, including its waves.
/// </summary>
public enum PlayMode
{
    INTRO,
    LEVEL,
    COMBO
}
