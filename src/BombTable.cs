using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Bombs by id (columns: id, costGem, then the pray time in seconds for 1 to 5 friends). The
/// owned counts are the player's, saved in playerBombTable.
/// </summary>
public class BombTable : TableBase
{
    private Dictionary<int, Bomb> allTableDic = new Dictionary<int, Bomb>();

    public override void LoadTable()
    {
        tableName = "BombTable";
        TextAsset asset = Resources.Load(Const.TextTableConfigPath + tableName, typeof(TextAsset)) as TextAsset;
        string text = asset.text;
        UserDataUpdater.instance.JumpTableMD5Error(tableName, text);
        using (StringReader reader = new StringReader(text))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("//"))
                    continue;
                try
                {
                    string[] vals = line.Split(new string[] { "\t" }, StringSplitOptions.None);
                    Bomb bomb = new Bomb();
                    bomb.bombID = int.Parse(vals[0]);
                    bomb.costGem = int.Parse(vals[1]);
                    for (int i = 2; i < vals.Length; i++)
                    {
                        bomb.time_list.Add(int.Parse(vals[i]));
                    }
                    allTableDic.Add(bomb.bombID, bomb);
                }
                catch
                {
                    OutLog.Instance.LogError(tableName + " has exception line " + line);
                }
            }
        }
    }

    /// <summary>Null for an id not in the table.</summary>
    public Bomb GetBombByID(int bombID)
    {
        Bomb bomb;
        allTableDic.TryGetValue(bombID, out bomb);
        return bomb;
    }

    public Dictionary<int, Bomb> GetAllBombs()
    {
        return allTableDic;
    }

    public void AddBomb(int bombID, int num, bool needOpenDB)
    {
        SaveBomb(bombID, GetBombByID(bombID).own + num, needOpenDB);
    }

    /// <summary>
    /// Sets the owned count and saves it; needOpenDB as in PotionTable.SavePotion.
    /// </summary>
    public void SaveBomb(int bombID, int num, bool needOpenDB)
    {
        GetBombByID(bombID).own = num;
        TempleData.Instance.UseDB(needOpenDB, () => DataBaseManager.instance.SaveBombData(bombID, num));
    }
}
