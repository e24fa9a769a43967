/*
 * Loads the UIEntryButtonTable text asset into TempleEnter rows and finds a row by id. LoadTable
 * clears earlier rows first, so reloading replaces the data instead of duplicating it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TempleEnterTable : TableBase
{
	
	
	public List<TempleEnter> tableDatas= new List<TempleEnter>();

    public TempleEnter GetEnterByID(int enterID)
    {
        // Linear scan returning the first row with the id, or null.
        foreach (TempleEnter e in tableDatas)
        {
            if (e.templeEnterID == enterID)
            {
                return e;
            }
        }
        return null;
    }
	
	
	public override void LoadTable ()
	{	
		tableDatas.Clear();
		
		tableName = "UIEntryButtonTable";
		
        string realPath = Const.TextTableConfigPath + tableName;
        TextAsset textAsset = (TextAsset)Resources.Load(realPath, typeof(TextAsset));
		string gText = textAsset.text;

        UserDataUpdater.instance.JumpTableMD5Error(tableName, gText);
		
		using(StringReader sr = new StringReader(gText))
		{
			string line;
			bool isFirstLine = true;
			int count = 0;
			while((line = sr.ReadLine())!=null)
			{
				TempleEnter monster = new TempleEnter();
				count++;
				try{
					string[] param = line.Split(new string[]{"\t"},System.StringSplitOptions.None);
				    OutLog.Instance.Log("length" + param.Length);
					// An empty line splits into one empty field, so it passes this test and is
					// then rejected by int.Parse and logged in the catch.
					if(param.Length == 0)
						continue;
					// The header is detected after the length check, so the first line is always
					// treated as the header.
					if(isFirstLine)
					{
					isFirstLine = false;
					continue;
					}

					monster.templeEnterID = int.Parse(param[0]);
					monster.enterName = param[1];
					monster.spriteAtlas = param[2];
					monster.spriteName = param[3];
					
					tableDatas.Add(monster);
				}
				catch(System.Exception ex)
				{
				// The logged id stays 0 unless column 0 parsed before a later column was missing.
				OutLog.Instance.LogError(tableName + " has exception Id"+ monster.templeEnterID + "exception:" + ex.ToString());
				}
			}
		}
		
	}
}
