/*
 * Tracks consecutive kills. Each OnEnemyDead raises the combo by one, and any health loss resets
 * it to zero. Every change is broadcast as OnComboChange, which quests and combo mode listen to.
 * bestCombo keeps the highest value reached. Instance is the most recently awakened controller.
 */
using UnityEngine;

public class ComboController : MonoBehaviour
{
    public static ComboController Instance;

    public int currentCombo;
    private int bestCombo;

    void Awake()
    {
        Instance = this;
        EventManager.Instance.AddListener<OnEnemyDead>(OnEnemyDead);
        EventManager.Instance.AddListener<OnPlayerHealthChange>(OnPlayerHealthChange);
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveListener<OnEnemyDead>(OnEnemyDead);
        EventManager.Instance.RemoveListener<OnPlayerHealthChange>(OnPlayerHealthChange);
    }

    private void OnEnemyDead(OnEnemyDead e)
    {
        SetCombo(currentCombo + 1);
    }

    // Being hurt breaks the combo.
    private void OnPlayerHealthChange(OnPlayerHealthChange e)
    {
        // The currentCombo > 0 check avoids broadcasting a reset when the combo is already zero.
        if (e.changeValue < 0 && currentCombo > 0) SetCombo(0);
    }

    private void SetCombo(int combo)
    {
        currentCombo = combo;
        // The best combo never goes down: combos of 5, then a reset, then 3 leave it at 5.
        if (combo > bestCombo) bestCombo = combo;
        EventManager.Instance.TriggerEvent(new OnComboChange { currentCombo = combo });
    }

    // The best combo of the level.
    public int GetTotalCombo()
    {
        return bestCombo;
    }
}
