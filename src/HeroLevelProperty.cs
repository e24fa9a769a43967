/*
 * Holds one hero's level, hp, mp, experience, ability levels and equipped item ids, and edits
 * those lists in place. The two Clear methods create a missing list, so calling them first gives
 * the other list helpers a non-null list, which those helpers do not check for.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class HeroLevelProperty  {

    [SerializeField]
    public int heroID;



    public int heroLevel = 1;

    public int hp;

    public int mp;

    public int experience;

    public List<AbilityAndLevel> abilityAndLevelList;

    public List<int> equipedIDlist;

    //脱装备
    public void DeEquip(int eid)
    {
        // Removes one occurrence of eid; ids added through AddEquipment may still leave another
        // copy.
        if (equipedIDlist.Contains(eid))
        {
            equipedIDlist.Remove(eid);
        }

    }

    //穿装备
    public void Equip(int eid)
    {
        // Adds eid only when absent, so repeated calls leave a single entry.
        if (!equipedIDlist.Contains(eid))
        {
            equipedIDlist.Add(eid);
        }
    }

    //获取基本属性
    public void GetBasePropertyFromProperty(HeroLevelProperty property)
    {
        // Copies only level, hp and mp; experience, abilities and equipment stay as they are.
        this.heroLevel = property.heroLevel;
        this.hp = property.hp;
        this.mp = property.mp;
    }

    public void ClearEquipedIDList()
    {
        if (equipedIDlist == null)
        {
            equipedIDlist = new List<int>();
        }
        else
        {
            this.equipedIDlist.Clear();
        }

    }


    public void ClearAbilityList()
    {
        if (abilityAndLevelList == null)
        {
            this.abilityAndLevelList = new List<AbilityAndLevel>();
        }
        else
        {
            this.abilityAndLevelList.Clear();
        }
    }

    //添加技能
    public void AddAbilityLevel(AbilityAndLevel al)
    {

        // If the ability number is already listed, its level is overwritten in place and the
        // method returns; otherwise a new copy is appended, so the caller's object is never stored
        // and each ability appears once.
        foreach (AbilityAndLevel abLevel in abilityAndLevelList)
        {
            if (abLevel.heroAbility == al.heroAbility)
            {
                abLevel.abilityLevel = al.abilityLevel;
                return;
            }
        }
        AbilityAndLevel temp = new AbilityAndLevel();
        temp.heroAbility = al.heroAbility;
        temp.abilityLevel = al.abilityLevel;
        abilityAndLevelList.Add(temp);
    }

    public void AddEquipment(int eid)
    {
        // Unlike Equip, appends without a duplicate check.
        equipedIDlist.Add(eid);
    }

}
