/*
 * Runs a level's zombie waves. SpawnNextWave moves to the next wave and starts a coroutine that
 * spawns its zombies from the pool, one per interval. When the last zombie of a fully spawned wave
 * dies, the next wave starts, and OnCompleted fires after the last wave. On a revive, the zombies
 * are removed and the current wave restarts after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaveRoot : MonoBehaviour
{
    [Header("Waves")]
    public int[] waves = { 3, 4 };
    public GameObject[] zombiePrefabs;
    public GameObject bossPrefab;
    public float spawnInterval = 1f;

    [Header("Level")]
    public float comboStarRequire = 0.5f;
    public bool HasBoss;
    public bool IsFinalBattle;

    public Action OnCompleted;
    public List<BaseEnemy> SpawnedZombies = new List<BaseEnemy>();

    private int currentWave = -1;
    private int spawnedInWave;
    private int spawnCount;
    private Coroutine spawning;

    void Awake()
    {
        EventManager.Instance.AddListener<OnEnemyDead>(OnEnemyDead);
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveListener<OnEnemyDead>(OnEnemyDead);
    }

    // A wave still spawning or with zombies left is not skipped (playing resumes after a revive).
    public void SpawnNextWave()
    {
        // currentWave starts at -1, so the first call starts wave 0. A call made while the wave is
        // unfinished, or after completion, returns without doing anything.
        if (currentWave >= waves.Length || SpawnedZombies.Count > 0 || currentWave >= 0 && spawnedInWave < waves[currentWave]) return;
        currentWave++;
        if (currentWave == waves.Length)
        {
            if (OnCompleted != null) OnCompleted();
            return;
        }
        StartWave();
    }

    private void StartWave()
    {
        StopSpawningWave();
        spawnedInWave = 0;
        spawning = StartCoroutine(SpawnWave());
    }

    // One zombie per spawnInterval; a boss level ends its last wave with the boss.
    IEnumerator SpawnWave()
    {
        int count = waves[currentWave];
        while (spawnedInWave < count)
        {
            // Only the last spawn of the last wave is the boss: with waves {3,4}, three zombies
            // spawn, then three more and then the boss.
            bool isBoss = HasBoss && bossPrefab != null && currentWave == waves.Length - 1 && spawnedInWave == count - 1;
            // spawnCount runs across waves, so the prefabs rotate over the whole level: with two
            // prefabs and no boss, the seven spawns go A,B,A,B,A,B,A.
            GameObject prefab = isBoss ? bossPrefab : zombiePrefabs[spawnCount++ % zombiePrefabs.Length];
            GameObject zombie = SpawnerManager.Instance.Instantiate(prefab);
            // Offsets run -2,-1,0,1,2 along x and then repeat, so the sixth zombie lands at -2
            // again.
            zombie.transform.position = transform.position + new Vector3(spawnedInWave % 5 - 2, 0, 0);
            SpawnedZombies.Add(zombie.GetComponent<BaseEnemy>());
            spawnedInWave++;
            yield return new WaitForSeconds(spawnInterval);
        }
        spawning = null;
    }

    private void OnEnemyDead(OnEnemyDead e)
    {
        if (!SpawnedZombies.Remove(e.deadEnemy)) return;
        // The wave advances only when the zombie list is empty and every zombie of the current
        // wave has spawned.
        if (SpawnedZombies.Count == 0 && currentWave >= 0 && currentWave < waves.Length && spawnedInWave >= waves[currentWave])
        {
            SpawnNextWave();
        }
    }

    public int GetTotalZombieOfAllWaves()
    {
        int total = 0;
        foreach (int n in waves) total += n;
        return total;
    }

    public void StopSpawningWave()
    {
        if (spawning != null) StopCoroutine(spawning);
        spawning = null;
    }

    // Removes the zombies without kills: no events, no rewards, no next wave.
    public void ForceStopAndKillAllZombies()
    {
        StopSpawningWave();
        foreach (BaseEnemy zombie in SpawnedZombies)
        {
            if (zombie != null && zombie.gameObject.activeSelf) SpawnerManager.Instance.Destroy(zombie.gameObject);
        }
        SpawnedZombies.Clear();
    }

    public void KillHalfOfSpawnZombies()
    {
        // Takes the first half, rounding up: five zombies give three, one gives one and none gives
        // none. The copy keeps the loop off the live list.
        List<BaseEnemy> targets = SpawnedZombies.GetRange(0, (SpawnedZombies.Count + 1) / 2);
        foreach (BaseEnemy zombie in targets) zombie.Die();
    }

    // After a revive: the current wave starts again from its first zombie.
    public void OnRevivedPlayer(float delay)
    {
        ForceStopAndKillAllZombies();
        StartCoroutine(RestartWave(delay));
    }

    IEnumerator RestartWave(float delay)
    {
        yield return new WaitForSeconds(delay);
        // The wave index is kept, so the same wave respawns in full; before the first wave or
        // after the last, nothing starts.
        if (currentWave >= 0 && currentWave < waves.Length) StartWave();
    }
}
