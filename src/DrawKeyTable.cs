/*
 * Loads the tab-separated draw key table from a Resources text asset into a dictionary keyed by
 * key id, and answers lookups by id. LoadTable has to run before the getters, or they see an empty
 * dictionary. Each line that is not a "//" line becomes one DrawKey built from seven fixed
 * columns, and a row that fails to parse is logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DrawKey
{
    public int keyID;
    public string costType;
    public int costNum;
    public string keyAtlasName;
    public string keySpriteName;
    public string costAtlasName;
    public string costSpriteName;
}

public class DrawKeyTable : TableBase
{
    private Dictionary<int, DrawKey> alltableDic = new Dictionary<int, DrawKey>();

    /// <summary>
    /// Returns the live dictionary rather than a copy, so a caller that changes it changes the
    /// table.
    /// </summary>
    public Dictionary<int, DrawKey> GetAllDrawKeys()
    {
        return this.alltableDic;
    }

    /// <summary>
    /// Returns null for an id with no row.
    /// </summary>
    public DrawKey GetDrawKeyByID(int keyID)
    {
        if (this.alltableDic.ContainsKey(keyID))
        {
            return this.alltableDic[keyID];
        }
        return null;
    }

    public override void LoadTable()
    {
        this.tableName = "DrawKeyTable";
        string path = Const.TextTableConfigPath + this.tableName;
        TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        string str2 = asset.text;
        UserDataUpdater.instance.JumpTableMD5Error(this.tableName, str2);
        using (StringReader reader = new StringReader(str2))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // Only "//" lines are skipped; a blank line splits to one empty column, fails
                // int.Parse and is logged.
                if (!line.StartsWith("//"))
                {
                    DrawKey item = new DrawKey();
                    try
                    {
                        // StringSplitOptions.None keeps empty columns, so positions stay fixed; a
                        // row with fewer than seven columns throws and is logged.
                        string[] strArray = line.Split(new string[] { "\t" }, StringSplitOptions.None);
                        item.keyID = int.Parse(strArray[0]);
                        item.costType = strArray[1];
                        item.costNum = int.Parse(strArray[2]);
                        item.keyAtlasName = strArray[3];
                        item.keySpriteName = strArray[4];
                        item.costAtlasName = strArray[5];
                        item.costSpriteName = strArray[6];
                        // Add throws on a repeated id, so the first row with that id stays and
                        // later ones are logged and dropped.
                        this.alltableDic.Add(item.keyID, item);
                    }
                    catch
                    {
                        // keyID is still 0 here if the id column itself failed to parse.
                        OutLog.Instance.LogError(this.tableName + " has exception Id" + item.keyID);
                    }
                }
            }
        }
    }
}
