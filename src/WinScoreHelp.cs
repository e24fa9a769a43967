using UnityEngine;

/// <summary>
/// Shows the score rules only while the help button is held down.
/// </summary>
public class WinScoreHelp : MonoBehaviour
{
    public GameObject gobj_HelpButton;
    public GameObject gobj_RuleWindow;


    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(gobj_HelpButton).onPress = OnButtonPress;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnButtonPress(GameObject go, bool press)
    {
        // press is true on touch down and false on release, so the window follows the finger.
        gobj_RuleWindow.SetActive(press);
    }
}
