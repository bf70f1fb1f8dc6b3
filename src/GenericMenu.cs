using UnityEngine;

// A menu with one instance; its view is built when it is not in the scene.
public abstract class Menu<T> : Menu where T : Menu<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }

    protected static void Open()
    {
        if (Instance == null)
            Scenes.BuildView(typeof(T)).SetActive(true);

        Push(Instance);
    }

    protected static void Close()
    {
        if (Instance != null)
            Pop(Instance);
    }
}
