using UnityEngine;

public class InGameItemList : MonoBehaviour
{
    // In-level items (grenades, medkits); a revive gives them back.
    public int[] itemCounts = { 3, 1 };
    private int[] startCounts;

    void Awake()
    {
        startCounts = (int[])itemCounts.Clone();
    }

    public void Reset()
    {
        itemCounts = (int[])startCounts.Clone();
    }
}
