using System;
using UnityEngine;

public class EnemyIntroManager : MonoBehaviour
{
    // Levels (x = stage, y = level) that meet a new zombie, and its intro panel.
    public Vector2[] levels = { new Vector2(1, 2) };
    public GameObject panel;
    public Action OnCompletedCloseBtn;

    public bool HasEnemyIntro(int stage, int level)
    {
        if (panel == null) return false;
        foreach (Vector2 l in levels)
        {
            if (l.x == stage && l.y == level) return true;
        }
        return false;
    }

    public void Show(int stage, int level)
    {
        panel.SetActive(true);
    }

    // The panel's close button.
    public void Close()
    {
        panel.SetActive(false);
        if (OnCompletedCloseBtn != null) OnCompletedCloseBtn();
    }
}
