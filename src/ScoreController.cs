/*
 * Adds each dead enemy's score to CurrentScore, listening from Awake until the object is
 * destroyed.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour
{
    public int CurrentScore;

    void Awake()
    {
        EventManager.Instance.AddListener<OnEnemyDead>(OnEnemyDead);
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveListener<OnEnemyDead>(OnEnemyDead);
    }

    private void OnEnemyDead(OnEnemyDead e)
    {
        CurrentScore += e.deadEnemy.score;
    }
}
