using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // Views of the gameplay menus: roots inactive, blank art.
    static void RegisterGamePlayMenus()
    {
        views[typeof(GamePlayMenu)] = () =>
        {
            GamePlayMenu m = Add<GamePlayMenu>("GamePlayMenu");
            m.textGold = Text("TextGold", m.transform);
            m.textRuby = Text("TextRuby", m.transform);
            m.goldTargetPosition = Add<Image>("GoldTarget", m.transform);
            m.goldTargetPosition.transform.position = new Vector3(-3, 5, 0);
            m.buttonUseMissile = Btn("ButtonUseMissile", m.transform);
            m.buttonPause = Btn("ButtonPause", m.transform);
            m.buttonSpeedUp = Btn("ButtonSpeedUp", m.transform);
            return m.gameObject;
        };
        views[typeof(DialogScript)] = () =>
        {
            DialogScript m = Add<DialogScript>("DialogScript");
            m.title = Text("Title", m.transform);
            m.message = Text("Message", m.transform);
            m.buttonPositive = Btn("ButtonPositive", m.transform);
            m.buttonNegative = Btn("ButtonNegative", m.transform);
            return m.gameObject;
        };
        views[typeof(PopupComboInformations)] = () =>
        {
            PopupComboInformations m = Add<PopupComboInformations>("PopupComboInformations");
            m.textGold = Text("TextGold", m.transform);
            m.textRuby = Text("TextRuby", m.transform);
            m.buttonClose = Btn("ButtonClose", m.transform);
            return m.gameObject;
        };
        views[typeof(ReviveMenu)] = () =>
        {
            ReviveMenu m = Add<ReviveMenu>("ReviveMenu");
            m.textRubys = Text("TextRubys", m.transform);
            m.textClock = Text("TextClock", m.transform);
            m.buttonPayRubys = Btn("ButtonPayRubys", m.transform);
            m.buttonWatchAd = Btn("ButtonWatchAd", m.transform);
            m.buttonGiveUp = Btn("ButtonGiveUp", m.transform);
            return m.gameObject;
        };
        views[typeof(WarningMenu)] = () =>
        {
            WarningMenu m = Add<WarningMenu>("WarningMenu");
            m.textWarning = Text("TextWarning", m.transform);
            return m.gameObject;
        };
        views[typeof(DoubleRewardMenu)] = () =>
        {
            DoubleRewardMenu m = Add<DoubleRewardMenu>("DoubleRewardMenu");
            m.textGold = Text("TextGold", m.transform);
            m.textRuby = Text("TextRuby", m.transform);
            m.buttonWatch = Btn("ButtonWatch", m.transform);
            m.buttonSkip = Btn("ButtonSkip", m.transform);
            return m.gameObject;
        };
        views[typeof(GameOverMenu)] = () =>
        {
            GameOverMenu m = Add<GameOverMenu>("GameOverMenu");
            m.textScore = Text("TextScore", m.transform);
            m.textGold = Text("TextGold", m.transform);
            m.textRuby = Text("TextRuby", m.transform);
            m.buttonRetry = Btn("ButtonRetry", m.transform);
            m.buttonHome = Btn("ButtonHome", m.transform);
            return m.gameObject;
        };
        views[typeof(VictoryMenu)] = () =>
        {
            VictoryMenu m = Add<VictoryMenu>("VictoryMenu");
            m.textScore = Text("TextScore", m.transform);
            m.textCombo = Text("TextCombo", m.transform);
            m.textHealth = Text("TextHealth", m.transform);
            m.textGold = Text("TextGold", m.transform);
            m.textRuby = Text("TextRuby", m.transform);
            m.stars = new GameObject[3];
            for (int i = 0; i < 3; i++) m.stars[i] = Make("Star" + (i + 1), m.transform);
            m.comboStar = Make("ComboStar", m.transform);
            m.healthStar = Make("HealthStar", m.transform);
            m.buttonNext = Btn("ButtonNext", m.transform);
            m.buttonHome = Btn("ButtonHome", m.transform);
            return m.gameObject;
        };
        views[typeof(ComboVictoryMenu)] = () =>
        {
            ComboVictoryMenu m = Add<ComboVictoryMenu>("ComboVictoryMenu");
            m.textGold = Text("TextGold", m.transform);
            m.textRuby = Text("TextRuby", m.transform);
            m.buttonHome = Btn("ButtonHome", m.transform);
            return m.gameObject;
        };
        views[typeof(CreditsMenu)] = () =>
        {
            CreditsMenu m = Add<CreditsMenu>("CreditsMenu");
            m.buttonClose = Btn("ButtonClose", m.transform);
            return m.gameObject;
        };
        views[typeof(RateMenu)] = () =>
        {
            RateMenu m = Add<RateMenu>("RateMenu");
            m.buttonRate = Btn("ButtonRate", m.transform);
            m.buttonLater = Btn("ButtonLater", m.transform);
            return m.gameObject;
        };
        views[typeof(PauseMenu)] = () =>
        {
            PauseMenu m = Add<PauseMenu>("PauseMenu");
            m.buttonResume = Btn("ButtonResume", m.transform);
            m.buttonQuit = Btn("ButtonQuit", m.transform);
            m.musicSwitch = Add<Switch>("MusicSwitch", m.transform);
            m.soundSwitch = Add<Switch>("SoundSwitch", m.transform);
            return m.gameObject;
        };
        views[typeof(NotificationMenu)] = () =>
        {
            NotificationMenu m = Add<NotificationMenu>("NotificationMenu");
            m.txtMessage = Text("TxtMessage", m.transform);
            return m.gameObject;
        };
        views[typeof(NotificationReadyGame)] = () =>
        {
            // Its Awake reads the CanvasGroup and Animator, so they come first.
            GameObject go = Make("NotificationReadyGame");
            go.AddComponent<CanvasGroup>();
            go.AddComponent<Animator>().length = 1f;
            NotificationReadyGame m = go.AddComponent<NotificationReadyGame>();
            m.imageTextNotification = Add<Image>("ImageTextNotification", go.transform);
            m.imageTextNumbers = new[] { new Sprite(), new Sprite(), new Sprite() };
            m.readySounds = new AudioClipExtend[4];
            for (int i = 0; i < 4; i++) m.readySounds[i] = new AudioClipExtend { clip = new AudioClip(1f) };
            return go;
        };
        views[typeof(NotificationVictory)] = () =>
        {
            GameObject go = Make("NotificationVictory");
            go.AddComponent<CanvasGroup>();
            NotificationVictory m = go.AddComponent<NotificationVictory>();
            m.spineAnimation = Add<SkeletonGraphic>("Spine", go.transform);
            m.spineAnimation.AnimationState.Duration = 2f;
            m.animationShowUp = "show_up";
            m.particleEffect = Make("ParticleEffect", go.transform);
            return go;
        };
        views[typeof(NotificationCallBackupMenu)] = () => Add<NotificationCallBackupMenu>("NotificationCallBackupMenu").gameObject;
    }
}
