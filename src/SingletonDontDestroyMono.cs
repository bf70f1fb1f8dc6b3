/*
 * On first read, Instance makes a new object named after T, keeps it across scene loads and adds T
 * to it. It does the same again on the next read after that object has been destroyed.
 */
using UnityEngine;

// Created on first use and kept across scenes.
public class SingletonDontDestroyMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                instance = go.AddComponent<T>();
            }
            return instance;
        }
    }
}
