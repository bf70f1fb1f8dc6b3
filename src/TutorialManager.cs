using System;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    // One view per TUT_TYPE (index = type); a null entry means that tut does not exist.
    public GameObject[] tutViews;

    public TUT_TYPE? currentTut;
    private Action onDone;
    private bool isHint;

    private GameObject View(TUT_TYPE type)
    {
        int i = (int)type;
        return tutViews != null && i < tutViews.Length ? tutViews[i] : null;
    }

    public bool IsTutLearnedOrNotExist(TUT_TYPE type)
    {
        return View(type) == null || PlayerPrefs.GetInt("TUT_" + type, 0) == 1;
    }

    public void TutByType(TUT_TYPE type, Action onDone = null, bool isHint = false)
    {
        // Asked again while it shows (e.g. every frame): keep it as it is.
        if (currentTut == type) return;

        KillAllTuts();
        if (View(type) == null)
        {
            if (onDone != null) onDone();
            return;
        }
        currentTut = type;
        this.onDone = onDone;
        this.isHint = isHint;
        View(type).SetActive(true);
    }

    // The player's tap that ends the shown tut.
    public void FinishTut()
    {
        if (currentTut == null) return;
        TUT_TYPE type = currentTut.Value;
        Action callback = onDone;
        if (!isHint) PlayerPrefs.SetInt("TUT_" + type, 1);
        KillAllTuts();
        if (callback != null) callback();
    }

    // Hides every tut without calling back.
    public void KillAllTuts()
    {
        if (tutViews != null)
        {
            foreach (GameObject view in tutViews)
            {
                if (view != null) view.SetActive(false);
            }
        }
        currentTut = null;
        onDone = null;
    }
}
