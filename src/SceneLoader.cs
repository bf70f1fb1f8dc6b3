using UnityEngine.SceneManagement;

// Loads an intent's scene and keeps the intent for that scene to read once.
public static class SceneLoader
{
    private static Intent extras;

    public static void PutExtras(Intent intent)
    {
        extras = intent;
    }

    public static Intent GetExtras()
    {
        Intent intent = extras;
        extras = null;
        return intent;
    }

    public static void Load(Intent intent, bool showLoading = false)
    {
        PutExtras(intent);
        if (showLoading)
            LoadingController.instance.LoadingWithoutClose(intent.SceneName);
        else
            SceneManager.LoadScene(intent.SceneName);
    }
}
