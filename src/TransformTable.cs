/*
 * Loads transform entries from a tab-separated text asset into a dictionary keyed by id, filling
 * symbol slots from the SymbolsTable and sprite and atlas from the MonsterTable. Both of those
 * tables are fetched through Configurations, so they must already be loaded. The entry whose three
 * level numbers are all zero becomes the default transform and starts compounded; every other
 * entry starts not compounded until buyTransfrom marks it. Lookups by id and by monster id return
 * null when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TransformTable
{
    private TransFormTemplate defaultTransf;
	
	private string tableName = "TransformTable";
	
	private Dictionary<int, TransFormTemplate> allTableDic = new Dictionary<int, TransFormTemplate>();
	
    public List<TransFormTemplate> GetAllCompoundedTransform()
    {
        // Returns all loaded entries in a new list, compounded or not, in dictionary enumeration
        // order.
        List<TransFormTemplate> re = new List<TransFormTemplate>();

        foreach (int temp in allTableDic.Keys)
        {
            re.Add(allTableDic[temp]);
        }

        return re;
    }
	
	public bool isTransfromAbility(int abilityID)
    {
		// Ability id 14 is the only one treated as a transform ability.
		if(abilityID == 14)
    		return true;
		else
			return false;
    }
	

	
    //transform id to transform template
    public TransFormTemplate GetTransformByID(int transFormID)
    {
        if (allTableDic.ContainsKey(transFormID))
        {
            return allTableDic[transFormID];
        }
	    return null;
    }
	
    public TransFormTemplate GetDefaultTransform()
    {
		// Refills atlas and sprite from the MonsterTable only while atlasName is null; returns
		// null if no all-zero default row was loaded.
		if (defaultTransf != null && defaultTransf.atlasName == null)
        {
            MonsterTable monsterTable = (MonsterTable)Configurations.Instance.GetTabelByTabelType( ConfigType.MonsterTable);
			Monster monster = monsterTable.GetMonsterByid(defaultTransf.monsterID);
			
			defaultTransf.atlasName = monster.atlasName;
			defaultTransf.spriteName = monster.spriteName;
		}
        return defaultTransf;
    }
	


    public TransFormTemplate GetTransformMonsterID(int monsterID)
    {
 		// Linear scan over the keys; if several entries share a monster id, the first one in
 		// dictionary order is returned.
 		foreach( int id in allTableDic.Keys)
        {
			if(allTableDic[id].monsterID == monsterID)
			{
       			return allTableDic[id];
			}
        }
        return null;
    }
	
	

	public bool canEquip(int transID)
	{
			return true;
	}
	
	
	//Transform
	public bool buyTransfrom(int transID, bool needOpenDB = true)
	{

        // With needOpenDB false the caller must already have the database open, and it stays open
        // afterwards.
        if (needOpenDB)
        {
            DataBaseManager.instance.OpenDB();
        }

		DataBaseManager.instance.CompoundTransform(transID);
		
        if (needOpenDB)
        {
            DataBaseManager.instance.CloseDB();
        }
		TransFormTemplate tem = GetTransformByID(transID);
		// Marks the in-memory entry as well, so later reads agree with the database without
		// reloading.
		tem.isCompounded = true;

		// Returns true whenever no exception is thrown.
		return true;
	}
	
	public void LoadTable()
	{
		string realPath = Const.TextTableConfigPath + tableName;
        TextAsset textAsset = (TextAsset)Resources.Load(realPath, typeof(TextAsset));
		string gText = textAsset.text;

        UserDataUpdater.instance.JumpTableMD5Error(tableName, gText);
        MonsterTable monsterTable = (MonsterTable)Configurations.Instance.GetTabelByTabelType(ConfigType.MonsterTable);
		SymbolsTable s = (SymbolsTable)Configurations.Instance.GetTabelByTabelType(ConfigType.Symbols);
		
		using(StringReader sr = new StringReader(gText))
		{
			string line;
			bool isFirstLine = true;
			while((line = sr.ReadLine())!=null)
			{
				// Lines starting with // are skipped before the header check, so a comment line
				// above the header is not consumed as the header.
				if(line.StartsWith("//"))
				{
					continue;
				}
				TransFormTemplate tablecell = new TransFormTemplate();
				try{
					string[] param = line.Split(new string[]{"\t"},System.StringSplitOptions.None);
					
					if(isFirstLine)
					{
					isFirstLine = false;
					continue;
					}
					
					tablecell.id = int.Parse(param[0]);
					tablecell.monsterID = int.Parse(param[1]);
					tablecell.name = param[2];
					tablecell.description = param[3];
					tablecell.costType = param[4];
					tablecell.costPrice = int.Parse(param[5]);
					// Replaces the list from the field initializer; columns 6, 7 and 8 become
					// levelNums[0], [1] and [2].
					tablecell.levelNums = new List<int>();
					tablecell.levelNums.Add(int.Parse(param[6]));
					tablecell.levelNums.Add(int.Parse(param[7]));
					tablecell.levelNums.Add(int.Parse(param[8]));
					
					// Symbol columns hold SIDs; an unknown SID leaves the slot null instead of
					// failing the row.
					tablecell.Dmg_Symbols = s.GetSymbolsBySID(int.Parse(param[9]));
					tablecell.Dmg_Value = param[10];
					tablecell.Dmg_SlotA_Symbols = s.GetSymbolsBySID(int.Parse(param[11]));
					tablecell.Dmg_SlotB_Symbols = s.GetSymbolsBySID(int.Parse(param[12]));
					
					tablecell.Spd_Symbols = s.GetSymbolsBySID(int.Parse(param[13]));
					tablecell.Spd_Value = param[14];

					
					tablecell.Block_Symbols = s.GetSymbolsBySID(int.Parse(param[15]));
					tablecell.Block_Value = param[16];
					
					tablecell.unlockLevel = int.Parse(param[17]);
					
					// Invariant culture makes "1.5" parse the same on machines whose locale uses a
					// comma as decimal separator.
					tablecell.trans_x = float.Parse(param[18], System.Globalization.CultureInfo.InvariantCulture);
					tablecell.trans_y = float.Parse(param[19], System.Globalization.CultureInfo.InvariantCulture);
					tablecell.trans_z = float.Parse(param[20], System.Globalization.CultureInfo.InvariantCulture);
					
					// Sprite and atlas come from the linked monster, not from columns of this
					// table.
					Monster monster = monsterTable.GetMonsterByid(tablecell.monsterID);
					tablecell.atlasName = monster.atlasName;
					tablecell.spriteName = monster.spriteName;
					tablecell.isCompounded = false;
					
					
					// True only when all three level numbers are zero: levels 0,0,0 give true,
					// 0,0,1 give false. If several rows match, the last one read becomes the
					// default.
					if(tablecell.levelNums[0] == tablecell.levelNums[1] && tablecell.levelNums[2] == tablecell.levelNums[1] && tablecell.levelNums[2] == 0)
					{
						defaultTransf = tablecell;
						tablecell.isCompounded = true;
					}
					
					// A repeated id makes Add throw; the catch logs it and the earlier row stays
					// in the dictionary.
					allTableDic.Add(tablecell.id,tablecell);
				}
				catch (System.Exception ex)
				{
					OutLog.Instance.LogError( ex.ToString());
				OutLog.Instance.LogError(tableName + " has exception tablecell.Id" + tablecell.id);
				}
			}
		}
	}


}
