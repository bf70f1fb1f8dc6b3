using UnityEngine;

public class GameLevelController : MonoBehaviour
{
    public static GameLevelController Instance;

    // The selected level's waves (the scene builds only that one).
    public WaveRoot ActiveEnemyWave;

    void Awake()
    {
        Instance = this;
    }
}
