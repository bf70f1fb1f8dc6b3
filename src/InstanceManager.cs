using UnityEngine;

// The active T of the loaded scene, or null.
public static class InstanceManager<T> where T : Object
{
    public static T Instance
    {
        get { return Object.FindObjectOfType<T>(); }
    }
}
