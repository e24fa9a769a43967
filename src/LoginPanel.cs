using UnityEngine;

/// <summary>
/// The net game's login panel; EnterNetGame enables it when the net game is entered.
/// </summary>
public class LoginPanel : MonoBehaviour
{
    public bool isEnabled;
}
