/*
 * ScriptableObject asset holding special skills, found by id through a linear scan that logs an
 * error and returns null when no entry matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillTable : ScriptableObject
{
    [SerializeField]
    public List<SpecialSkill> specialSkillList;

    public SpecialSkill GetSpecialSkillByID(int id)
    {
        foreach (SpecialSkill ss in specialSkillList)
        {
            if (ss.specialSkillID == id)
            {
                return ss;
            }
        }

        OutLog.Instance.LogError("have not fond special skill "+id);
        return null;
    }
}
