/*
 * Shows an environment intro panel once per listed level. HasEnvironment compares the saved
 * selected stage and level with levels. IsNotExistOrAlreadyIntroduced holds when there is no panel
 * or the level's key is set. Close hides the panel, sets that key and calls OnFinished.
 */
using System;
using UnityEngine;

public class EnvironmentIntroManager : MonoBehaviour
{
    // Levels (x = stage, y = level) that open a new environment, and its intro panel.
    public Vector2[] levels = { new Vector2(1, 2) };
    public GameObject panel;
    public Action OnFinished;

    private string Key
    {
        // Stage 1, level 2 gives "ENV_INTRO_1-2", so each level has its own flag.
        get { return "ENV_INTRO_" + PlayerPrefsManager.GetSelectedStage() + "-" + PlayerPrefsManager.GetSelectedLevel(); }
    }

    public bool HasEnvironment
    {
        get
        {
            foreach (Vector2 l in levels)
            {
                if (l.x == PlayerPrefsManager.GetSelectedStage() && l.y == PlayerPrefsManager.GetSelectedLevel()) return true;
            }
            return false;
        }
    }

    public bool IsNotExistOrAlreadyIntroduced
    {
        get { return panel == null || PlayerPrefs.GetInt(Key, 0) == 1; }
    }

    public void ShowEnvironmentIntro()
    {
        panel.SetActive(true);
    }

    // The panel's close button.
    public void Close()
    {
        panel.SetActive(false);
        PlayerPrefs.SetInt(Key, 1);
        if (OnFinished != null) OnFinished();
    }
}
