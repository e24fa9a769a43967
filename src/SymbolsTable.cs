/*
 * Loads the symbols text table into a dictionary keyed by SID and looks symbols up by that key,
 * returning null for unknown ids. Each line after the header is split on tabs into six columns.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class SymbolsTable
{
	private string tableName = "SymbolsTable";
	private Dictionary<int, Symbols> allTableDic = new Dictionary<int, Symbols>();
	
    public Symbols GetSymbolsBySID(int sid)
    {
        if (allTableDic.ContainsKey(sid))
        {
            return allTableDic[sid];
        }
	    return null;
    }
	
	public void LoadTable()
	{
		string realPath = Const.TextTableConfigPath + tableName;
        TextAsset textAsset = (TextAsset)Resources.Load(realPath, typeof(TextAsset));
		string gText = textAsset.text;

        UserDataUpdater.instance.JumpTableMD5Error(tableName, gText);
		
		using(StringReader sr = new StringReader(gText))
		{
			string line;
			bool isFirstLine = true;
			while((line = sr.ReadLine())!=null)
			{
				Symbols monster = new Symbols();
				try{
					string[] param = line.Split(new string[]{"\t"},System.StringSplitOptions.None);
					
					if(isFirstLine)
					{
					isFirstLine = false;
					continue;
					}
					
					monster.SID = int.Parse(param[0]);
					monster.Title = param[1];
					monster.Desc = param[2];
					monster.IconName = param[3];
					monster.Atlas = param[4];
				
					// Only the exact text "1" counts as displayed; "1 " or "true" give false.
					monster.isDisplay = param[5].Equals("1");
					
					// Dictionary.Add throws on a repeated SID, so the catch logs it and the first
					// row with that SID stays.
					allTableDic.Add(monster.SID,monster);
				}
				catch
				{
				// The logged SID is whatever was parsed before the failure, 0 if column 0 itself
				// failed.
				OutLog.Instance.LogError(tableName + " has exception card.cardId" + monster.SID);
				}
			}
		}
	}
}
