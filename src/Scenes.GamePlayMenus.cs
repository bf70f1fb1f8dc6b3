using UnityEngine;

public static partial class Scenes
{
    // Views of the gameplay menus that need more than their bound fields (see Bind); blank art.
    static void RegisterGamePlayMenus()
    {
        views[typeof(GamePlayMenu)] = () =>
        {
            GamePlayMenu m = View<GamePlayMenu>();
            // Away from the zombies, so coins fly to it.
            m.goldTargetPosition.transform.position = new Vector3(-3, 5, 0);
            return m.gameObject;
        };
        views[typeof(VictoryMenu)] = () =>
        {
            VictoryMenu m = View<VictoryMenu>();
            m.stars = new GameObject[3];
            for (int i = 0; i < 3; i++) m.stars[i] = Make("Star" + (i + 1), m.transform);
            return m.gameObject;
        };
        views[typeof(NotificationReadyGame)] = () =>
        {
            // Its Awake reads the CanvasGroup and Animator, so they come first.
            GameObject go = Make("NotificationReadyGame");
            go.AddComponent<CanvasGroup>();
            go.AddComponent<Animator>().length = 1f;
            NotificationReadyGame m = View<NotificationReadyGame>(go);
            m.imageTextNumbers = new[] { new Sprite(), new Sprite(), new Sprite() };
            m.readySounds = new AudioClipExtend[4];
            for (int i = 0; i < 4; i++) m.readySounds[i] = new AudioClipExtend { clip = new AudioClip(1f) };
            return go;
        };
        views[typeof(NotificationVictory)] = () =>
        {
            GameObject go = Make("NotificationVictory");
            go.AddComponent<CanvasGroup>();
            NotificationVictory m = View<NotificationVictory>(go);
            m.spineAnimation.AnimationState.Duration = 2f;
            m.animationShowUp = "show_up";
            return go;
        };
    }
}
