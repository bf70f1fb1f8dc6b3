/*
 * Shows the running combo as "x" plus its count, with the effect visible only above one, and
 * DisableEffect hides it either at once or after a delay.
 */
using TMPro;
using UnityEngine;

public class ScoreComboEffect : MonoBehaviour
{
    // Shows "x<combo>" while a combo runs.
    public GameObject effect;
    public TextMeshProUGUI textCombo;

    void Awake()
    {
        EventManager.Instance.AddListener<OnComboChange>(OnComboChange);
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveListener<OnComboChange>(OnComboChange);
    }

    private void OnComboChange(OnComboChange e)
    {
        // Drops any pending delayed hide, so it cannot hide the combo that was just updated.
        CancelInvoke();
        textCombo.text = "x" + e.currentCombo;
        effect.SetActive(e.currentCombo > 1);
    }

    public void DisableEffect(float delay)
    {
        if (delay <= 0) HideEffect();
        else Invoke("HideEffect", delay);
    }

    private void HideEffect()
    {
        effect.SetActive(false);
    }
}
