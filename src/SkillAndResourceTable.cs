/*
 * Loads a tab-separated text asset into a list of SkillAndResource rows and finds a row by command
 * type. LoadTable reads the asset from Resources, passes its text to the MD5 check, skips the
 * header line and parses columns 0 to 3 of each following line.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class SkillAndResourceTable
{
	private string tableName = "SkillAndResourceTable";
	List<SkillAndResource> skillAndResourceList = new List<SkillAndResource>();
	
	public SkillAndResource GetSkillAndResourceByCmdType(int cmdType)
	{
		// Linear scan returning the first row with a matching cmdType, or null when none matches
		// or LoadTable has not run.
		foreach(SkillAndResource skillAndResource in skillAndResourceList)
		{
			if(skillAndResource.cmdType == cmdType)
			{
				return skillAndResource;
			}
		}
		return null;
	}
	
	public void LoadTable()
	{
		// The list is appended to without clearing, so a second LoadTable call duplicates every
		// row.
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
				SkillAndResource skillandResource = new SkillAndResource();
				try{
					string[] param = line.Split(new string[]{"\t"},System.StringSplitOptions.None);
					
					if(isFirstLine)
					{
					isFirstLine = false;
					continue;
					}
					
					skillandResource.id = int.Parse(param[0]);
					skillandResource.cmdType = int.Parse(param[1]);
					skillandResource.spriteName = param[2];
					skillandResource.atlasName = param[3];

					
					skillAndResourceList.Add(skillandResource);
				}
				catch
				{
				// A malformed line, such as one with fewer than four columns, is logged with its
				// text and skipped.
				OutLog.Instance.LogError(tableName+ " has exception at line "+ line);
				}
			}
		}
	}


}
