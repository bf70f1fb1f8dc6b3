using UnityEngine;

public class Coin : MonoBehaviour
{
    // Seconds the coin stays where the zombie died before it flies to the HUD.
    public float intervalFading = 0.3f;
}
