/*
 * Loads the UnitVisualList text asset once into a list of id and name rows and hands that list out
 * directly. A flag set before parsing makes later LoadTable calls log a message and return, so the
 * data is not read again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class UnitVisualListTable : TableBase
{
    bool isLoad = false;
    List<UnitVisualCell> tableCellList = new List<UnitVisualCell>();

    public List<UnitVisualCell> GetAllData()
    {
        // Returns the internal list itself, so callers that modify it change the table's data.
        return this.tableCellList;
    }

    public override void LoadTable()
    {
        if (isLoad)
        {
            OutLog.Instance.Log("UnitVisualListTable had been loaded");
            return;
        }
        // Set before reading the asset, so the early return applies to every later call.
        isLoad = true;

        tableName = "UnitVisualList";

        string realPath = Const.TextTableConfigPath + tableName;
        TextAsset textAsset = (TextAsset)Resources.Load(realPath, typeof(TextAsset));
        string gText = textAsset.text;

        UserDataUpdater.instance.JumpTableMD5Error(tableName, gText);

        using (StringReader sr = new StringReader(gText))
        {
            // Clearing here only matters for the first load, since later calls return before
            // reaching it.
            tableCellList.Clear();
            string line;
            bool isFirstLine = true;
            while ((line = sr.ReadLine()) != null)
            {
                try
                {
                    // Comment lines are skipped ahead of the header check, so comments before the
                    // header do not take its place.
                    if (line == null || line.StartsWith("//"))
                    {
                        continue;
                    }
                    string[] param = line.Split(new string[] { "\t" }, System.StringSplitOptions.None);

                    if (isFirstLine)
                    {
                        isFirstLine = false;
                        continue;
                    }
 
                    // The row object is created only after the header test, so skipped lines
                    // allocate nothing.
                    UnitVisualCell monster = new UnitVisualCell();
                    monster.id = int.Parse(param[0]);
                    monster.unitVisualName = param[1];
                    tableCellList.Add(monster);
                }
                catch
                {
                    // A bad line, such as one with a non-numeric id or no second column, is logged
                    // with its full text and skipped.
                    OutLog.Instance.LogError(tableName + " has exception, line:" + line);
                }
            }
        }
    }
}
