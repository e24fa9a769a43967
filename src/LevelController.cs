/*
 * Loads the configurations, then enables the Level2 and Level3 child buttons only if level 1 has
 * been passed.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {


    // Use this for initialization
    void Start()
    {
        Configurations.Instance.Initiliztion();
        InitLevelLock();
    }
    
    // Update is called once per frame
    void Update()
    {
	
    }


    private void InitLevelLock()
    {
        bool level1Passed = WorldMapManager.Instance.IsLeve1Passed();

        // GetComponentsInChildren without arguments skips inactive children; buttons with other
        // names are left untouched.
        UIButton[] buttons = this.GetComponentsInChildren<UIButton>();
        foreach (UIButton button in buttons)
        {
            if (button.gameObject.name.Equals("Level2"))
            {
                button.isEnabled = level1Passed;
            }
            else if (button.gameObject.name.Equals("Level3"))
            {
                button.isEnabled = level1Passed;
            }
        }
    }

}
