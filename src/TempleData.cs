using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's wallet and profile. The first touch at start-up makes the saved game ready: every
/// table of dataTableconfig is created in the database (the file too, on a first start), the
/// layouts are brought in step (DataBaseManager.InitTable2), a new game gets its starting
/// potions, energy and hero, and the saved counts, levels and training are read into the tables.
/// Currencies live in playerResourcesTabel, one signed row per StoreType.
/// </summary>
public class TempleData
{
    private const int FTUEExtraID = 1;
    private const int UnlockedSectionTaskID = 1;

    private static TempleData instance;
    public static TempleData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TempleData();
                instance.LoadSaveData();
            }
            return instance;
        }
    }

    public INIData configINI;
    /// <summary>The transform Wukong plays with: the last one compounded (0 for none).</summary>
    public int selectedTransformID;

    /// <summary>True until the player starts a first level (saved as extra data).</summary>
    public bool IsFTUE
    {
        get
        {
            string value = null;
            UseDB(false, () => value = DataBaseManager.instance.GetExtraData(FTUEExtraID));
            return value != bool.FalseString;
        }
        set
        {
            UseDB(false, () => DataBaseManager.instance.SaveExtraData(FTUEExtraID, value.ToString()));
        }
    }

    private void LoadSaveData()
    {
        string dbPath = Application.persistentDataPath + "/" + DataBaseManager.dbName;
        bool isNewGame = !System.IO.File.Exists(dbPath);
        CreateTables("URI=file:" + dbPath);

        DataBaseManager db = DataBaseManager.instance;
        db.InitTable2();
        db.OpenDB();
        if (isNewGame)
        {
            db.InitPotionData();
            db.InitEnergyData();
            db.InitDefaultHero();
            db.FirstCreateInitHeroEquipment();
        }
        db.LoadPotionOwn();
        db.LoadBombOwn();
        db.LoadEnergyData();
        (Configurations.Instance.GetTabelByTabelType(ConfigType.LevelUpAllyTable) as LevelUpAllyTable).UpdateAlliesLevelData(db.GetCollectedAllyDic());
        LevelConfigTable levelTable = Configurations.Instance.GetTabelByTabelType(ConfigType.LevelConfig) as LevelConfigTable;
        db.InitLevelConfigPlayerData(ref levelTable);
        db.LoadPlayerDataFromDB();
        db.LoadLastLoginData();
        string sections = db.SelectTaskTable(UnlockedSectionTaskID);
        LevelConfigTable.hasUnlockedSection = sections == null ? 0 : int.Parse(sections);
        db.CloseDB();
        UserDataUpdater.instance.initDBComplete = true;
    }

    /// <summary>
    /// Creates each configured table that the database lacks, as DataBaseManager lays them out:
    /// the columns in order, the key given by primaryKey (else the first column) or by the
    /// AUTOINCREMENT column.
    /// </summary>
    private void CreateTables(string connString)
    {
        TextAsset file = (TextAsset)Resources.Load("dataTableconfig");
        List<DataTableInfo> tables = LitJson.JsonMapper.ToObject<List<DataTableInfo>>(file.text);
        DbAccess access = new DbAccess(connString, null);
        foreach (DataTableInfo table in tables)
        {
            if (access.IsExistTable(table.tableName))
                continue;
            List<string> columns = new List<string>();
            foreach (DataTableField field in table.fields)
            {
                columns.Add(field.key + " " + field.value + (field.key == table.AUTOINCREMENT ? " PRIMARY KEY AUTOINCREMENT" : ""));
            }
            if (string.IsNullOrEmpty(table.AUTOINCREMENT))
            {
                columns.Add("PRIMARY KEY (" + (string.IsNullOrEmpty(table.primaryKey) ? table.fields[0].key : table.primaryKey) + ")");
            }
            access.ExecuteQuery("CREATE TABLE " + table.tableName + " (" + string.Join(", ", columns.ToArray()) + ")");
        }
        access.CloseSqlConnection();
    }

    /// <summary>
    /// Runs database work. needOpenDB: open the database for it and close it after; otherwise the
    /// connection the caller holds open is used, or one opened and closed here if none is.
    /// </summary>
    public void UseDB(bool needOpenDB, Action work)
    {
        bool open = needOpenDB || !DataBaseManager.IsDBOpened;
        if (open)
            DataBaseManager.instance.OpenDB();
        work();
        if (open)
            DataBaseManager.instance.CloseDB();
    }

    private int GetResource(StoreType type)
    {
        int value = 0;
        UseDB(false, () => value = DataBaseManager.instance.GetPlayerResource(type.ToString()));
        return value;
    }

    public int GetGems()
    {
        return GetResource(StoreType.Gem);
    }

    public int GetCoins()
    {
        return GetResource(StoreType.Coin);
    }

    public bool IsEnoughResource(StoreType type, int num)
    {
        return GetResource(type) >= num;
    }

    /// <summary>Takes num away; false, and nothing taken, when the player has less.</summary>
    public bool CostResource(StoreType type, int num)
    {
        bool paid = false;
        UseDB(false, () =>
        {
            int own = DataBaseManager.instance.GetPlayerResource(type.ToString());
            if (own >= num)
            {
                DataBaseManager.instance.InsertPlayerResource(type.ToString(), own - num);
                paid = true;
            }
        });
        return paid;
    }

    public void AddResource(StoreType type, int num, bool needOpenDB)
    {
        UseDB(needOpenDB, () =>
        {
            int own = DataBaseManager.instance.GetPlayerResource(type.ToString());
            DataBaseManager.instance.InsertPlayerResource(type.ToString(), own + num);
        });
    }

    /// <summary>Gems given for free (not bought); reason says what for.</summary>
    public void RewardGem(int num, string reason)
    {
        AddResource(StoreType.Gem, num, false);
        OutLog.Instance.Log("Reward gems " + num + " from " + reason);
    }

    /// <summary>Records gems bought with money.</summary>
    public void BuyGemsLog(int num)
    {
        UseDB(false, () => DataBaseManager.instance.BuyGems(num));
    }

    /// <summary>All gems ever bought with money; 0 for a player who never paid.</summary>
    public int GetCostGems()
    {
        int sum = 0;
        UseDB(false, () => sum = DataBaseManager.instance.GetSumOfTransactionGems());
        return sum;
    }

    /// <summary>Adds the monster to those seen (not yet viewed); one seen already keeps its state.</summary>
    public void IdentifyNewMonster(int monsterID, bool needOpenDB)
    {
        UseDB(needOpenDB, () =>
        {
            if (DataBaseManager.instance.GetMonsterSeenData(monsterID) == null)
            {
                MonsterSeenInfo info = new MonsterSeenInfo();
                info.monsterID = monsterID;
                info.viewState = 0;
                DataBaseManager.instance.SetMonsterSeenData(info);
            }
        });
    }

    public void LoadAllTransforms()
    {
        List<int> transforms = null;
        UseDB(false, () => transforms = DataBaseManager.instance.GetAllCompoundTransform());
        selectedTransformID = transforms.Count > 0 ? transforms[transforms.Count - 1] : 0;
    }
}
