/*
 * Plays a fresh save through its first session without a player and prints what the game kept. It
 * registers the scenes and loads "Loading". It then drives the game with EngineLoop.RunUntil,
 * which keeps checking a condition until it holds or a limit of 300 runs out. During the intro,
 * each check taps any shown dialog and active tutorial view, and taps the missile button once.
 * Then it taps Next and Play and kills every spawned zombie until a result screen shows. Finally
 * it prints the wallet, the saved 1-1 record, completed progress and the open menus. It returns 1
 * if the intro or the level never ends, otherwise 0.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Stands in for the Unity player: loads the first scene on a fresh save and plays as a new player: the
// intro (tapping each dialog and tutorial as it shows, and the missile button when asked), Next, then
// level 1-1 shooting every zombie as it appears, Next, and reports what the game kept. The log goes to
// the console.
public static class Program
{
    /// <summary>
    /// Invokes the button's click listeners directly, then runs the loop for 0.5 so the response
    /// can take effect before the next check.
    /// </summary>
    static void Tap(UnityEngine.UI.Button button)
    {
        Console.WriteLine("tap " + button.name);
        button.onClick.Invoke();
        EngineLoop.Run(0.5f);
    }

    static bool Shown(Component menu)
    {
        // A menu that is null or inactive anywhere up its hierarchy counts as hidden.
        return menu != null && menu.gameObject.activeInHierarchy;
    }

    public static int Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Loading");

        bool called = false;
        if (!EngineLoop.RunUntil(() =>
        {
            // While the gameplay scene is still loading, keeps polling without tapping anything.
            if (GamePlayMenu.Instance == null) return false;
            if (Shown(DialogScript.Instance)) Tap(DialogScript.Instance.buttonPositive);
            foreach (GameObject tut in Finder.Instance.tutorialManager.tutViews)
                if (tut != null && tut.activeSelf) Tap(tut.GetComponent<UnityEngine.UI.Button>());
            // The called flag limits this to one tap, and the timeScale check waits while game
            // time is stopped.
            if (!called && Shown(GamePlayMenu.Instance.buttonUseMissile) && Time.timeScale > 0)
            {
                called = true;
                Tap(GamePlayMenu.Instance.buttonUseMissile);
            }
            return Shown(VictoryMenu.Instance);
        }, 300))
        {
            Console.WriteLine("the intro did not end");
            return 1;
        }
        Console.WriteLine("intro: scene " + SceneManager.GetActiveScene().name + ", wallet " +
                          MoneySystem.Instance.GetCurrentGolds() + " gold, " + MoneySystem.Instance.GetCurrentRubys() + " rubies");
        Tap(VictoryMenu.Instance.buttonNext);
        Tap(EquipMenu.Instance.buttonPlay);

        // Shoot every zombie until a result screen shows.
        bool ended = EngineLoop.RunUntil(() =>
        {
            if (GameLevelController.Instance != null)
                foreach (BaseEnemy zombie in GameLevelController.Instance.ActiveEnemyWave.SpawnedZombies.ToArray())
                    zombie.Die();
            return Shown(VictoryMenu.Instance) || Shown(DoubleRewardMenu.Instance) || Shown(GameOverMenu.Instance);
        }, 300);
        if (!ended)
        {
            Console.WriteLine("the level did not end");
            return 1;
        }

        // A double-reward offer may come before the victory menu; skipping it and waiting up to 5
        // lets the victory texts be read.
        if (Shown(DoubleRewardMenu.Instance))
            Tap(DoubleRewardMenu.Instance.buttonSkip);
        EngineLoop.RunUntil(() => Shown(VictoryMenu.Instance), 5);
        Console.WriteLine("victory menu: score " + VictoryMenu.Instance.textScore.text + ", gold " +
                          VictoryMenu.Instance.textGold.text + ", ruby " + VictoryMenu.Instance.textRuby.text);
        Tap(VictoryMenu.Instance.buttonNext);
        EngineLoop.Run(2);

        Console.WriteLine("---- result");
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        Console.WriteLine("wallet: " + MoneySystem.Instance.GetCurrentGolds() + " gold, " +
                          MoneySystem.Instance.GetCurrentRubys() + " rubies");
        // Stage 1, level 1.
        LevelData record = LevelManager.Instance.GetLevelData(1, 1);
        Console.WriteLine("record 1-1: score " + record.score + ", gold " + record.golds + ", rubies " +
                          record.rubys + ", stars " + record.stars);
        Console.WriteLine("completed: stage " + PlayerPrefsManager.GetCompletedStage() + ", level " +
                          PlayerPrefsManager.GetCompletedLevel());
        Console.WriteLine("screens open: " + string.Join(", ", new Component[]
        {
            MainMenu.Instance, StageMenu.Instance, EquipMenu.Instance, UnlockBonusFeaturesMenu.Instance,
            DailyBonusMenu.Instance
        }.Where(Shown).Select(m => m.GetType().Name)));
        return 0;
    }
}
