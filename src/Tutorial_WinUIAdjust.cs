using UnityEngine;

/// <summary>
/// The tutorial's win screen: hides the pieces that lead out of the tutorial's path.
/// </summary>
public class Tutorial_WinUIAdjust : MonoBehaviour
{
    public GameObject[] gobj_Hide;

    public void ExcuteAdjustUI()
    {
        foreach (GameObject go in gobj_Hide)
            go.SetActive(false);
    }
}
