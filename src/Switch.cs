/*
 * Setting isOn to a different value stores it and then raises onValueChanged with it; setting the
 * same value does nothing.
 */
using UnityEngine;
using UnityEngine.Events;

// An on/off switch; a tap flips isOn.
public class Switch : MonoBehaviour
{
    public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
    private bool on;

    public bool isOn
    {
        get { return on; }
        set
        {
            if (on == value)
                return;
            on = value;
            onValueChanged.Invoke(value);
        }
    }
}
