/*
 * Loads the UIPageTable text asset into TempleItemTemplate rows and returns all rows for a given
 * enter id. Unlike TempleEnterTable, LoadTable does not clear earlier rows, so a second call
 * appends a copy of every row.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TempleItemTable : TableBase
{
	
	
	public List<TempleItemTemplate> tableDatas= new List<TempleItemTemplate>();


    public List<TempleItemTemplate> GetItemsByEnter(int enterID)
    {
        // A new list is returned each time, empty when nothing matches; the rows in it are the
        // table's own objects.
        List<TempleItemTemplate> re = new List<TempleItemTemplate>();

        foreach (TempleItemTemplate temple in tableDatas)
        {
            if (temple.enterID == enterID)
            {
                re.Add(temple);
            }
        }

        return re;
    }
	
	
	public override void LoadTable ()
	{	

		tableName = "UIPageTable";
		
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
				TempleItemTemplate monster = new TempleItemTemplate();
				count++;
				try{
					string[] param = line.Split(new string[]{"\t"},System.StringSplitOptions.None);
				    // Logs the column count for every line read, header included.
				    OutLog.Instance.Log("length" + param.Length);
					if(param.Length == 0)
						continue;
					if(isFirstLine)
					{
					isFirstLine = false;
					continue;
					}

					monster.itemID = int.Parse(param[0]);
					monster.itemName = param[1];
					// Column 2 holds the enter id that GetItemsByEnter filters on.
					monster.enterID = int.Parse(param[2]);
					monster.ProfabName = param[3];
					
					tableDatas.Add(monster);
				}
				catch(System.Exception ex)
				{
				// The logged id stays 0 when column 0 failed to parse.
				OutLog.Instance.LogError(tableName + " has exception Id"+ monster.itemID + "exception:" + ex.ToString());
				}
			}
		}
		
	}
}
