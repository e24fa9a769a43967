/*
 * Process-wide singleton holding the player's name, avatar icon name and message, which
 * SavePlayerData writes to PlayerPrefs under keys from Const.
 */
using UnityEngine;

public class Player
{
	/// <summary>
	/// Created once when the type initializes; the private constructor stops other instances.
	/// </summary>
	public static readonly Player instance = new Player();
	
	private Player(){}

    public delegate void PlayerDataChangeDelegate();

    public string name;

    public string avataIconName;

    public string message;

    public PlayerDataChangeDelegate dataChange;

    private void Broadcasting()
    {

         
    }

    public void SavePlayerData()
    {

        PlayerPrefs.SetString(Const.PlayerName, name);
        PlayerPrefs.SetString(Const.PlayerAvatar, avataIconName);
        PlayerPrefs.SetString(Const.playerMessage, message);
        this.Broadcasting();

    }
}
