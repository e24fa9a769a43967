using UnityEngine;

/// <summary>
/// Counts the chests the player picked up in the level; the win screen opens that many.
/// </summary>
public class ChestController : MonoBehaviour
{
    private static ChestController instance;

    public static ChestController Instance
    {
        get
        {
            // A level without chests has no controller of its own: one with no chests is made.
            if (instance == null)
            {
                GameObject go = new GameObject("ChestController");
                instance = go.AddComponent<ChestController>();
            }
            return instance;
        }
    }

    public int chestNum = 0;

    void Awake()
    {
        instance = this;
    }
}
