using UnityEngine;

public class ButtonGauntletStatus : MonoBehaviour
{
    // The combo (infinity gauntlet) mode is a bonus feature: shown once the first level is cleared.
    public void OnBecameVisible()
    {
        gameObject.SetActive(PlayerPrefsManager.GetCompletedLevel() > 0 || PlayerPrefsManager.GetCompletedStage() > 0);
    }

    public void OnClick()
    {
        SceneLoader.Load(new Intent("ComboMode"), true);
    }
}
