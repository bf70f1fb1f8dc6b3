/*
 * Keeps two parallel lists, with each clone at the same index as the prefab it came from.
 * Instantiate reuses an inactive clone of the same prefab or makes a new one, while Destroy and
 * RecycleAll only deactivate clones.
 */
using System.Collections.Generic;
using UnityEngine;

// Pools clones of prefabs: a destroyed clone goes back inactive and is reused.
public class SpawnerManager : SingletonDontDestroyMono<SpawnerManager>
{
    private readonly List<GameObject> clones = new List<GameObject>();
    private readonly List<GameObject> prefabs = new List<GameObject>();

    public GameObject Instantiate(GameObject prefab)
    {
        GameObject clone = null;
        // Walking backwards lets clones the engine has destroyed be dropped from both lists
        // without skipping an entry. When several inactive matches exist, the lowest index wins.
        for (int i = clones.Count - 1; i >= 0; i--)
        {
            if (clones[i] == null)
            {
                clones.RemoveAt(i);
                prefabs.RemoveAt(i);
            }
            else if (prefabs[i] == prefab && !clones[i].activeSelf)
            {
                clone = clones[i];
            }
        }

        if (clone == null)
        {
            clone = Object.Instantiate(prefab);
            clones.Add(clone);
            prefabs.Add(prefab);
        }

        clone.SetActive(true);
        return clone;
    }

    public void Destroy(GameObject clone)
    {
        if (clone != null)
            clone.SetActive(false);
    }

    public void RecycleAll()
    {
        foreach (GameObject clone in clones.ToArray())
            Destroy(clone);
    }
}
