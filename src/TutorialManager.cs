using UnityEngine;

/// <summary>
/// Present in a scene while the first-time tutorial runs: Instance is null once every tutorial is
/// done (the player has started a first level) or when the scene holds none.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    private static TutorialManager instance;

    public static TutorialManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        if (IsCompleteAllTutorial())
        {
            Destroy(base.gameObject);
        }
        else
        {
            instance = this;
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static bool IsCompleteAllTutorial()
    {
        return !TempleData.Instance.IsFTUE;
    }
}
