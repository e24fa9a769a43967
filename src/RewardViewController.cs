using UnityEngine;

/// <summary>
/// The coins the level rewards, shown on the win screen; the chests and the video bonus are worked
/// out from it.
/// </summary>
public class RewardViewController : MonoBehaviour
{
    private static RewardViewController instance;

    public static RewardViewController Instance
    {
        get { return instance; }
    }

    public int curRewardCoinsNum = 0;

    void Awake()
    {
        instance = this;
    }

    public int GetRewardCoinsNum()
    {
        return curRewardCoinsNum;
    }
}
