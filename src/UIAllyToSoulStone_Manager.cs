using UnityEngine;

/// <summary>
/// The dialog telling that an ally already owned became soul stones.
/// </summary>
public class UIAllyToSoulStone_Manager : MonoBehaviour
{
    public void ShowDialog(bool show)
    {
        gameObject.SetActive(show);
    }
}
