/*
 * Shows a timed popup for quest gold and ruby rewards. ShowUp starts a coroutine that fades in a
 * dimmed background and plays a "Show" animation for each positive amount. After 1.5 seconds it
 * plays "Hide" on both rewards, fades the background out and then deactivates the popup.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuestRewardPopup : MonoBehaviour
{
    public Image backGround;
    public TextMeshProUGUI textGold;
    public TextMeshProUGUI textRuby;
    public Animator animatorGold;
    public Animator animatorRuby;

    /// <summary>
    /// Captured in Awake so each fade-in returns to the alpha set in the editor rather than to full
    /// opacity.
    /// </summary>
    private float backGroundOriginAlpha;

    private void Awake()
    {
        backGroundOriginAlpha = backGround.color.a;
    }

    public void ShowUp(int gold, int ruby)
    {
        StartCoroutine(IE_ShowUp(gold, ruby));
    }

    IEnumerator IE_ShowUp(int gold, int ruby)
    {
        // 리워드가 하나도 없으면 종료
        if (gold == 0 && ruby == 0)
            yield break;

        // 리워드 UI 초기화
        SetActiveGoldRewardUI(false);
        SetActiveRubyRewardUI(false);

        // 배경 어두운 화면 표시
        backGround.DOFade(0, 0f);
        backGround.DOFade(backGroundOriginAlpha, 0.5f);

        if (gold > 0)
        {
            textGold.text = gold.ToString();
            SetActiveGoldRewardUI(true);
            PlayRewardAnimation(animatorGold, "Show");
        }

        if (ruby > 0)
        {
            textRuby.text = ruby.ToString();
            SetActiveRubyRewardUI(true);
            PlayRewardAnimation(animatorRuby, "Show");
        }

        yield return new WaitForSeconds(1.5f);

        // An inactive reward animator is skipped inside PlayRewardAnimation, so only the rewards
        // shown earlier play "Hide".
        PlayRewardAnimation(animatorRuby, "Hide");
        PlayRewardAnimation(animatorGold, "Hide");

        // The popup ends inactive, so it must be activated again before ShowUp, because Unity
        // cannot start a coroutine on an inactive object.
        backGround.DOFade(0, 1f).OnComplete(() => gameObject.SetActive(false));
    }

    private void SetActiveGoldRewardUI(bool enable) { animatorGold.gameObject.SetActive(enable); }
    private void SetActiveRubyRewardUI(bool enable) { animatorRuby.gameObject.SetActive(enable); }

    /// <summary>
    /// animator 의 상태를 처음부터 재생하는 함수
    /// </summary>
    void PlayRewardAnimation(Animator animator, string animationName)
    {
        if (animator.gameObject.activeSelf == false)
            return;

        // Layer -1 and normalized time 0 restart the state from its first frame, even if it is
        // already playing.
        animator.Play(animationName, -1, 0);
    }
}
