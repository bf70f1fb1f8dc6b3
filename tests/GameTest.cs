using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh engine, with the project's scenes registered, as the start does.
public abstract class GameTest : System.IDisposable
{
    protected GameTest()
    {
        EngineLoop.Reset();
        Scenes.Register();
        SceneLoader.GetExtras();
    }

    // No script may have thrown inside the frame loop.
    public void Dispose()
    {
        Assert.DoesNotContain(Debug.Lines, line => line.Contains("Exception"));
    }

    protected static void Load(string scene, float seconds = 0.1f)
    {
        SceneManager.LoadScene(scene);
        EngineLoop.Run(seconds);
    }

    // The device's back key, pressed for one frame.
    protected static void Back()
    {
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Step();
    }

    protected static bool Shown(Component menu)
    {
        return menu != null && menu.gameObject.activeInHierarchy;
    }

    // The player's shots: every zombie on screen dies.
    protected static void ShootAll()
    {
        foreach (BaseEnemy zombie in GameLevelController.Instance.ActiveEnemyWave.SpawnedZombies.ToArray())
            zombie.Die();
    }

    protected static bool Until(System.Func<bool> cond, float seconds = 120, bool shoot = false)
    {
        return EngineLoop.RunUntil(() =>
        {
            if (cond()) return true;
            if (shoot && GameLevelController.Instance != null) ShootAll();
            return false;
        }, seconds);
    }
}
