using UnityEngine.SceneManagement;

// The loading screen: its doors close over a scene change and open again.
public class LoadingController : SingletonDontDestroyMono<LoadingController>
{
    public static LoadingController instance
    {
        get { return Instance; }
    }

    public void LoadingWithoutClose(string sceneName)
    {
        SingletonBehaviour<SoundManager>.Instance.PlaySoundLoadingCloseDoor();
        SceneManager.LoadScene(sceneName);
    }

    public void Closed()
    {
        SingletonBehaviour<SoundManager>.Instance.PlaySoundLoadingOpenDoor();
    }
}
