using UnityEngine;

/// <summary>
/// Receives the level unlock notice from the win screen.
/// </summary>
public class LevelUnlock_RateUs : MonoBehaviour
{
    public UICamera currUICamera;

    public static bool rateUsState;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnLevelUnlocked(int levelID)
    {
    }

    private void DialogRecv(UserRateController.ButtonType btnType)
    { 
    
    }
}
