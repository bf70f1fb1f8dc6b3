// Stand-in for the Google Play Games service (global): the player's experience goes to the log.
public class PlayGamesService : UnityEngine.MonoBehaviour
{
    public void UpdatePlayerExp(int exp) => UnityEngine.Debug.Log("Play Games player exp " + exp);
}
