/*
 * Builds the gameplay scenes in code. RegisterGamePlay maps the GamePlay, Intro and ComboMode
 * scene names to BuildGamePlay with LEVEL, INTRO or COMBO. BuildGamePlay reads the selected stage
 * and level from PlayerPrefsManager and creates the camera, player, controllers, helper UI and
 * wave setup. It then configures GamePlayManager and fills Finder, activates the manager last and
 * shows GamePlayMenu. Zombie and Streak build template data from fixed numbers.
 */
using HedgehogTeam.EasyTouch;
using Kino;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    static void RegisterGamePlay()
    {
        SceneManager.Register("GamePlay", () => BuildGamePlay(PlayMode.LEVEL));
        SceneManager.Register("Intro", () => BuildGamePlay(PlayMode.INTRO));
        SceneManager.Register("ComboMode", () => BuildGamePlay(PlayMode.COMBO));
    }

    /// <summary>
    /// Activates the component's GameObject and returns the same component, so creation and
    /// activation fit in one expression.
    /// </summary>
    static T On<T>(T c) where T : Component
    {
        c.gameObject.SetActive(true);
        return c;
    }

    // An inactive template for SpawnerManager.
    static GameObject Zombie(string name, int gold, int ruby, int score, float damage)
    {
        BaseEnemy e = Add<BaseEnemy>(name);
        e.gold = gold;
        e.ruby = ruby;
        e.score = score;
        e.damage = damage;
        return e.gameObject;
    }

    static KillStreak Streak(string name, int combo, bool hasImage)
    {
        // When hasImage is false the image stays null. Each streak gets its own new one-second
        // clip as its sound.
        return new KillStreak { name = name, combo = combo, image = hasImage ? new Sprite() : null, sound = new AudioClipExtend { clip = new AudioClip(1f) } };
    }

    // One gameplay scene per play mode; only the selected level's waves are built.
    static void BuildGamePlay(PlayMode mode)
    {
        EnsureShared();
        int stage = PlayerPrefsManager.GetSelectedStage();
        int level = PlayerPrefsManager.GetSelectedLevel();
        int[] levelOfStages = GameConfig.Instance.levelOfStages;
        // A boss level exists only in LEVEL mode, when the level equals levelOfStages[stage - 1].
        // The range check keeps that index in bounds. Example: with {10, 12}, stage 2 level 12 is
        // a boss level, and stage 3 never is.
        bool isBoss = mode == PlayMode.LEVEL && stage >= 1 && stage <= levelOfStages.Length && level == levelOfStages[stage - 1];

        Camera cam = On(Add<Camera>("Main Camera"));
        cam.gameObject.AddComponent<AnalogGlitch>();
        cam.gameObject.AddComponent<BWEffect>();
        On(Add<EasyTouch>("EasyTouch"));

        PlayerController player = On(Add<PlayerController>("Player"));
        player.animator = player.gameObject.AddComponent<Animator>();
        Transform gunPosition = On(Make("GunPosition", player.transform).transform);

        ScoreController score = On(Add<ScoreController>("ScoreController"));
        On(Add<ComboController>("ComboController"));

        TutorialManager tuts = On(Add<TutorialManager>("TutorialManager"));
        // Exactly four views, named by casting 0 to 3 to TUT_TYPE. Each starts hidden, and its
        // button calls FinishTut.
        tuts.tutViews = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            tuts.tutViews[i] = Btn("Tut_" + (TUT_TYPE)i, tuts.transform, tuts.FinishTut).gameObject;
            tuts.tutViews[i].SetActive(false);
        }

        GrenadeIndicator grenade = On(Add<GrenadeIndicator>("GrenadeIndicator"));
        grenade.slider = Add<Slider>("Slider", grenade.transform);
        On(Add<InGameItemList>("InGameItemList"));
        ScoreComboEffect comboEffect = On(Add<ScoreComboEffect>("ScoreComboEffect"));
        // The effect and its combo text are created first and hidden afterwards, so
        // ScoreComboEffect holds references to inactive objects.
        comboEffect.effect = Make("Effect", comboEffect.transform);
        comboEffect.textCombo = Text("TextCombo", comboEffect.effect.transform);
        comboEffect.effect.SetActive(false);
        On(Add<MissileSupportController>("MissileSupportController"));

        // Waves: LEVEL 3+4 zombies 1 s apart (boss last on a stage's last level); INTRO long
        // enough for its script; COMBO 6+6 for a target of 10.
        GameLevelController levelController = On(Add<GameLevelController>("GameLevelController"));
        WaveRoot wave = On(Add<WaveRoot>("WaveRoot", levelController.transform));
        levelController.ActiveEnemyWave = wave;
        // INTRO zombies deal 2 damage and others 10; the boss below deals 20.
        float damage = mode == PlayMode.INTRO ? 2 : 10;
        wave.zombiePrefabs = new[]
        {
            Zombie("Zombie", 10, 1, 100, damage),
            Zombie("ZombieSmall", 0, 0, 50, damage)
        };
        wave.waves = mode == PlayMode.INTRO ? new[] { 10, 10, 10, 10, 10, 10 } : mode == PlayMode.COMBO ? new[] { 6, 6 } : new[] { 3, 4 };
        // INTRO spawns every 1.5 seconds; LEVEL and COMBO every 1 second.
        wave.spawnInterval = mode == PlayMode.INTRO ? 1.5f : 1f;
        if (isBoss)
        {
            wave.HasBoss = true;
            wave.bossPrefab = Zombie("Boss", 100, 5, 1000, 20);
            // IsFinalBattle is set only when the boss stage is the last entry of levelOfStages.
            wave.IsFinalBattle = stage == levelOfStages.Length;
        }

        // The coin object stays inactive as a template, with only its sprite child active;
        // GamePlayManager receives it as coinPrefab.
        Coin coin = Add<Coin>("Coin");
        On(Add<SpriteRenderer>("Sprite", coin.transform));

        // An existing PlayerEquipmentContainer is reused when found. In either case, its guns are
        // replaced with a new rifle and shotgun, both activated.
        PlayerEquipmentContainer equipment = PlayerEquipmentContainer.Instance;
        if (equipment == null) equipment = On(Add<PlayerEquipmentContainer>("PlayerEquipmentContainer"));
        equipment.activeGuns = new[] { Make("Rifle"), Make("Shotgun") };
        foreach (GameObject gun in equipment.activeGuns) gun.SetActive(true);

        // Both intro managers get a hidden panel whose close button calls that manager's Close.
        EnvironmentIntroManager env = On(Add<EnvironmentIntroManager>("EnvironmentIntroManager"));
        env.panel = Make("Panel", env.transform);
        Btn("ButtonClose", env.panel.transform, env.Close);
        env.panel.SetActive(false);
        EnemyIntroManager enemyIntro = On(Add<EnemyIntroManager>("EnemyIntroManager"));
        enemyIntro.panel = Make("Panel", enemyIntro.transform);
        Btn("ButtonClose", enemyIntro.panel.transform, enemyIntro.Close);
        enemyIntro.panel.SetActive(false);

        // Streaks 2 and 3 play the image effect, 5 a text notice.
        KillStreakSystem streaks = On(Add<KillStreakSystem>("KillStreakSystem"));
        streaks.imageKillStreak = Add<Image>("ImageKillStreak", streaks.transform);
        streaks.imageKillStreak.gameObject.AddComponent<Animator>();
        streaks.killStreaks = new[] { Streak("Double Kill", 2, true), Streak("Triple Kill", 3, true), Streak("Rampage", 5, false) };

        // Only INTRO gets an IntroController and only COMBO gets a ComboModeController; LEVEL gets
        // neither.
        if (mode == PlayMode.INTRO) On(Add<IntroController>("IntroController"));
        if (mode == PlayMode.COMBO) On(Add<ComboModeController>("ComboModeController"));

        GamePlayManager manager = Add<GamePlayManager>("GamePlayManager");
        manager.playMode = mode;
        manager.gunPosition = gunPosition;
        manager.coinPrefab = coin.gameObject;
        // ReviveMenu counts down intervalRevivingClock, here 10 seconds, and charges reviveRubys,
        // here 10.
        manager.intervalRevivingClock = 10;
        manager.bonusReviveHealth = 50;
        manager.reviveAmmoClipPercent = 0.5f;
        manager.reviveRubys = 10;
        // hasIntro is false only in INTRO mode.
        manager.hasIntro = mode != PlayMode.INTRO;

        Finder finder = On(Add<Finder>("Finder"));
        finder.playerController = player;
        finder.tutorialManager = tuts;
        finder.scoreController = score;
        finder.gamePlayerManager = manager;
        finder.googlePlayGame = finder.gameObject.AddComponent<PlayGamesService>();
        // The manager is activated only after all of its fields and Finder's references are set.
        On(manager);

        GamePlayMenu.Show();
    }
}
