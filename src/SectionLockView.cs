using UnityEngine;

/// <summary>
/// The lock over the next map section: the keys the player owns against the keys the section
/// needs. The world map fills it and opens the section unlock dialog when it is tapped.
/// </summary>
public class SectionLockView : MonoBehaviour
{
    /// <summary>
    /// Keys the player owns.
    /// </summary>
    public static int totalKey;
    /// <summary>
    /// Keys the locked section needs.
    /// </summary>
    public static int needKey;

    public UILabel keyLabel;

    public void SetKeys(int total, int need)
    {
        totalKey = total;
        needKey = need;
        keyLabel.text = string.Format("{0}/{1}", total, need);
    }
}
