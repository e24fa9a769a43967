/*
 * Persistent singleton holding world map state: whether level 1 has been passed, three selection
 * flags that start true, a flag for the unlock-all-levels button and a static UI style value.
 * Instance reuses a scene object named WorldMapManager or creates one and adds the component, and
 * Start keeps it alive across scene loads.
 */
using UnityEngine;

/// <summary>
/// 世界地图
/// 
/// </summary>
public class WorldMapManager : MonoBehaviour
{

    private static WorldMapManager instance;
    public static WorldMapManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = GameObject.Find("WorldMapManager");
                if (go == null)
                {
                    go = new GameObject("WorldMapManager");
                    go.AddComponent<WorldMapManager>();
                    go.name = "WorldMapManager";
                }
                // After the branch above the object always carries the component, unless a found
                // object lacks it, in which case Instance returns null.
                instance = go.GetComponent<WorldMapManager>();
            }
            return instance;
        }
    }



    private bool isLevel1Pass = false;

	private bool isZhuSelected = true;

	private bool isShaselected = true;

	private bool isWukongSelected = true;
	
	public bool isClickUnlockAllLevelsButton = false;
	
	private int setCount = 0;

	/// <summary>
	/// Static, so its value is shared and not tied to the singleton object.
	/// </summary>
	public static int uiStyle = 1;

	public bool IsZhuSelect {
		set {
			// Counts every assignment to IsZhuSelect, even when the value does not change; the
			// other two setters do not count.
			setCount ++;
			isZhuSelected = value;
		}
		get {
			return  isZhuSelected;
		}
	}

	public bool IsShaSelect {
		set {
			isShaselected = value;
		}
		get {
			return  isShaselected;
		}
	}

	public bool IsWuKongSelect {
		set {
			isWukongSelected = value;
		}
		get {
			return  isWukongSelected;
		}
	}
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }


    // Update is called once per frame
    void Update()
    {

    }



    public void LevelPass(int levelNum)
    {
        // Only level 1 is recorded; any other level number is ignored.
        if (levelNum == 1)
        {
            OutLog.Instance.Log("level1Pass");
            isLevel1Pass = true;
        }

    }

    public int GetNowLevel()
    {
        return 0;
    }

    public bool IsLeve1Passed()
    {
        return isLevel1Pass;
    }


}
