/*
 * Runs one play session as a finite state machine that moves from loading, through an optional
 * intro dialog, into play, and then to reviving, game over or a level win. Gold and rubies picked
 * up from dead enemies or granted through AddGoldAndRuby are held in temporary counters and only
 * paid into MoneySystem when the run ends. The win branch also computes stars, records and the
 * score bonus. Pausing, dialogs and end screens freeze play by setting Time.timeScale to 0 and
 * turning EasyTouch off, so the coroutines that must keep running during those phases wait in real
 * time. Event listeners are added in Start and removed in OnDestroy, which also puts the time
 * scale back to 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Facebook.Unity;
using HedgehogTeam.EasyTouch;
using Kino;
using OPAds;
using OPToolkit.Coroutines;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class GamePlayManager : AbstractFSMBehaviour
{
    /// <summary>
    /// States are created, wired to their handlers and registered in InitStates. The pausing
    /// handlers are empty, so entering that state changes nothing beyond the current state.
    /// </summary>
    private BaseState loadingState;
    private BaseState playingState;
    private BaseState pausingState;
    private BaseState gameOverState;
    private BaseState winLevelState;
    private BaseState onRevivingState;
    private BaseState onDialogState;
    //not used yet
    private BaseState onEnemyInforState;


    /// <summary>
    /// Picks the branch taken in the dialog, death, game over and win handlers. COMBO gets its own
    /// rewards and exit flow, LEVEL gets stars, records and rate/x2 prompts, and INTRO always gets
    /// three stars.
    /// </summary>
    public PlayMode playMode;

    public Transform gunPosition;
    public Action OnLoadedGame;
    private PlayerController playerController;

    public GameObject coinPrefab;
    public WaveRoot waveRoot;

    public float intervalDelayX2;

    [Header("Revive")]
    public int intervalRevivingClock = 120;
    /// <summary>
    /// Both values are passed straight to playerController.Revive once the rewind effect has
    /// played.
    /// </summary>
    public float bonusReviveHealth;
    public float reviveAmmoClipPercent;
    public int reviveRubys;
    /// <summary>
    /// Scaled seconds the rewind effect lasts. The wave root is given 99% of it, so its effect ends
    /// just before the coroutine's own wait does.
    /// </summary>
    public float intervalReviveEffect = 1f;

    /// <summary>
    /// When false, DelayToPlayState skips the "ready" notification but keeps its other waits.
    /// </summary>
    [ReadOnly] public bool IsShowReady = true;

    // One time show tut grenade
    private bool isFirstFullGrenade = true;

    // One time during entire game
    [Header("Rescue Tut")]
    public Vector2 rescueTutLevel = new Vector2(1, 3);
    /// <summary>
    /// Measured in scaled seconds from startPlayingTime, which is set each time the playing state
    /// is entered.
    /// </summary>
    public float delayRescueTutAppear = 20f;
    
    /// <summary>
    /// Allows a single revive per session. A second entry into the reviving state goes straight to
    /// game over.
    /// </summary>
    private bool isRevived;
    /// <summary>
    /// Run earnings that have not been paid out yet. They are added to MoneySystem on win, or on
    /// game over outside COMBO mode.
    /// </summary>
    private int tempCurrentGolds = 0;
    private int tempCurrentRubys = 0;
    /// <summary>
    /// Filled in by the win handler: fixed at 3 for INTRO, 0 for COMBO, and counted up in LEVEL
    /// mode.
    /// </summary>
    private int numberOfStars = 0;
    private bool isComboStar = false;
    private bool isHealthStar = false;
    private bool IsGainComboStar = true;

    [Header("Others")]
    public float requireHealthPercentageLeftToGainStar = 0.7f;

    /// <summary>
    /// When true, InitGamePlay goes to the dialog state instead of straight to play.
    /// </summary>
    [Header("Dialog & Enemy Infor")] public bool hasIntro;

    private int dialogId;
    private float startPlayingTime;
    private bool isShowCallMissileGuide;

    /// <summary>
    /// Set only when the dialog state is entered in COMBO mode. The COMBO win branch reads its gold
    /// and ruby, so that state must have run before a combo win.
    /// </summary>
    private OpCoin BonusGold = null;
    /// <summary>
    /// Scaled seconds the celebrate coroutines wait before the victory UI; they need time to run at
    /// scale 1.
    /// </summary>
    private readonly float intervalDelayCelebrating = 2f;

    public override void Start()
    {
        playerController = Finder.Instance.playerController;
        // Plain assignment, so this replaces any other death handler the player controller had.
        playerController.OnPlayerDied = HandleOnPlayerDied;

        RegisterListeners();

        base.Start();

        if (Menu<GamePlayMenu>.Instance != null)
        {
            Menu<GamePlayMenu>.Instance.ShowGold(tempCurrentGolds, false);
            Menu<GamePlayMenu>.Instance.ShowRuby(tempCurrentRubys, false);
        }

        // Always taken from the active enemy wave, replacing any value set in the inspector.
        waveRoot = GameLevelController.Instance.ActiveEnemyWave;


        // The glitch and black-and-white camera effects stay off except during the revive rewind.
        Camera.main.GetComponent<AnalogGlitch>().enabled = false;
        Camera.main.GetComponent<BWEffect>().enabled = false;


        GlobalEventsTrigger.TriggerEventOnGamePlayStart();
    }

    private void RegisterListeners()
    {
        EventManager.Instance.AddListener<OnEnemyDead>(On_EnemyDead);
        EventManager.Instance.AddListener<OnGrenadeFullCharged>(HandleOnGrenadeFullCharged);
        EventManager.Instance.AddListener<OnPlayerHealthChange>(OnPlayerHealthChange);
    }

 

    private void RemoveListeners()
    {
        EventManager.Instance.RemoveListener<OnEnemyDead>(On_EnemyDead);
        EventManager.Instance.RemoveListener<OnGrenadeFullCharged>(HandleOnGrenadeFullCharged);
        EventManager.Instance.RemoveListener<OnPlayerHealthChange>(OnPlayerHealthChange);
    }

    /// <summary>
    /// Shows the grenade tutorial at most once per manager instance, and only if that tutorial
    /// exists and has not been learned. Other tutorials are killed first so they do not overlap.
    /// </summary>
    private void HandleOnGrenadeFullCharged(OnGrenadeFullCharged eventParam)
    {
        TutorialManager tutorialManager = Finder.Instance.tutorialManager;
        if (tutorialManager != null
            && !tutorialManager.IsTutLearnedOrNotExist(TUT_TYPE.USE_GRENADE)
            && isFirstFullGrenade)
        {
            tutorialManager.KillAllTuts();
            tutorialManager.TutByType(TUT_TYPE.USE_GRENADE);

            isFirstFullGrenade = false;
        }
    }

    /// <summary>
    /// Creates the seven states, binds each one's enter, exit or during callbacks, registers them,
    /// and then starts the machine in loading. Loading kicks off the whole session chain.
    /// </summary>
    public override void InitStates()
    {
        base.InitStates();

        loadingState = new BaseState("loading_state");
        playingState = new BaseState("playing_state");
        pausingState = new BaseState("pausing_state");
        gameOverState = new BaseState("game_over_state");
        winLevelState = new BaseState("win_level_state");
        onRevivingState = new BaseState("on_reviving_state");
        onDialogState = new BaseState("on_dialog_state");

        loadingState.OnEnterState = HandleOnEnterLoadingState;
        loadingState.OnExitState = HandleOnExitLoadingState;

        playingState.OnEnterState = HandleOnEnterPlayingState;
        playingState.OnExitState = HandleOnExitPlayingState;
        playingState.OnDuringState = HandleOnDuringPlayingState;

        winLevelState.OnEnterState = HandleOnEnterWinLevelState;

        gameOverState.OnEnterState = HandleOnEnterGameOverState;

        pausingState.OnEnterState = HandleOnEnterPausingState;
        pausingState.OnExitState = HandleOnExitPausingState;

        onRevivingState.OnEnterState = HandleOnEnterRevivingState;
        
        onDialogState.OnEnterState = HandleOnEnterDialogState;

        //Register all states
        RegisterState(loadingState);
        RegisterState(onDialogState);
        RegisterState(playingState);
        RegisterState(pausingState);
        RegisterState(gameOverState);
        RegisterState(winLevelState);
        RegisterState(onRevivingState);

        SwitchState(loadingState);
    }

    /// <summary>
    /// Freezes play for the intros. In COMBO it shows the combo info popup with the mode's total
    /// gold. Otherwise it runs the environment intro if one exists and has not been seen, then the
    /// enemy intro. Every path ends in DelayToPlayState, which restores the time scale.
    /// </summary>
    private void HandleOnEnterDialogState()
    {
        Time.timeScale = 0;
        SetEnabledEasyTouch(false);
        
        if (playMode == PlayMode.COMBO)
        {
            // Stored so the COMBO win branch can pay out exactly this bonus.
            BonusGold = new OpCoin(InstanceManager<ComboModeController>.Instance.ComboModeData.TotalGold, 0);
            PopupComboInformations.Show(BonusGold, () => { StartCoroutine(DelayToPlayState()); });

            return;
        }        
        var environmentIntroManager = InstanceManager<EnvironmentIntroManager>.Instance;
        // With no manager, no environment, or an intro already seen, it moves on to the enemy
        // intro at once.
        if (environmentIntroManager == null || !environmentIntroManager.HasEnvironment ||
            environmentIntroManager.IsNotExistOrAlreadyIntroduced)
        {
            CheckAndShowEnemyIntro();
            return;
        }
        
        // The callback chains the environment intro into the enemy intro check.
        environmentIntroManager.OnFinished = CheckAndShowEnemyIntro;
        environmentIntroManager.ShowEnvironmentIntro();
    }

    /// <summary>
    /// Looks up an enemy intro for the selected stage and level. If none exists, play starts after
    /// the normal delay; otherwise the delay starts when the intro's close button completes.
    /// </summary>
    private void CheckAndShowEnemyIntro()
    {
        var enemyIntroManager = InstanceManager<EnemyIntroManager>.Instance;
        var stageId = PlayerPrefsManager.GetSelectedStage();
        var levelId = PlayerPrefsManager.GetSelectedLevel();
        if (enemyIntroManager == null ||
            !enemyIntroManager.HasEnemyIntro(stageId, levelId))
        {
            StartCoroutine(DelayToPlayState());
            return;
        }

        enemyIntroManager.OnCompletedCloseBtn = () =>
        {
            StartCoroutine(DelayToPlayState());
        };
        enemyIntroManager.Show(stageId, levelId);
    }

    /// <summary>
    /// On the first death it pauses, stops spawning, recycles every spawned object and opens the
    /// revive menu. The menu's answer comes back through RevivePlayer.
    /// </summary>
    private void HandleOnEnterRevivingState()
    {
        if (!isRevived)
        {
            Pause(true);

            if (waveRoot != null)
            {
                waveRoot.StopSpawningWave();
            }

            // Failures while recycling are swallowed so the revive menu is still shown.
            try
            {
                SpawnerManager.Instance.RecycleAll();
            }
            catch (Exception) { }

            ReviveMenu.Show();

            isRevived = true;
        }
        else
        {
            SwitchState(gameOverState);
        }
    }

    public void StopAllWaves()
    {
        if (waveRoot != null)
        {
            waveRoot.ForceStopAndKillAllZombies();
        }
    }

    /// <summary>
    /// Drives the revive sequence. A refusal goes to game over; on success it waits, plays the
    /// rewind effect, restores the player and then resumes play.
    /// </summary>
    IEnumerator _RevivePlayer(bool isSuccess)
    {
        if (!isSuccess)
        {
            SwitchState(gameOverState);
            yield break;
        }

        // Real-time wait, because Pause(true) left the time scale at 0.
        yield return new WaitForSecondsRealtime(.2f);

        // Scale goes back to 1 before the scaled waits below, otherwise they would never finish.
        Time.timeScale = 1;

        Camera.main.GetComponent<AnalogGlitch>().enabled = true;
        Camera.main.GetComponent<BWEffect>().enabled = true;

        WarningMenu.Show("Rewinding", WarningType.Normal);
        ForceToClearIngameUI();

        // With intervalReviveEffect = 1 the wave root gets 0.99 s, and then the coroutine waits 1
        // s plus a further 1 s.
        waveRoot.OnRevivedPlayer(intervalReviveEffect * 0.99f);
        yield return new WaitForSeconds(intervalReviveEffect);

        yield return new WaitForSeconds(1f);

        playerController.Revive(bonusReviveHealth, reviveAmmoClipPercent);

        var inGameItemList = FindObjectOfType<InGameItemList>();
        if (inGameItemList != null)
        {
            inGameItemList.Reset();
        }

        Camera.main.GetComponent<AnalogGlitch>().enabled = false;
        Camera.main.GetComponent<BWEffect>().enabled = false;

        WarningMenu.Hide();

        // Resumes the music and input that Pause(true) stopped when the reviving state was
        // entered.
        Pause(false);

        try
        {
            GlobalEventsTrigger.TriggerEventOnReviveSuccess();
            SingletonDontDestroyMono<OneTracker>.Instance.TriggerEvent(FireBaseEvent.EVENT_PLAYER_REVIVED);
        }
        catch (Exception) { }

        // Returning to the playing state calls HandleOnEnterPlayingState again, which spawns the
        // next wave and resets startPlayingTime.
        SwitchState(playingState);
    }

    /// <summary>
    /// Entry point for the revive menu's result. Passing false ends the run through game over.
    /// </summary>
    public void RevivePlayer(bool isSuccess = true)
    {
        StartCoroutine(_RevivePlayer(isSuccess));
    }

    /// <summary>
    /// Hides the grenade indicator and kills any open tutorial before revive, game over or win
    /// screens.
    /// </summary>
    private void ForceToClearIngameUI()
    {
        GrenadeIndicator.Instance.Hide();

        TutorialManager tutorialManager = Finder.Instance.tutorialManager;
        if (tutorialManager != null)
        {
            tutorialManager.KillAllTuts();
        }
    }

    private void HandleOnExitPausingState()
    {
    }

    private void HandleOnEnterPausingState()
    {
    }

    /// <summary>
    /// Stops spawning and freezes time. In COMBO mode the earnings are discarded and the combo
    /// failure flow runs. Otherwise earnings are paid out, the record is saved, and either the x2
    /// reward offer or the game over menu follows.
    /// </summary>
    private void HandleOnEnterGameOverState()
    {
        if (waveRoot != null)
        {
            waveRoot.StopSpawningWave();
        }

        ForceToClearIngameUI();

        Time.timeScale = 0;

        // A failed combo run keeps nothing, so the counters are zeroed before any use.
        if (playMode == PlayMode.COMBO)
        {
            tempCurrentGolds = 0;
            tempCurrentRubys = 0;
            isHealthStar = false;
            isComboStar = false;
            numberOfStars = 0;
            
            StartCoroutine(ComboModeFailed());
        }
        else
        {

            MoneySystem.Instance.AddGolds(tempCurrentGolds);
            MoneySystem.Instance.AddRubys(tempCurrentRubys);
            
            LevelManager.Instance.SaveIfNewRecord(PlayerPrefsManager.GetSelectedStage(),
                PlayerPrefsManager.GetSelectedLevel(), Finder.Instance.scoreController.CurrentScore, tempCurrentGolds,
                tempCurrentRubys, numberOfStars);

            if(Finder.Instance!=null && Finder.Instance.googlePlayGame != null)
            {
                // Experience is the score divided by 1000 using integer division, e.g. 23456 gives
                // 23.
                Finder.Instance.googlePlayGame.UpdatePlayerExp(Finder.Instance.scoreController.CurrentScore / 1000);
            }
            
            float currentTime = TimeUtilities.GetTotalSeconds2017();
            float previousTime = PlayerPrefs.GetFloat("x2_ads_last_time", 0);
            // The x2 offer needs enough time since the last stored x2 time, e.g. last 1000, now
            // 1400 and a delay of 300 gives 400 ≥ 300, so it is offered.
            var isExperimentalRewardActive = (currentTime - previousTime >= RemoteSettingsConfig.X2AdsDelayTime);

            if (isExperimentalRewardActive && AdsController.Instance.IsAdsLoaded(AdPlacement.X2GameOver))
            {
                // The doubling choice is forwarded to the game over menu so it can show the
                // doubled amounts.
                DoubleRewardMenu.Show(tempCurrentGolds, tempCurrentRubys, (bool isDoubled) =>
                {
                    StartCoroutine(ShowGameOverMenu(isDoubled));
                });
            }
            else
            {
                StartCoroutine(ShowGameOverMenu());
            }
            
            GlobalEventsTrigger.TriggerEventOnGamePlayEnding();
        }

        SetEnabledEasyTouch(false);

        SingletonBehaviour<SoundManager>.Instance.PlaySoundGameOver();
    }

    /// <summary>
    /// Waits one real second, because the time scale is 0 here. It then returns to the main menu
    /// directly if the first-purchase flag is at least 1, and otherwise goes through the
    /// combo-finish ad.
    /// </summary>
    private IEnumerator ComboModeFailed()
    {
        yield return new WaitForSecondsRealtime(1);

        var intent = new Intent("MainMenu");
        
        int ftp = PlayerPrefsManager.GetInt("first_time_purchase");
        //Nếu đã mua thì bỏ qua show ads
        if (ftp >= 1)
        {
            SceneLoader.Load(intent);
            yield break;
        }

        ShowFinishComboModeAds(intent);
    }

    /// <summary>
    /// Real-time wait, since the game over state froze time.
    /// </summary>
    private IEnumerator ShowGameOverMenu(bool isDoubledReward = false)
    {
        yield return new WaitForSecondsRealtime(0.5f);
        GameOverMenu.Show(Finder.Instance.scoreController.CurrentScore, tempCurrentGolds, tempCurrentRubys,
                    isDoubledReward);
    }

    /// <summary>
    /// Stops spawning and clears the UI, then settles rewards by mode. After the branch, gold plus
    /// 200 per star and the rubies are paid into MoneySystem, and the victory animation plays.
    /// </summary>
    private void HandleOnEnterWinLevelState()
    {
        if (waveRoot != null)
        {
            waveRoot.StopSpawningWave();
        }

        ForceToClearIngameUI();

        // INTRO always counts as a perfect run: both star flags are set and the count is three.
        if (playMode == PlayMode.INTRO)
        {
            isHealthStar = true;
            isComboStar = true;
            numberOfStars = 3;

            StartCoroutine(IntroCelebrate());
        }
        else if (playMode == PlayMode.COMBO)
        {
            // The combo payout replaces whatever was collected during the run with the bonus
            // chosen in the dialog state.
            tempCurrentGolds = BonusGold.gold;
            tempCurrentRubys = BonusGold.ruby;
            isHealthStar = false;
            isComboStar = false;
            numberOfStars = 0;

            StartCoroutine(ComboModeCelebrate());
        }
        else if (playMode == PlayMode.LEVEL)
        {
            //Character live
            numberOfStars++;

            // One star for surviving, one for health, one for combo. E.g. 75/100 health is 0.75 ≥
            // 0.7, and a combo of 30 with 40 zombies at a requirement of 0.7 is 30 ≥ 28, giving 3
            // stars.
            float currentHealth = playerController.Health;
            float maxHealth = playerController.maxHealth;
            float percent = currentHealth / maxHealth;

            if (percent >= requireHealthPercentageLeftToGainStar)
            {
                isHealthStar = true;
                numberOfStars++;
            }

            int currentCombo = ComboController.Instance.GetTotalCombo();

            int totalCombo = waveRoot.GetTotalZombieOfAllWaves();
            if (currentCombo >= totalCombo * waveRoot.comboStarRequire)
            {
                this.isComboStar = true;
                numberOfStars++;
            }

            int stageId = PlayerPrefsManager.GetSelectedStage();
            int levelId = PlayerPrefsManager.GetSelectedLevel();
            // Last-finished info stores the star count only on a new record; otherwise it stores
            // -1.
            if (LevelManager.Instance.IsNewRecord(stageId, levelId, numberOfStars))
            {
                var info = new LastFinishedLevelInfo(stageId, levelId, numberOfStars, false);
                PlayerPrefsManager.SetLastFinishedLevelInfo(info);
            }
            else
            {
                var info = new LastFinishedLevelInfo(stageId, levelId, -1, false);
                PlayerPrefsManager.SetLastFinishedLevelInfo(info);
            }

            // Each star adds 5000 to the saved score and 200 to the saved gold. E.g. 3 stars add
            // 15000 points and 600 gold, matching the 600 paid out below.
            int newScore = Finder.Instance.scoreController.CurrentScore + numberOfStars * 5000;
            LevelManager.Instance.SaveIfNewRecord(PlayerPrefsManager.GetSelectedStage(),
                PlayerPrefsManager.GetSelectedLevel(), newScore, tempCurrentGolds + numberOfStars * 200,
                tempCurrentRubys, numberOfStars);
            LevelManager.Instance.SaveLevelCompleted();
            
            if(Finder.Instance!=null && Finder.Instance.googlePlayGame != null)
            {
                Finder.Instance.googlePlayGame.UpdatePlayerExp(newScore / 1000);
            }

            try
            {
                SingletonDontDestroyMono<OneTracker>.Instance.SetUserProperty(
                    "highest_level",
                    $"level_{PlayerPrefsManager.GetCompletedStage()}_{PlayerPrefsManager.GetCompletedLevel()}"
                );
            }
            catch (Exception) { }

            // The running victory count drives how often the rate menu appears.
            int countVictory = PlayerPrefsManager.GetInt("victory_count");
            PlayerPrefsManager.SetInt("victory_count", ++countVictory);

            GlobalEventsTrigger.TriggerEventOnGamePlayEnding();
            GlobalEventsTrigger.TriggerEventOnPlayerCompleteStage(Finder.Instance.playerController.IsHurt);
            
            StartCoroutine(Celebrate());
        }

        // Runs for every mode. In COMBO there are 0 stars, so only BonusGold is paid; in INTRO the
        // three stars add 600.
        MoneySystem.Instance.AddGolds(tempCurrentGolds + numberOfStars * 200);
        MoneySystem.Instance.AddRubys(tempCurrentRubys);

        Finder.Instance.playerController.PlayAnimationVictory();
    }

    /// <summary>
    /// Waits in scaled time, plays the victory UI, and only then freezes time and input before
    /// showing the victory menu. There is no rate or x2 step here.
    /// </summary>
    private IEnumerator IntroCelebrate()
    {
        yield return new WaitForSeconds(intervalDelayCelebrating);

        SingletonBehaviour<SoundManager>.Instance.PlaySoundVictory();
        yield return StartCoroutine(IEShowVictoryUI());
        Time.timeScale = 0;
        SetEnabledEasyTouch(false);
        
        StartCoroutine(ShowVictoryMenu());
    }

    /// <summary>
    /// Freezes after the scaled celebration delay, then uses a real-time wait, since time is
    /// already at 0.
    /// </summary>
    private IEnumerator ComboModeCelebrate()
    {
        yield return new WaitForSeconds(intervalDelayCelebrating);

        Time.timeScale = 0;
        SetEnabledEasyTouch(false);

        yield return new WaitForSecondsRealtime(1.5f);

        ComboVictoryMenu.Show(tempCurrentGolds, tempCurrentRubys);
    }

    /// <summary>
    /// LEVEL celebration. After the victory UI, a final battle restores time for the credits and
    /// removes the player, and the rate/x2/victory chain runs once the credits close. Any other
    /// level runs that chain at once.
    /// </summary>
    private IEnumerator Celebrate()
    {
        yield return new WaitForSeconds(intervalDelayCelebrating);

        SingletonBehaviour<SoundManager>.Instance.PlaySoundVictory();
        yield return StartCoroutine(IEShowVictoryUI());
        Time.timeScale = 0;
        SetEnabledEasyTouch(false);

        if (waveRoot.IsFinalBattle)
        {
            Time.timeScale = 1;

            CreditsMenu.Show(ShowRateOrVictoryMenu);

            SpawnerManager.Instance.Destroy(playerController.gameObject);

            yield break;
        }

        ShowRateOrVictoryMenu();
    }

    /// <summary>
    /// Offers the rate menu only in LEVEL mode, only if it was never accepted, and only when the
    /// victory count is a multiple of the remote delay, e.g. a delay of 3 shows it on wins 3, 6, 9.
    /// Every path leads on to ShowDoubleCoinOrVictoryMenu.
    /// </summary>
    private void ShowRateOrVictoryMenu()
    {
        int victoryCount = PlayerPrefsManager.GetInt("victory_count");
        bool isShowRateMenuBefore = PlayerPrefsManager.GetBool("show_rate_menu");

        if (playMode == PlayMode.LEVEL 
            && !isShowRateMenuBefore 
            && victoryCount % RemoteSettingsConfig.RateMenuExperimentDelay == 0)
        {
            RateMenu.Show((isRate) =>
            {
                if (!isRate)
                {
                    ShowDoubleCoinOrVictoryMenu();
                    return;
                }
                
                // The flag is stored only on acceptance, so declining lets the menu appear again
                // on a later matching win.
                PlayerPrefsManager.SetBool("show_rate_menu", true);
                new DialogBuilder()
                    .SetTitle("Awesome")
                    .SetMessage("Thank you for your support!")
                    .SetCancelable(false)
                    .SetOnPositiveButtonClick(ShowDoubleCoinOrVictoryMenu)
                    .SetOnNegativeButtonClick(ShowDoubleCoinOrVictoryMenu)
                    .Show();
            });
        }
        else
        {
            ShowDoubleCoinOrVictoryMenu();
        }
    }

    /// <summary>
    /// Offers the x2 reward only in LEVEL mode, when the x2 delay has passed and the
    /// victory-placement ad is loaded. Otherwise the victory menu opens directly.
    /// </summary>
    private void ShowDoubleCoinOrVictoryMenu()
    {
        float currentTime = TimeUtilities.GetTotalSeconds2017();
        float previousTime = PlayerPrefs.GetFloat("x2_ads_last_time", 0);
        var isExperimentalRewardActive = (currentTime - previousTime > RemoteSettingsConfig.X2AdsDelayTime);

        if (playMode == PlayMode.LEVEL && isExperimentalRewardActive && AdsController.Instance.IsAdsLoaded(AdPlacement.X2Victory))
        {
            DoubleRewardMenu.Show(tempCurrentGolds, tempCurrentRubys, (bool isDoubled) =>
            {
                StartCoroutine(ShowVictoryMenu(isDoubled));
            });
        }
        else
        {
            StartCoroutine(ShowVictoryMenu());
        }
    }

    /// <summary>
    /// Real-time wait because the celebrate coroutines left the time scale at 0. Health is shown
    /// truncated to an int.
    /// </summary>
    private IEnumerator ShowVictoryMenu(bool isDoubledReward = false)
    {
        yield return new WaitForSecondsRealtime(0.5f);
        VictoryMenu.Show(Finder.Instance.scoreController.CurrentScore,
    ComboController.Instance.GetTotalCombo(), (int)playerController.Health, tempCurrentGolds,
                    tempCurrentRubys, numberOfStars, isComboStar, isHealthStar, isDoubledReward);
    }

    private IEnumerator IEShowVictoryUI()
    {
        yield return StartCoroutine(NotificationVictory.ShowUp());
    }

    /// <summary>
    /// Stops every coroutine started on this behaviour, then calls the OnLoadedGame callback if one
    /// is set.
    /// </summary>
    private void HandleOnExitLoadingState()
    {
        StopAllCoroutines();
        if (OnLoadedGame != null)
        {
            OnLoadedGame();
        }
    }

    /// <summary>
    /// Starts the loading sequence and music, and preloads the ad placements the mode may show
    /// later: finish-level, x2 and revive ads for LEVEL, and the combo-finish ad for COMBO.
    /// </summary>
    private void HandleOnEnterLoadingState()
    {
        Debug.Log("Enter loading state");
        StartCoroutine(InitGamePlay());
        SingletonBehaviour<SoundManager>.Instance.PlayInGameMusic();

        if (playMode == PlayMode.LEVEL)
        {
            AdsController.Instance.Load(AdPlacement.FinishLevel, AdNetwork.Admob);
            AdsController.Instance.Load(AdPlacement.X2GameOver);
            AdsController.Instance.Load(AdPlacement.X2Victory);
            AdsController.Instance.Load(AdPlacement.Revive);
        }

        if (playMode == PlayMode.COMBO)
        {
            AdsController.Instance.Load(AdPlacement.FinishComboMode, AdNetwork.Admob);
        }
    }

    /// <summary>
    /// Builds "stage-level", e.g. stage 2 level 5 gives "2-5". It is used as a PlayerPrefs key
    /// prefix.
    /// </summary>
    private string GetLevelId()
    {
        return PlayerPrefsManager.GetSelectedStage() + "-" + PlayerPrefsManager.GetSelectedLevel();
    }

    /// <summary>
    /// Shared path into play. It disables input, sets the scale back to 1 so the scaled waits can
    /// finish after a frozen dialog, shows "ready" if enabled, raises the ready-end event, and then
    /// re-enables input and enters the playing state.
    /// </summary>
    private IEnumerator DelayToPlayState()
    {
        SetEnabledEasyTouch(false);

        Time.timeScale = 1;
        yield return new WaitForSeconds(1f);

        if (IsShowReady)
        {
            yield return StartCoroutine(NotificationReadyGame.ShowUp());
        }

        yield return new WaitForSeconds(0.5f);
        GlobalEventsTrigger.TriggerEventOnGameShowUpReadyEnd();

        SetEnabledEasyTouch(true);

        SwitchState(playingState);
    }

    /// <summary>
    /// Gun placement runs alongside the 1.3 s wait instead of blocking it. Afterwards the session
    /// goes either to the intro dialog or straight through the ready delay.
    /// </summary>
    private IEnumerator InitGamePlay()
    {
        //Spawn active guns
        StartCoroutine(SpawnActiveGuns());
        yield return new WaitForSeconds(1.3f);

        if (hasIntro)
        {
            SwitchState(onDialogState);

            yield break;
        }
        yield return StartCoroutine(DelayToPlayState());
    }

    /// <summary>
    /// INTRO always grants missile support and returns before the menu button is refreshed. Other
    /// modes unlock it permanently once the selected stage is at least 1 and the level at least 3,
    /// e.g. stage 2 level 1 does not unlock it.
    /// </summary>
    private void SetActiveButtonUseMissile()
    {
        if (playMode == PlayMode.INTRO)
        {
            PlayerPrefsManager.SetCanUseMissileSupportStatus(true);
            return;
        }

        if (!PlayerPrefsManager.IsCanUseMissileSupport())
        {
            if (PlayerPrefsManager.GetSelectedStage() >= 1 && PlayerPrefsManager.GetSelectedLevel() >= 3)
            {
                PlayerPrefsManager.SetCanUseMissileSupportStatus(true);
            }
            
        }

        Menu<GamePlayMenu>.Instance.SetActiveButtonUseMissile();
    }

    private void HandleOnExitPlayingState()
    {
    }

    /// <summary>
    /// Called while in the playing state. Once the delay has passed, it shows the rescue tutorial
    /// only on the stage and level stored in rescueTutLevel, and only while that tutorial is
    /// unlearned.
    /// </summary>
    private void HandleOnDuringPlayingState()
    {
        if (Time.time - startPlayingTime > delayRescueTutAppear)
        {
            TutorialManager tutorialManager = Finder.Instance.tutorialManager;
            if (tutorialManager != null
                && !tutorialManager.IsTutLearnedOrNotExist(TUT_TYPE.RESCUE_BUTTON)
                && rescueTutLevel.x == PlayerPrefsManager.GetSelectedStage()
                && rescueTutLevel.y == PlayerPrefsManager.GetSelectedLevel())
            {
                tutorialManager.TutByType(TUT_TYPE.RESCUE_BUTTON);
            }
        }
    }

    /// <summary>
    /// Runs on first entry and after each revive. It refreshes the missile button, may show the
    /// weapon tutorial, spawns the next wave and restarts the rescue-tutorial timer.
    /// </summary>
    private void HandleOnEnterPlayingState()
    {
        SetActiveButtonUseMissile();


        // The count only moves from 0 to 1, so the key works as a played-before flag for this
        // level.
        int playCount = PlayerPrefsManager.GetInt(GetLevelId() + "_COUNT");

        if (playCount == 0)
        {
            PlayerPrefsManager.SetInt(GetLevelId() + "_COUNT", playCount + 1);
        }

        StartCoroutine(DelayShowWeaponTut());

        PlayLevel();

        startPlayingTime = Time.time;
    }

    /// <summary>
    /// The weapon tutorial is gated by its own PlayerPrefs key as well as the tutorial manager, so
    /// it shows at most once across sessions.
    /// </summary>
    private IEnumerator DelayShowWeaponTut()
    {
        yield return new WaitForSeconds(.5f);
        
        TutorialManager tutManager = Finder.Instance.tutorialManager;
        int isPlayShowTut = PlayerPrefs.GetInt("LEARN_WEAPON_TUT", 0);
        if (isPlayShowTut == 0 && !tutManager.IsTutLearnedOrNotExist(TUT_TYPE.USE_WEAPON))
        {
            tutManager.KillAllTuts();
            tutManager.TutByType(TUT_TYPE.USE_WEAPON);
            PlayerPrefs.SetInt("LEARN_WEAPON_TUT", 1);
        }
    }

    /// <summary>
    /// The completion callback is set before spawning, so finishing the last wave always routes
    /// through OnCompleteAllWaves.
    /// </summary>
    private void PlayLevel()
    {
        if (waveRoot != null)
        {
            waveRoot.OnCompleted = OnCompleteAllWaves;
            waveRoot.SpawnNextWave();
        }
    }

    /// <summary>
    /// In COMBO mode, clearing all waves counts as a win only if the combo controller reports
    /// completion; otherwise the combo controller ends the run as a game over.
    /// </summary>
    private void OnCompleteAllWaves()
    {
        if (playMode == PlayMode.COMBO &&
            !InstanceManager<ComboModeController>.Instance.IsCompleted)
        {
            InstanceManager<ComboModeController>.Instance.MakeGameOver();
            return;
        }

        SwitchState(winLevelState);
    }

    public void MakeGameOver()
    {
        SwitchState(gameOverState);
    }

    public void MakeGameVictory()
    {
        SwitchState(winLevelState);
    }

    /// <summary>
    /// Polls once per frame until the equipment container has at least one active gun, then
    /// attaches each gun at gunPosition with a zero local offset.
    /// </summary>
    private IEnumerator SpawnActiveGuns()
    {
        GameObject[] activeGuns = null;
        while (activeGuns == null || activeGuns.Length == 0)
        {
            activeGuns = SingletonBehaviour<PlayerEquipmentContainer>.Instance.activeGuns;
            yield return null;
        }

        foreach (GameObject activeGun in activeGuns)
        {
            activeGun.transform.SetParent(gunPosition);
            activeGun.transform.localPosition = Vector3.zero;
        }
    }

    //------------------------------------------->> Events
    private void On_EnemyDead(OnEnemyDead eventParam)
    {
        // Enemies worth no gold give nothing, even if they carry rubies.
        BaseEnemy enemy = eventParam.deadEnemy;

        if (eventParam.deadEnemy.gold <= 0)
        {
            return;
        }

        StartCoroutine(
            SpawnCoin(enemy.transform.position,
                () =>
                {
                    // Gold and rubies are credited only when the coin's fly-to-counter tween
                    // completes, so the on-screen counters update as each coin lands.
                    tempCurrentGolds += eventParam.deadEnemy.gold;
                    tempCurrentRubys += eventParam.deadEnemy.ruby;


                    if (Menu<GamePlayMenu>.Instance != null)
                    {
                        Menu<GamePlayMenu>.Instance.ShowGold(tempCurrentGolds, eventParam.deadEnemy.gold > 0);
                        Menu<GamePlayMenu>.Instance.ShowRuby(tempCurrentRubys, eventParam.deadEnemy.ruby > 0);
                    }
                })
            );
    }


    /// <summary>
    /// Adds rewards straight into the run counters. The counters are updated even when the menu is
    /// missing, and only the display is skipped.
    /// </summary>
    public void AddGoldAndRuby(int gold, int ruby)
    {
        tempCurrentRubys += ruby;
        tempCurrentGolds += gold;

        if (Menu<GamePlayMenu>.Instance == null)
        {
            Debug.LogError("GamePlayMenu is null");
            return;
        }

        Menu<GamePlayMenu>.Instance.ShowGold(tempCurrentGolds, gold > 0);
        Menu<GamePlayMenu>.Instance.ShowRuby(tempCurrentRubys, ruby > 0);
    }

    /// <summary>
    /// COMBO deaths are passed to the combo controller. With a boss in the wave there is no revive
    /// offer. Otherwise the reviving state decides between the revive menu and game over.
    /// </summary>
    private void HandleOnPlayerDied()
    {
        if (playMode == PlayMode.COMBO)
        {
            Time.timeScale = 0;
            InstanceManager<ComboModeController>.Instance.MakeGameOver();
            return;
        }

        if (waveRoot.HasBoss)
        {
            SwitchState(gameOverState);
            return;
        }

        SwitchState(onRevivingState);
    }

    /// <summary>
    /// Opens the pause menu only when pausing; resuming just reverses Pause.
    /// </summary>
    public void ShowPauseMenu(bool isPause)
    {
        if (isPause)
        {
            PauseMenu.Show();
        }

        Pause(isPause);
    }

    /// <summary>
    /// Pausing stops the player and gun, input, time and music, and cuts any combo score effect.
    /// Unpausing restores time, input and music only.
    /// </summary>
    public void Pause(bool isPause)
    {
        if (isPause)
        {
            playerController.StopPlayerAndGun();

            SetEnabledEasyTouch(false);
            Time.timeScale = 0;

            SingletonBehaviour<SoundManager>.Instance.PauseMusic();

            // The early return comes after every pause step, so a missing effect changes nothing
            // else.
            ScoreComboEffect scoreComboEffect = FindObjectOfType<ScoreComboEffect>();
            if (scoreComboEffect == null)
            {
                return;
            }

            scoreComboEffect.DisableEffect(0f);
        }
        else
        {
            Time.timeScale = 1;

            SetEnabledEasyTouch(true);

            SingletonBehaviour<SoundManager>.Instance.ResumeMusic();
        }
    }

    public bool IsPlaying()
    {
        return currentState == playingState;
    }

    /// <summary>
    /// Spawns a coin at the enemy, waits for its fade-in, then flies it at 20 units per second to
    /// the world point under the menu's gold icon. On arrival it despawns the coin and runs the
    /// callback.
    /// </summary>
    private IEnumerator SpawnCoin(Vector3 pos, TweenCallback callback)
    {
        //Spawn a single coin
        GameObject coin = SpawnerManager.Instance.Instantiate(coinPrefab);
        coin.transform.position = pos;
        // The coin starts on the default sorting layer and is moved to the camera layer just
        // before it flies toward the UI.
        coin.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Default";

        //Wait for coin appear
        yield return new WaitForSeconds(coin.GetComponent<Coin>().intervalFading);

        //convert screenPos to Vector3
        Vector3 worldPosition;
        // Converts the gold icon's screen position into a world point on that rect's plane, using
        // the main camera.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(Menu<GamePlayMenu>.Instance.goldTargetPosition.rectTransform,
        Menu<GamePlayMenu>.Instance.goldTargetPosition.transform.position, Camera.main, out worldPosition);

        var paths = new Vector3[2];
        paths[0] = coin.transform.position;
        paths[1] = worldPosition;

        coin.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Camera";
        coin.transform.DOPath(paths, 20).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
        {
            //Destroy coin
            SpawnerManager.Instance.Destroy(coin);
            callback();
        });
    }

    public void SetEnabledEasyTouch(bool isEnabled)
    {
        EasyTouch.instance.enabled = isEnabled;
    }

    /// <summary>
    /// Toggles rather than using the argument: a scale of 1 or less becomes 3, and anything above 1
    /// becomes 1. E.g. 1 gives 3, then 1 again.
    /// </summary>
    public void SpeedUp(bool isSpeedUp)
    {
        Time.timeScale = Time.timeScale <= 1 ? 3 : 1;
    }

    /// <summary>
    /// Listeners added in Start are removed here, and the time scale is reset so a frozen end
    /// screen does not carry over to the next scene.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        RemoveListeners();
        CleanUp();
    }

    private void CleanUp()
    {
        Time.timeScale = 1;
    }

    private static Action<AdNetwork, AdPlacement> adStartedHandler;

    /// <summary>
    /// Stores the scene intent first. If the finish-level ad is loaded it is shown, with analytics
    /// on start and on completion, and the completion handler loads the intent's scene. If the ad
    /// is not loaded, or the check throws, the scene loads directly.
    /// </summary>
    public void ShowFinishLevelAds( Intent intent)
    {
        SceneLoader.PutExtras(intent);
        var adListener = new AdListenerContainer
        {
            OnAdStarted = (AdNetwork network, AdPlacement placement) =>
            {
                Debug.Log("loading ad OnAdStarted");
                LoadingController.instance.Closed();

                var parameters = new Firebase.Analytics.Parameter[]
                {
                    new Firebase.Analytics.Parameter("ad_network", network.ToString()),
                    new Firebase.Analytics.Parameter("ad_placement", placement.ToString()),
                    new Firebase.Analytics.Parameter("current_level", $"level_{PlayerPrefsManager.GetSelectedStage()}_{PlayerPrefsManager.GetSelectedLevel()}")
                };

                SingletonDontDestroyMono<OneTracker>.Instance.TriggerEvent(
                    string.Format(FireBaseEvent.EVENT_ADS_START_FINISH_LEVEL, network, placement),
                    parameters
                );
            },
            OnAdCompleted = (AdNetwork network, AdPlacement placement, AdEndedEventArgs finishEvent) =>
            {
                Debug.Log("loading ad completed");
                // Time is unfrozen before the next scene loads, since the end screens left it at
                // 0.
                Time.timeScale = 1;

                LoadingController.instance.Closed();
                LoadingController.instance.LoadingWithoutClose(intent.SceneName);
                var parameters = new Firebase.Analytics.Parameter[]
                {
                    new Firebase.Analytics.Parameter("ad_completed_view", finishEvent.IsCompletedView.ToString()),
                    new Firebase.Analytics.Parameter("ad_failed_to_load", finishEvent.IsFailedToLoad.ToString()),
                    new Firebase.Analytics.Parameter("ad_time_watched", finishEvent.TimeWatched.ToString()),
                    new Firebase.Analytics.Parameter("ad_clicked", finishEvent.WasCallToActionClicked.ToString()),
                    new Firebase.Analytics.Parameter("ad_network", network.ToString()),
                    new Firebase.Analytics.Parameter("ad_placement", placement.ToString()),
                    new Firebase.Analytics.Parameter("current_level", $"level_{PlayerPrefsManager.GetSelectedStage()}_{PlayerPrefsManager.GetSelectedLevel()}")
                };

                SingletonDontDestroyMono<OneTracker>.Instance.TriggerEvent(
                    string.Format(FireBaseEvent.EVENT_ADS_DONE_FINISH_LEVEL, network, placement, true),
                    parameters
                );
            }
        };
        try
        {
            Debug.Log("loading ad check");
            if (AdsController.Instance.IsAdsLoaded(AdPlacement.FinishLevel))
            {
                Debug.Log("loading ad loaded");
                AdsController.Instance.ShowAd(AdPlacement.FinishLevel, AdNetwork.Admob, adListener);
                var parameters = new Firebase.Analytics.Parameter[]
                {
                    new Firebase.Analytics.Parameter("current_level", $"level_{PlayerPrefsManager.GetSelectedStage()}_{PlayerPrefsManager.GetSelectedLevel()}")
                };
                SingletonDontDestroyMono<OneTracker>.Instance.TriggerEvent(FireBaseEvent.EVENT_ADS_SHOW_FINISH_LEVEL, parameters);
                return;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }

        SceneLoader.Load(intent);
    }

    /// <summary>
    /// Same flow as the finish-level ad but without analytics. It loads the target scene after the
    /// ad, or directly when no ad is loaded or the check throws.
    /// </summary>
    public void ShowFinishComboModeAds(Intent intent)
    {
        SceneLoader.PutExtras(intent);
        var adListener = new AdListenerContainer
        {
            OnAdCompleted = (AdNetwork network, AdPlacement placement, AdEndedEventArgs finishEvent) =>
            {
                Time.timeScale = 1;
                
                LoadingController.instance.Closed();
                LoadingController.instance.LoadingWithoutClose(intent.SceneName);
            }
        };
        try
        {
            if (AdsController.Instance.IsAdsLoaded(AdPlacement.FinishComboMode))
            {
                AdsController.Instance.ShowAd(AdPlacement.FinishComboMode, AdNetwork.Admob, adListener);
                return;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }

        SceneLoader.Load(intent);
    }
    
    public void KillAllZombies()
    {
        waveRoot.KillHalfOfSpawnZombies();
    }

    /// <summary>
    /// Only damage counts, meaning a negative change value. The first time health falls to 30% or
    /// below in LEVEL mode, the rescue tutorial is shown, e.g. 25 of 100 is 0.25.
    /// </summary>
    private void OnPlayerHealthChange(OnPlayerHealthChange parameters)
    {
        if (parameters.changeValue >= 0)
            return;

        float currentHealth = parameters.currentHealth;
        float maxHealth = parameters.maxHealth;
        float percent = currentHealth / maxHealth;

        if (percent <= 0.3f && !isShowCallMissileGuide && playMode == PlayMode.LEVEL)
        {
            // Set before the tutorial lookup, so the guide is considered shown even when no
            // tutorial manager exists.
            isShowCallMissileGuide = true;
            TutorialManager tutorialManager = Finder.Instance.tutorialManager;
            if (tutorialManager != null)
            {
                tutorialManager.TutByType(TUT_TYPE.RESCUE_BUTTON, null, true);
            }
        }

    }
}
