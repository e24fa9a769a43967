using UnityEngine;

/// <summary>
/// The rate-us dialog, which is not in the game's scripts; only the type of its answer is.
/// </summary>
public class UserRateController : MonoBehaviour
{
    /// <summary>
    /// The button the player pressed to close the dialog.
    /// </summary>
    public enum ButtonType
    {
    }
}
