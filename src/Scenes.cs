using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Builds the scenes and the menus' views in code, in place of the engine's scene and prefab files.
public static partial class Scenes
{
    // A view builder returns its root inactive with its fields set.
    public static readonly Dictionary<Type, Func<GameObject>> views = new Dictionary<Type, Func<GameObject>>();

    public static void Register()
    {
        RegisterGamePlay();
        RegisterGamePlayMenus();
        RegisterMainMenu();

        // The first scene the player loads: a new player goes on to the intro.
        SceneManager.Register("Loading", () =>
        {
            On(Add<LoadingMenu>("LoadingMenu"));
            SceneManager.LoadScene(PlayerPrefsManager.IsPassIntro() ? "MainMenu" : "Intro");
        });
    }

    public static GameObject BuildView(Type type)
    {
        Func<GameObject> build;
        return views.TryGetValue(type, out build) ? build() : Bind(Make(type.Name), type).gameObject;
    }

    // Adds the menu to its view with a child object for each public component or GameObject field,
    // named after the field.
    static Component Bind(GameObject view, Type type)
    {
        Component menu = AddTo(view, type);
        foreach (FieldInfo field in type.GetFields())
        {
            if (field.FieldType == typeof(GameObject))
                field.SetValue(menu, Make(field.Name, view.transform));
            else if (typeof(Component).IsAssignableFrom(field.FieldType))
                field.SetValue(menu, AddTo(Make(field.Name, view.transform), field.FieldType));
        }
        return menu;
    }

    static T View<T>(GameObject view = null) where T : Component
    {
        return (T)Bind(view ?? Make(typeof(T).Name), typeof(T));
    }

    static Component AddTo(GameObject go, Type type)
    {
        return (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
    }

    // The objects every scene shares.
    static void EnsureShared()
    {
        if (SoundManager.Instance == null)
        {
            SoundManager sound = Add<SoundManager>("SoundManager");
            sound.audioSourcePrefab = Add<AudioSource>("AudioSource", sound.transform).gameObject;
            sound.audioSourcePrefab.SetActive(false);
            sound.musicSource = Add<AudioSource>("Music", sound.transform);
            sound.mainAudioSource = Add<AudioSource>("Main", sound.transform);
            // Blank clips of 1 s, named after their field.
            foreach (FieldInfo field in typeof(SoundManager).GetFields())
            {
                var clip = new AudioClipExtend { clip = new AudioClip(1f) { name = field.Name } };
                if (field.FieldType == typeof(AudioClipExtend))
                    field.SetValue(sound, clip);
                else if (field.FieldType == typeof(AudioClipExtend[]))
                    field.SetValue(sound, new[] { clip });
            }
            sound.gameObject.SetActive(true);
        }

        GameQuestManager.Instance.enabled = true;
    }

    public static GameObject Make(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
            go.SetActive(false);
        else
            go.transform.SetParent(parent);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    public static Button Btn(string name, Transform parent, UnityAction onClick = null)
    {
        Button button = Add<Button>(name, parent);
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    public static TextMeshProUGUI Text(string name, Transform parent)
    {
        return Add<TextMeshProUGUI>(name, parent);
    }

    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
            .SetValue(target, value);
    }
}
