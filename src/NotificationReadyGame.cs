/*
 * Plays a ready countdown dialog: three number sprites in turn, each with its sound, then a ShowUp
 * animation with a fourth sound, then closes. Callers yield ShowUp, which opens the dialog and
 * runs the countdown as a coroutine on the instance, so they resume after it closes. Each number
 * pops in at full size and opacity, then fades and shrinks to nothing over the 0.8 s interval.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class NotificationReadyGame : Dialog<NotificationReadyGame> {

    [Header("References")]
    public Image imageTextNotification;

    [Header("Image Text Number")]
    public Sprite[] imageTextNumbers;

    /// <summary>
    /// Indexes 0 to 2 go with the number sprites of the same index, played from 2 down to 0; index
    /// 3 plays with the final animation, so four entries are needed.
    /// </summary>
    [Header("Sounds")]
    public AudioClipExtend[] readySounds;

    CanvasGroup canvasGroup;
    Animator animator;

    protected override void Awake() {
        base.Awake();
        Instance.canvasGroup = Instance.GetComponent<CanvasGroup>();
        Instance.animator = Instance.GetComponent<Animator>();
    }

    public static IEnumerator ShowUp() {
        Open();
        yield return Instance.StartCoroutine(CountNumber());
    }

    static IEnumerator CountNumber() {
        Instance.canvasGroup.alpha = 1.0f;

        Instance.imageTextNotification.gameObject.SetActive(true);
        float intervalCountNumber = 0.8f;

        AudioClipExtend[] sounds = Instance.readySounds;

        ShowNumberImage(2, intervalCountNumber);
        SingletonBehaviour<SoundManager>.Instance.PlaySound(sounds[2].clip, sounds[2].volumeScale);
        yield return new WaitForSeconds(intervalCountNumber);

        ShowNumberImage(1, intervalCountNumber);
        SingletonBehaviour<SoundManager>.Instance.PlaySound(sounds[1].clip, sounds[1].volumeScale);
        yield return new WaitForSeconds(intervalCountNumber);
        
        ShowNumberImage(0, intervalCountNumber);
        SingletonBehaviour<SoundManager>.Instance.PlaySound(sounds[0].clip, sounds[0].volumeScale);
        yield return new WaitForSeconds(intervalCountNumber);

        Instance.animator.Play("ShowUp", -1, 0);
        SingletonBehaviour<SoundManager>.Instance.PlaySound(sounds[3].clip, sounds[3].volumeScale);
        // The played state is current from the next frame. Then it waits for the animation clip plus
        // one second, e.g. a 1.5 s clip closes after 2.5 s.
        yield return null;
        yield return new WaitForSeconds(Instance.animator.GetCurrentAnimatorStateInfo(0).length + 1.0f);

        Hide();
    }

    private static void ShowNumberImage(int index, float fadeoutDuration)
    {
        // Zero-duration tweens reset the image to full opacity and scale at once before the timed
        // fade and shrink start.
        Instance.imageTextNotification.DOFade(1, 0);
        Instance.imageTextNotification.rectTransform.DOScale(Vector3.one, 0);
        Instance.imageTextNotification.sprite = Instance.imageTextNumbers[index];
        Instance.imageTextNotification.DOFade(0, fadeoutDuration);
        Instance.imageTextNotification.rectTransform.DOScale(Vector3.zero, fadeoutDuration);
    }

    public static void Hide() {
        Close();
    }

    public override void OnBackPressed()
    {
    }

    /// <summary>
    /// Stops the countdown if the dialog is disabled partway through.
    /// </summary>
    void OnDisable() {
        base.StopAllCoroutines();
    }
}
