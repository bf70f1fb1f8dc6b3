/*
 * Victory dialog that plays a Spine show-up animation once, turns on a particle effect halfway
 * through it, and closes two seconds after it ends. Waits use real time, so they run even when the
 * game time scale is zero.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using Spine.Unity;

public class NotificationVictory : Dialog<NotificationVictory> {

    [Header("References")]
    public SkeletonGraphic spineAnimation;
    [SpineAnimation]
    public string animationShowUp;
    public GameObject particleEffect;

    CanvasGroup canvasGroup;

    protected override void Awake() {
        base.Awake();
        // Particles start off so they appear only from the delayed coroutine.
        Instance.particleEffect.SetActive(false);
        Instance.canvasGroup = Instance.GetComponent<CanvasGroup>();
    }

    public static IEnumerator ShowUp() {
        Open();
        yield return Instance.StartCoroutine(CountNumber());
    }

    static IEnumerator CountNumber() {
        Instance.canvasGroup.alpha = 1.0f;

        // End time of the track is divided by the time scale to get the wait time, e.g. an end
        // of 2 with a scale of 2 gives 1 s.
        float animationTime =
            Instance.spineAnimation.AnimationState.SetAnimation(1, Instance.animationShowUp, false).AnimationEnd /
            Instance.spineAnimation.AnimationState.TimeScale;

        // E.g. a 1 s animation enables particles at 0.5 s and closes at 3 s.
        Instance.StartCoroutine(IEEnableParticleEffect(animationTime * 0.5f));

        yield return new WaitForSecondsRealtime(animationTime + 2f);

        Hide();
    }

    static IEnumerator IEEnableParticleEffect(float delay) {
        yield return new WaitForSecondsRealtime(delay);
        Instance.particleEffect.SetActive(true);
    }

    public static void Hide() {
        Close();
    }

    public override void OnBackPressed()
    {
    }
}
