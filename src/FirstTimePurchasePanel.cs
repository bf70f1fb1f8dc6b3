using UnityEngine;

public class FirstTimePurchasePanel : MonoBehaviour
{
    // Shown while the first purchase is not made; nothing in the game buys, so only a test sets it.
    public void Check()
    {
        gameObject.SetActive(PlayerPrefsManager.GetInt("first_time_purchase") < 1);
    }
}
