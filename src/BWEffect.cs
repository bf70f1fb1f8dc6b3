using UnityEngine;

// Black and white camera effect, shown while enabled.
public class BWEffect : MonoBehaviour
{
}
