/*
 * A zombie that attacks until shot. Each time it is enabled it clears its dead flag and starts the
 * Attack coroutine. Die works once per spawn: it stops the attacks, plays a sound, raises
 * OnEnemyDead and hands the object back to the spawner.
 */
using System.Collections;
using UnityEngine;

public class BaseEnemy : MonoBehaviour
{
    [Header("Rewards")]
    public int gold;
    public int ruby;
    public int score = 50;

    [Header("Attack")]
    public float damage = 10;
    public float timeToReach = 4f;
    public float attackInterval = 2f;

    private bool isDead;

    // Spawned from the pool: walk up to the player, then hit every attackInterval (scaled time).
    void OnEnable()
    {
        isDead = false;
        StartCoroutine(Attack());
    }

    IEnumerator Attack()
    {
        yield return new WaitForSeconds(timeToReach);
        while (true)
        {
            // The player is looked up before every hit, so a missing Finder or player only skips
            // that hit.
            PlayerController player = Finder.Instance != null ? Finder.Instance.playerController : null;
            if (player != null) player.TakeDamage(damage);
            yield return new WaitForSeconds(attackInterval);
        }
    }

    // The player's shot.
    public void Die()
    {
        // A second Die, or a Die on an inactive zombie, does nothing, so the kill is counted once.
        if (isDead || !gameObject.activeSelf) return;
        isDead = true;
        StopAllCoroutines();

        if (SoundManager.Instance != null) SoundManager.Instance.PlaySoundZombieDead();
        EventManager.Instance.TriggerEvent(new OnEnemyDead { deadEnemy = this });
        SpawnerManager.Instance.Destroy(gameObject);
    }
}
