/*
 * Runs the missile strike. SpawnMissiles starts a coroutine that plays the start sound, waits
 * delayExplosion seconds of scaled time, calls KillAllZombies on the gameplay manager, then
 * invokes onDone if one was given. While the time scale is 0 the wait does not advance.
 */
using System;
using System.Collections;
using UnityEngine;

public class MissileSupportController : MonoBehaviour
{
    public static MissileSupportController Instance;

    // Flight time of the missiles before they hit (scaled time).
    public float delayExplosion = 1.5f;

    void Awake()
    {
        Instance = this;
    }

    public void SpawnMissiles(Action onDone)
    {
        StartCoroutine(Missiles(onDone));
    }

    IEnumerator Missiles(Action onDone)
    {
        SoundManager.Instance.PlaySoundMissileSupportStart();
        yield return new WaitForSeconds(delayExplosion);
        Finder.Instance.gamePlayerManager.KillAllZombies();
        if (onDone != null) onDone();
    }
}
