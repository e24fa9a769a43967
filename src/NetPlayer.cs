using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player as the friend features see them: the install id, the nickname saved with the profile,
/// and the special skills won by praying, kept in PlayerPrefs.
/// </summary>
public class NetPlayer
{
    private const string SpecialSkillsKey = "SpecialSkills";

    private static NetPlayer instance;
    public static NetPlayer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NetPlayer();
            }
            return instance;
        }
    }

    public PlayerBaseInfo GetPlayerBaseInfo()
    {
        PlayerBaseInfo info = new PlayerBaseInfo();
        info.playerUUID = UUID.getUUID();
        info.playerNickName = PlayerPrefs.GetString(Const.PlayerName);
        return info;
    }

    /// <summary>
    /// The ids of the special skills owned, in the order they were won.
    /// </summary>
    public List<int> GetAllSpecialSkills()
    {
        List<int> skills = new List<int>();
        foreach (string id in PlayerPrefs.GetString(SpecialSkillsKey).Split(','))
        {
            if (id != string.Empty)
            {
                skills.Add(int.Parse(id));
            }
        }
        return skills;
    }

    /// <summary>
    /// Adds a skill once; a skill already owned stays as it is.
    /// </summary>
    public void AddSpecialSkill(int id)
    {
        List<int> skills = GetAllSpecialSkills();
        if (skills.Contains(id))
        {
            return;
        }
        skills.Add(id);
        PlayerPrefs.SetString(SpecialSkillsKey, string.Join(",", skills.ConvertAll(s => s.ToString()).ToArray()));
    }
}
