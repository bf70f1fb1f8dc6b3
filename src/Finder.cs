/*
 * Gives the gameplay scene's parts one shared entry point. Instance is set in Awake, and other
 * code, such as the menus, reads these fields through it.
 */
using UnityEngine;

// The gameplay scene's main parts.
public class Finder : MonoBehaviour
{
    public static Finder Instance;

    public PlayerController playerController;
    public TutorialManager tutorialManager;
    public ScoreController scoreController;
    public PlayGamesService googlePlayGame;
    public GamePlayManager gamePlayerManager;

    void Awake()
    {
        Instance = this;
    }
}
