using UnityEngine;

/// <summary>
/// The dialog telling that a new ally was unlocked.
/// </summary>
public class UIAllyUnlocked_Manager : MonoBehaviour
{
    public void ShowDialog(bool show)
    {
        gameObject.SetActive(show);
    }
}
