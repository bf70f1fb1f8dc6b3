/*
 * Turns enemy deaths reported through EventManager into a grenade charge shown on a slider. Awake
 * sets Instance and subscribes to OnEnemyDead, and OnDestroy unsubscribes. The first kill makes
 * the slider visible. At killsToCharge kills the slider reads 1 and OnGrenadeFullCharged is
 * raised.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrenadeIndicator : MonoBehaviour
{
    public static GrenadeIndicator Instance;

    public Slider slider;
    public int killsToCharge = 5;

    private int kills;

    void Awake()
    {
        Instance = this;
        EventManager.Instance.AddListener<OnEnemyDead>(OnEnemyDead);
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveListener<OnEnemyDead>(OnEnemyDead);
    }

    // Each kill charges the grenade; full once killsToCharge is reached.
    private void OnEnemyDead(OnEnemyDead e)
    {
        // Once the charge is full, later kills are ignored, so the full-charge event fires only
        // once; nothing here resets kills.
        if (kills >= killsToCharge) return;
        kills++;
        slider.gameObject.SetActive(true);
        // The float cast avoids integer division: with killsToCharge 5, the third kill gives 3/5 =
        // 0.6.
        slider.value = (float)kills / killsToCharge;
        if (kills == killsToCharge) EventManager.Instance.TriggerEvent(new OnGrenadeFullCharged());
    }

    public void Hide()
    {
        slider.gameObject.SetActive(false);
    }
}
