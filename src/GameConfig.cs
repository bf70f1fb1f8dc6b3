public class GameConfig
{
    public static readonly GameConfig Instance = new GameConfig();

    // Number of levels of each stage, stage 1 first.
    public int[] levelOfStages = { 10, 10, 10 };
}
