/// <summary>
/// PlayerPrefsManager.SetLastFinishedLevelInfo stores an instance as JSON text under a single
/// PlayerPrefs key.
/// </summary>
[System.Serializable]
public class LastFinishedLevelInfo
{
    public int stage;
    public int level;
    public int stars;
    public bool isShowed;

    public LastFinishedLevelInfo(int stage, int level, int stars, bool isShowed)
    {
        this.stage = stage;
        this.level = level;
        this.stars = stars;
        this.isShowed = isShowed;
    }
}
