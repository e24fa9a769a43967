/*
 * Stores a game's player data in one SQLite file under Application.persistentDataPath, through a
 * single lazily created DataBaseManager that wraps a DbAccess connection. Most save methods write
 * a row with INSERT OR REPLACE and read that row back. They then store a signature from
 * UserDataUpdater.CalcSigString in a separate UPDATE. Most load methods check each row with
 * CheckRowSig and call JumpToSigErrorScene on a mismatch. InitTable2 compares the column layout in
 * a JSON config with the layout recorded in TableFieldMaster, rebuilds changed tables with their
 * rows kept, and closes the connection, so OpenDB must run before later queries. Table-change
 * events raised on DbAccess.delg are routed to per-table handlers registered through AddTbDgl.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using Mono.Data.Sqlite;
using System.Data;
using System.IO;
using System.Collections.Generic;
using customExp_ns;

/// <summary>
/// Holds the DbAccess connection and the per-table handler maps. Every query goes through the db
/// field, which stays null until OpenDB finds the database file.
/// </summary>
public class DataBaseManager
{
    /// <summary>
    /// Joined to Application.persistentDataPath in the constructor; OpenDB needs this file to exist
    /// already and does not create it.
    /// </summary>
    public const string dbName = "userData.db";
    public const string collectedAllyTable = "CollectedMonster";
    public const string heroTable = "heroTable";
    public const string heroAbilityTable = "heroAbilityTable";
    public const string trainAbility = "trainAbilityTable";
    public const string levelInfoTable = "levelInfoTable";
    /// <summary>
    /// The SQL table name is this value with the spelling Tabel; GetAllResource queries the same
    /// literal text, so both must change together.
    /// </summary>
    public const string playerResourcesTable = "playerResourcesTabel";
    public const string playerBombTable = "playerBombTable";
    public const string monsterHadSeenTabel = "monsterSeen";
    public const string TransformTable = "transformTable";
    public const string TransactionGemsTable = "TransactionGemsTable";
    public const string PrayDataTable = "PrayDataTable";
    public const string DailyRewardDataTable = "DailyRewardTable";
    public const string HeroEquipDataTable = "HeroEquipDataTable";
    public const string FacebookFriendTable = "FacebookFriendTable";
    public const string ValidatingReceiptsTable = "ValidatingReceiptsTable";

	public const string playerPotionTable = "playerPotionTable";
	public const string energyTable = "energyTable";
    public const string IAPTable = "IAPTable";
    public const string heroEquipmentTable = "heroEquipmentTable";
    public const string extraTable = "ExtraTable";

    /// <summary>
    /// Bookkeeping table with one row per table and field: id, tableName, fieldName and the
    /// signature column. InitTable2 compares it with the JSON config to find tables whose columns
    /// changed.
    /// </summary>
    private const string TableFieldMaster = "TableFieldMaster";

    /// <summary>
    /// Static, so it reflects the last OpenDB or CloseDB on any instance. OpenDB sets it only when
    /// the file exists; CloseDB always clears it.
    /// </summary>
    public static bool IsDBOpened = false;
    private static DataBaseManager ins = null;
    /// <summary>
    /// Connection string: the file path with the URI=file: prefix, passed to DbAccess by OpenDB.
    /// </summary>
    private string appDBFullPath;
    /// <summary>
    /// Plain file path used by File.Exists in OpenDB and File.Delete in DeleteDB.
    /// </summary>
    private string appDBPath;
    private DbAccess db = null;

    /// <summary>
    /// Table names from the JSON config in file order, set by InitTable2.
    /// </summary>
    public List<string> tlNameAry;
    /// <summary>
    /// Config entry per table name, filled by InitTable2 and read later by restDBdatasAfterTableAlt
    /// when recreating tables and by ClearDB.
    /// </summary>
    private Dictionary<string, DataTableInfo> tableConfigDict;
    private bool prefsThingInited;
 /// <summary>
 /// Handler lists per table name, in registration order. AddTbDgl does not check for repeats, so a
 /// handler added twice for one table is called twice.
 /// </summary>
 Dictionary<string, List<DbAccess.tabUpDel>> tbdelgemap4at= new Dictionary<string, List<DbAccess.tabUpDel>>();
 /// <summary>
 /// Change-type bit mask per handler. The mask is kept from the first AddTbDgl call for that
 /// handler, even when the same handler is later registered for another table with a different
 /// mask.
 /// </summary>
 Dictionary<DbAccess.tabUpDel,int> tbdelgemap4atFlag= new Dictionary<DbAccess.tabUpDel, int>();

    public delegate void TableCreateDelegate(string tname);

    /// <summary>
    /// Kept in a field so ToNULL can remove exactly the delegate this constructor added to
    /// DbAccess.delg.
    /// </summary>
    private DbAccess.tabUpDel tableChanged;

    /// <summary>
    /// Creates the database path and registers a handler on the shared DbAccess.delg table-change
    /// event; ToNULL removes it again.
    /// </summary>
    private DataBaseManager()
    {
        appDBPath = Application.persistentDataPath + "/" + dbName;
        appDBFullPath =  "URI=file:" + this.appDBPath;

        // Dispatcher for DbAccess.delg. A null or empty table name is ignored and returns false;
        // otherwise the result says whether any handler list exists for the table, whether or not
        // a handler ran.
        tableChanged = (string tb, int type) =>
        {
            if (tb == null || tb == string.Empty) return false;
            List<DbAccess.tabUpDel> del=null;
            var ret=tbdelgemap4at.TryGetValue(tb, out del);
            if (ret)
            {
                del.ForEach((DbAccess.tabUpDel x)=>
                {
                    // A handler runs only when its mask shares a bit with the change type.
                    // Example: the default mask 31 (binary 11111) with type 4 gives 4, so the
                    // handler runs; a mask of 2 with type 4 gives 0, and noOkdgl only logs.
                    if ((this.tbdelgemap4atFlag[x] & type) > 0)
                    { x(tb, type); }
                    else
                    { this.noOkdgl(tb, type); }
                });
            }
            return ret;
        };
        // DbAccess.delg is static, so each constructed instance adds its own handler; ToNULL
        // removes it before a later access builds the next instance.
        DbAccess.delg += tableChanged;
    }
    /// <summary>
    /// Fallback for handlers whose mask excludes the change type. It logs table and type joined by
    /// an underscore and always returns true, a value the dispatcher discards.
    /// </summary>
    bool noOkdgl(string tn,int type )
    {
        Debug.Log(tn + "_" + type);
        return true;
    }
    /// <summary>
    /// Doubles every single quote so caller text can sit inside a '...' SQL literal. For example,
    /// O'Neil becomes O''Neil.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
    /// <summary>
    /// Registers dgl for changes to table tb. The default mask 31 lets change types using bits 0 to
    /// 4 reach the handler. A mask is stored only the first time a handler is seen, and the list
    /// for a new table is created on demand.
    /// </summary>
    public void AddTbDgl(string tb, DbAccess.tabUpDel dgl, int bitFlag = 31)
    {
        if (!tbdelgemap4at.ContainsKey(tb))
        {
            tbdelgemap4at[tb] = new List<DbAccess.tabUpDel>();
        }
        tbdelgemap4at[tb].Add(dgl);
        if (!tbdelgemap4atFlag.ContainsKey(dgl))
        {
            tbdelgemap4atFlag[dgl] = bitFlag;
        }
    }
    /// <summary>
    /// Lazily created single instance. Calling ToNULL drops it with its DbAccess.delg handler, and
    /// the next access builds a new one.
    /// </summary>
    public static DataBaseManager instance
    {
        get
        {
            if (ins == null)
            {
                ins = new DataBaseManager();
            }
            return ins;
        }
    }

    /// <summary>
    /// Removes the handler from the static DbAccess.delg and drops the instance. The connection
    /// held in db is not closed here, so call CloseDB first if it is open.
    /// </summary>
    public static void ToNULL()
    {
        if (ins != null)
        {
            DbAccess.delg -= ins.tableChanged;
        }
        ins = null;
    }

    /// <summary>
    /// Saves one prayer row keyed by bombID and signs it. It then saves and signs a
    /// FacebookFriendTable row for each friend in prayDic, keyed by FBID.
    /// </summary>
    public void UpdataPrays(PrayModel pray)
    {
        // Values follow the column list: bombID, then startTime in the sortable s pattern
        // (yyyy-MM-ddTHH:mm:ss), then isfinished as '1' or '0'. The five friend columns are
        // appended below.
        string sqlQuery = "INSERT OR REPLACE INTO " + PrayDataTable + " (bombID, startTime, isfinished, pray1id, pray2id, pray3id, pray4id, pray5id) VALUES ('" + pray.bombID + "','" + pray.startTime.ToString("s") + "'," + "'" + (pray.isFinished ? "1" : "0") + "'";
        OutLog.Instance.LogError("sql:" + sqlQuery);
        int count = 0;
        foreach (string key in pray.prayDic.Keys)
        {
            sqlQuery += ",'" + EscapeSql(key) + "'";
            count++;
        }
        // Unused friend slots are filled with noplayer so that all five columns get a value.
        // Example: two friends give their two keys plus three noplayer entries. LoadPrayDatas
        // stops reading slots at the first ID beginning with no.
        for (; count < 5; count++)
        {
            sqlQuery += ",'noplayer'";
        }
        sqlQuery+=")";
        OutLog.Instance.Log("sql:" + sqlQuery );
        db.ExecuteQuery(sqlQuery);

        // The row is read back after the write so that the signature covers exactly what SQLite
        // stored. The signature column is then set with a separate UPDATE; the other save methods
        // here follow the same three steps.
        sqlQuery = string.Format("SELECT * FROM {0} WHERE bombID = '{1}'", PrayDataTable, pray.bombID);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE bombID = '{3}'",
                PrayDataTable, Const.SigFieldName, sig, pray.bombID);
            db.ExecuteQuery(sqlQuery);
        }


        // Each friend row is replaced when present, so a friend shared by several prayers keeps
        // one row holding the latest name and picture URL.
        foreach (string key in pray.prayDic.Keys)
        {
            var f = pray.prayDic[key];
            sqlQuery = "INSERT OR REPLACE INTO " + FacebookFriendTable + " (FBID, FBName, FBUrl) VALUES ('" + EscapeSql(f.id) + "','" + EscapeSql(f.name) + "','" + EscapeSql(f.picUrl) + "')";
            db.ExecuteQuery(sqlQuery);

            sqlQuery = string.Format("SELECT * FROM {0} WHERE FBID = '{1}'", FacebookFriendTable, EscapeSql(f.id));
            reader = db.ExecuteQuery(sqlQuery);
            sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
            Debug.LogWarning("Sig = " + sig);
            if (sig != null)
            {
                sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE FBID = '{3}'",
                    FacebookFriendTable, Const.SigFieldName, sig, EscapeSql(f.id));
                db.ExecuteQuery(sqlQuery);
            }
        }
    }

    /// <summary>
    /// Refills the DailyReward config table's dataTimeList from the stored dates. Rows are ordered
    /// by dailyRewardID, so list position follows reward ID order, and column 1 is parsed with
    /// Convert.ToDateTime.
    /// </summary>
    public void LoadLastLoginData()
    {
        var table = Configurations.Instance.GetTabelByTabelType(ConfigType.DailyReward) as DailyRewardTable;
        table.dataTimeList.Clear();
        string sqlQuery = "select * from " + DailyRewardDataTable + " order by dailyRewardID ";
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        while (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", DailyRewardDataTable));
            // When a row's signature fails, the game is sent to the error scene. Nothing here
            // returns after that call, so the same row is still read into the list.
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(DailyRewardDataTable);
            }
            DateTime time = Convert.ToDateTime(reader.GetString(1));
            table.dataTimeList.Add(time);
        }
    }
        /// <summary>
        /// Removes every daily reward row. No signature work is needed since no rows remain.
        /// </summary>
        public void DelateLoginData()
    {

        string sqlString = "DELETE  from DailyRewardTable";
        db.ExecuteQuery(sqlString);

    }
     /// <summary>
     /// Stores the date for one reward day, replacing any row with the same dailyRewardID, then
     /// reads the row back and signs it.
     /// </summary>
     public void SaveLoginData(int day, DateTime time)
    {
        string sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (dailyRewardID, date) VALUES ('{1}', '{2}')",
                                         DailyRewardDataTable, day, time.ToString("s"));
        db.ExecuteQuery(sqlQuery);

        sqlQuery = string.Format("SELECT * FROM {0} WHERE dailyRewardID = '{1}'", DailyRewardDataTable, day);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE dailyRewardID = '{3}'",
                DailyRewardDataTable, Const.SigFieldName, sig, day);
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Builds the prayer list in three steps. First it reads the local player's Facebook entry,
    /// then adds one PrayModel per stored prayer row. Last, it adds a finished, friendless
    /// PrayModel for each configured bomb without a row.
    /// </summary>
    public List<PrayModel> LoadPrayDatas()
    {
        // load all fb player.
        string sqlQuery = "select *  from FacebookFriendTable";
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        FacebookPlayer player = new FacebookPlayer();
        player.id = "Me";
        player.name = "Me";
        player.picUrl = "Me";
        // An empty friend table is treated as first use. A placeholder row with FBID, name and URL
        // all set to Me is written and signed, and the in-memory player keeps those values.
        if (!reader.Read())
        {
            sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (FBID, FBName, FBUrl) VALUES ('Me','Me','Me')", FacebookFriendTable);
            db.ExecuteQuery(sqlQuery);
            sqlQuery = string.Format("SELECT * FROM {0} WHERE FBID = '{1}'", FacebookFriendTable, "Me");
            reader = db.ExecuteQuery(sqlQuery);
            string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
            Debug.LogWarning("Sig = " + sig);
            if (sig == null)
            {
                Debug.LogWarning("sig is null !");
            }
            if (sig != null)
            {
                sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE FBID = '{3}'",
                    FacebookFriendTable, Const.SigFieldName, sig, "Me");
                db.ExecuteQuery(sqlQuery);
            }
        }
        else
        {
            Debug.Log(string.Format("Check sig from table - {0}", FacebookFriendTable));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(FacebookFriendTable);
            }
            // Otherwise the first row returned becomes the local player; later rows are read only
            // when a prayer names them.
            player.id = (string)reader.GetValue(0);
            player.name = (string)reader.GetValue(1);
            player.picUrl = (string)reader.GetValue(2);

        }
        // Dictionary.Add throws when the id is already a key, so faceBookPlayerDic must not hold
        // this player before this method runs.
        FacebookManager.Instance.faceBookPlayerDic.Add(player.id,player);
        BombTable table2 = Configurations.Instance.GetTabelByTabelType(ConfigType.BombTable) as BombTable;
        List<PrayModel> prayModels = new List<PrayModel>();
        List<int> notIn = new List<int>();

        sqlQuery = "select *  from PrayDataTable";
        reader = db.ExecuteQuery(sqlQuery);
        while (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", PrayDataTable));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(PrayDataTable);
            }
            PrayModel p = new PrayModel();
            p.prayDic = new Dictionary<string, FacebookPlayer>();
            // Columns follow the UpdataPrays insert order: 0 bombID, 1 startTime, 2 isfinished as
            // 1 or 0, and 3 to 7 the five friend slots.
            p.bombID = reader.GetInt32(0);
            notIn.Add(p.bombID);
            p.lastStagePrograss = 0.0f;
            p.startTime = Convert.ToDateTime(reader.GetString(1));
            p.isFinished = ((reader.GetInt32(2) == 1) ? true : false);
            // Slots are read in order, and the loop ends at the first ID beginning with no, such
            // as the noplayer filler. Later slots are not examined.
            for (int i = 0; i < 5; i++)
            {
                // Slot i lives in column 3 + i, so slot 0 is column 3 and slot 4 is column 7.
                int num = 3 + i;
                string id = (string)reader.GetValue(num);
                if (!id.StartsWith("no"))
                {
                    sqlQuery = "select *  from FacebookFriendTable where FBID = '" + EscapeSql(id) + "'";
                    // The friend's name and URL come from FacebookFriendTable. Read is called once
                    // and its result is not tested, so a row for the ID is expected to exist.
                    SqliteDataReader reader1 = db.ExecuteQuery(sqlQuery);
                    reader1.Read();
                    FacebookPlayer newPlayer = new FacebookPlayer();
                    Debug.Log(string.Format("Check sig from table - {0}", FacebookFriendTable));
                    if (!UserDataUpdater.instance.CheckRowSig(reader1, UUID.getUUID()))
                    {
                        UserDataUpdater.instance.JumpToSigErrorScene(FacebookFriendTable);
                    }
                    newPlayer.id = id;
                    newPlayer.name = (string)reader1.GetValue(1);
                    newPlayer.picUrl = (string)reader1.GetValue(2);
                    p.prayDic.Add(newPlayer.id, newPlayer);
                }
                else
                {
                    break;
                }
            }
            // The bomb comes from the BombTable config, and finishGems copies its costGem.
            Bomb b = table2.GetBombByID(p.bombID);
            p.bomb = b;

            p.finishGems = (b.costGem);
            // The duration is indexed by friend count minus one. With two friends, this is
            // time_list[1]; a prayer saved with no friends yet takes time_list[0].
            p.costTotalTime = b.time_list[Math.Max(0, p.prayDic.Count - 1)];
            
            prayModels.Add(p);
        }

        // not finish data load
        var dic = table2.GetAllBombs();
        foreach (int bombID in dic.Keys)
        {
            if (!notIn.Contains(bombID))
            {
                PrayModel p = new PrayModel();
                p.prayDic = new Dictionary<string, FacebookPlayer>();
                p.bombID = bombID;
                p.lastStagePrograss = 0.0f;
                p.isFinished = true;
                p.bomb = dic[bombID];
                prayModels.Add(p);
                // prayDic is empty here, so this reads time_list[0]; the bomb's time list needs at
                // least one entry.
                p.costTotalTime = p.bomb.time_list[p.prayDic.Count];
            }
        }
        return prayModels;
    }

    /// <summary>
    /// Runs the given SQL text as it is, with no escaping and no signature written.
    /// </summary>
    public void ExecuteSql(string sqlString)
    {
        db.ExecuteQuery(sqlString);
    }

    /// <summary>
    /// Opens a new connection to the existing database file. A missing file leads to the error
    /// scene named DBFileIsNull and leaves db and IsDBOpened unchanged.
    /// </summary>
    public void OpenDB()
    {
        string encodingKey = string.Empty;
        if (PlayerPrefs.HasKey("DBPassword"))
        {
            encodingKey = PlayerPrefs.GetString("DBPassword");
        }
        encodingKey = null;
        UnityEngine.Debug.Log(this.appDBFullPath);
        if (!File.Exists(this.appDBPath))
        {
            OutLog.Instance.Log("!Exists db");
            UserDataUpdater.instance.JumpToSigErrorScene("DBFileIsNull");
        }
        else
        {
            OutLog.Instance.Log("Exists db");
            // Closing the previous connection first means a repeated OpenDB does not leave an
            // earlier DbAccess connection open.
            if (this.db != null)
            {
                this.db.CloseSqlConnection();
            }

            this.db = new DbAccess(appDBFullPath, encodingKey);
            IsDBOpened = true;
        }
    }

    public void UnlockAllLevels()
    {
    }

    /// <summary>
    /// Writes one training row keyed by abilityid and heroID and signs it. The completed and
    /// unlocked flags are stored as 1 or 0, while isNotification and isFUTE are formatted by
    /// string.Format as the text True or False.
    /// </summary>
    public void SaveTrainAbility(TrainingAbility ability)
    {
        string sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (abilityid, heroID, level, begaintime, iscomplated, isNotification, isUnlock, isFUTE) VALUES ('{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}', '{8}')",
                                        trainAbility, ability.AbilityID, ability.heroID, ability.level, ability.StartTime, ability.isComplated ? 1 : 0, ability.isNotification, ability.isUnlock ? 1 : 0, ability.isFUTE);
        db.ExecuteQuery(sqlQuery);

        sqlQuery = string.Format("SELECT * FROM {0} WHERE abilityid = '{1}' and heroID = '{2}'", trainAbility, ability.AbilityID, ability.heroID);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE abilityid = '{3}' and heroID = '{4}'",
                trainAbility, Const.SigFieldName, sig, ability.AbilityID, ability.heroID);
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Runs the same insert, read-back and sign steps as SaveTrainAbility for a newly started
    /// training.
    /// </summary>
    public void TrainNewAbility(TrainingAbility ability )
    {
        string sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (abilityid, heroID, level, begaintime, iscomplated, isNotification, isUnlock, isFUTE) VALUES ('{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}', '{8}')",
                                        trainAbility, ability.AbilityID, ability.heroID, ability.level, ability.StartTime, ability.isComplated ? 1 : 0, ability.isNotification, ability.isUnlock ? 1 : 0, ability.isFUTE);
        db.ExecuteQuery(sqlQuery);

        sqlQuery = string.Format("SELECT * FROM {0} WHERE abilityid = '{1}' and heroID = '{2}'", trainAbility, ability.AbilityID, ability.heroID);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE abilityid = '{3}' and heroID = '{4}'",
                                      trainAbility, Const.SigFieldName, sig, ability.AbilityID, ability.heroID);
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Loads training rows whose isNotification text is False, the form string.Format writes for a
    /// false bool. It passes the uncompleted ones to TrainingManager.SetTrainingAbility, replacing
    /// what it held.
    /// </summary>
    public void LoadPlayerDataFromDB()
    {
        string sqlQuery = string.Format("select * from {0} where  isNotification = '{1}'", trainAbility, "False");
        SqliteDataReader sqlReader = db.ExecuteQuery(sqlQuery);
        List<TrainingAbility> playerDataCollection = new List<TrainingAbility>();

        while (sqlReader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", trainAbility));
            if (!UserDataUpdater.instance.CheckRowSig(sqlReader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(trainAbility);
            }
            TrainingAbility ability = new TrainingAbility();
            // Column order: 0 abilityid, 1 heroID, 2 level, 3 begaintime, 4 iscomplated, 5
            // isNotification, 6 isUnlock, 7 isFUTE. Columns 5 and 7 are not read; those fields are
            // set to false.
            ability.heroID = sqlReader.GetInt32(1);
            ability.AbilityID = sqlReader.GetInt32(0);
            ability.level = sqlReader.GetInt32(2);
            ability.StartTime = sqlReader.GetString(3);
            ability.isComplated = sqlReader.GetInt32(4) == 1 ? true : false;
            ability.isNotification = false;
            ability.isUnlock = sqlReader.GetInt32(6) == 1 ? true : false;
            ability.isFUTE = false;

            // Completed trainings are left out of the list; only rows with iscomplated 0 reach
            // TrainingManager.
            if (ability.isComplated)
            {}
            else
            {
                playerDataCollection.Add(ability);
            }
        }
        TrainingManager.Instance.SetTrainingAbility(playerDataCollection);
    }

    /// <summary>
    /// Walks every table name listed in sqlite_master; each table that exists is emptied and
    /// dropped. A DataErrorRWDRutineException on one table is logged and the loop goes on to the
    /// next name.
    /// </summary>
    private void clearDB()
    {
        SqliteDataReader reader = this.db.ExecuteQuery("select tbl_name from sqlite_master");
        while (reader.Read())
        {

            string table_name = reader.GetString(0);

            if (this.db.IsExistTable(table_name))
            {
                try
                {

                    this.db.DeleteContents(table_name);
                    this.db.DeleteTable(table_name);

                }
                catch (DataErrorRWDRutineException e)
                {
                    Debug.Log(e);
                }

            }

        }
    }

    /// <summary>
    /// Writes the starting equipment rows. The two arrays are paired by index, and levels[i] goes
    /// into the heroID column; for example, i = 2 writes heroID 2 with abilityID 2201. Each row is
    /// read back and signed after it is written.
    /// </summary>
    public void FirstCreateInitHeroEquipment()
    {
        string databaseName = HeroEquipDataTable;
        int[] levels = new int[]{1,1,2,2,3,3,4,4};
        int[] abilityIDs = new int[]{2101,2106,2201, 2206, 2301, 2306, 2401,2406};
        for(int i=0; i<levels.Length; i++)
        {
            // The date comes from DateTime.Now.ToString(), which uses the current culture's
            // default format.
            string sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (heroID, abilityID, date) VALUES ({1},{2},'{3}')",
            databaseName, levels[i], abilityIDs[i], System.DateTime.Now.ToString());
            db.ExecuteQuery(sqlQuery);

            sqlQuery = string.Format("SELECT * FROM {0} WHERE heroID = '{1}' and abilityID = '{2}'", databaseName, levels[i], abilityIDs[i]);
            SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
            string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
            if (sig != null)
            {
                sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE heroID = '{3}' and abilityID = '{4}'",
                    databaseName, Const.SigFieldName, sig, levels[i], abilityIDs[i]);
                db.ExecuteQuery(sqlQuery);
            }
        }
    }

    /// <summary>
    /// Brings the database layout in line with the JSON config named dataTableconfig. It finds
    /// tables whose columns changed, saves their rows, rebuilds them and records the new layout in
    /// TableFieldMaster. It opens the connection itself and closes it at the end, so callers must
    /// call OpenDB again before further queries.
    /// </summary>
    public void InitTable2()
    {

        Dictionary<string, List<string>> nowDbTables = new Dictionary<string, List<string>>();

        // The config asset must sit under a Resources folder. Its JSON is a list of DataTableInfo
        // entries with tableName, fields as key and type pairs, primaryKey and AUTOINCREMENT.
        TextAsset file = (TextAsset)Resources.Load("dataTableconfig");
        tableConfigDict = new Dictionary<string, DataTableInfo>();
        List<DataTableInfo> jsonDataList = LitJson.JsonMapper.ToObject<List<DataTableInfo>>(file.text);
        List<string> tlname = new List<string>();
        jsonDataList.ForEach((x) =>
        {
            tlname.Add(x.tableName);
        });
        tlNameAry = tlname;
        //点击登入游戏时 数据库强制升级
        OpenDB();
        if (UserDataUpdater.instance.initDBComplete && !prefsThingInited)
        {
        }
        // Each config table gets an entry in nowDbTables. A table not yet in the file keeps an
        // empty field list and is not created by this method; an existing table lists the config's
        // field keys.
        foreach (var tb in jsonDataList)
        {
            var tname = tb.tableName;
            if (!nowDbTables.ContainsKey(tb.tableName))
            {
                nowDbTables[tb.tableName] = new List<string>();
            }
            tableConfigDict[tb.tableName] = tb;
            if (!db.IsExistTable(tb.tableName))
            {
                continue;
            }
            for (int i = 0; i < tb.fields.Count; ++i)
            {
                nowDbTables[tb.tableName].Add(tb.fields[i].key);
            }
        }
        
        // Without TableFieldMaster this returns nowDbTables itself, so every comparison below
        // matches and nothing is rebuilt; the master table is then created at the end.
        Dictionary<string, List<string>> beforeTableFields = readNowDbTableConstructFileds(nowDbTables);
        List<string> alterTableNameList = new List<string>();
        // A table is marked changed if TableFieldMaster has no entry for it, if the field counts
        // differ, or if a config field is missing from the recorded list. Example: recorded a, b,
        // c against config a, b, d have equal counts, but d is not found, so the table is rebuilt.
        // A change in field order alone never marks a table.
        foreach (string item in nowDbTables.Keys)
        {
            if (alterTableNameList.Contains(item))
            {
                continue;
            }
            if (!beforeTableFields.ContainsKey(item))
            {
                alterTableNameList.Add(item);
                continue;
            }

            if (beforeTableFields[item].Count != nowDbTables[item].Count)
            {
                alterTableNameList.Add(item);
                continue;
            }
            else
            {
                // The recorded names are copied into an array so Array.IndexOf can test each
                // config field against them.
                string[] tempArray = new string[beforeTableFields[item].Count];
                beforeTableFields[item].CopyTo(tempArray, 0);

                foreach (var key in nowDbTables[item])
                {
                    int findIndex = Array.IndexOf(tempArray, key);
                    if (findIndex == -1)
                    {
                        alterTableNameList.Add(item);
                        break;
                    }
                }
            }
        }

        // The order matters. Rows are dumped with the old column list before any table is dropped.
        // The master rows are then rewritten, and the tables are recreated from the config and
        // refilled.
        if (alterTableNameList.Count != 0)
        {
            Dictionary<string, List<Dictionary<string, string>>> databaseTableDataSet = readDBallDatas(beforeTableFields, alterTableNameList);
            //save new construct
            saveNewTableConstruct(nowDbTables, alterTableNameList);
            restDBdatasAfterTableAlt(alterTableNameList, databaseTableDataSet);
        }
        //如果不存在表就创建
        if (!db.IsExistTable(TableFieldMaster))
        {
            // saveNewTableConstruct creates TableFieldMaster here and, having created it, ignores
            // any changed-table list and records the fields of every table in nowDbTables.
            saveNewTableConstruct(nowDbTables);
        }
        // The connection is closed even when nothing changed.
        CloseDB();
    }
    /// <summary>
    /// Builds and runs CREATE TABLE from one config entry. Example: fields id INTEGER and name
    /// string without key settings give CREATE TABLE t (id INTEGER,name string,PRIMARY KEY (id)).
    /// With AUTOINCREMENT set to id they give CREATE TABLE t (id INTEGER PRIMARY KEY
    /// AUTOINCREMENT,name string).
    /// </summary>
    private void createDataTable(DataTableInfo tab, Dictionary<string, List<string>> tableFieldSet = null)
    {
        string createTableSql = "CREATE TABLE " + tab.tableName + " (";
        for (int i = 0; i < tab.fields.Count; ++i)
        {
            createTableSql += tab.fields[i].key + " " + tab.fields[i].value ;
            if (tab.AUTOINCREMENT == tab.fields[i].key)
            {
                createTableSql += " PRIMARY KEY AUTOINCREMENT";
            }
            createTableSql += ",";

            // When a field set is passed, it must already hold a list under this table name, since
            // the indexer read does not create one.
            if (tableFieldSet != null)
            {
                tableFieldSet[tab.tableName].Add(tab.fields[i].key);
            }

        }
        // The first field is the default key, so fields must contain at least one entry.
        string primaryKey = tab.fields[0].key;
        // primaryKey is inserted verbatim, so a value such as heroID,abilityID yields a composite
        // key.
        if (tab.primaryKey != null && tab.primaryKey != string.Empty)
        {
            primaryKey = tab.primaryKey;
        }

        // With an AUTOINCREMENT column the key is already declared inline, so the trailing comma
        // is cut and no table-level key follows. Otherwise the trailing comma lets the PRIMARY KEY
        // clause come straight after the last field.
        if (tab.AUTOINCREMENT != null && tab.AUTOINCREMENT != string.Empty)
        {
            createTableSql = createTableSql.Remove(createTableSql.Length - 1);
        }
        else
        {
            createTableSql += "PRIMARY KEY (" + primaryKey + ")";
        }
        createTableSql += ")";
        Debug.Log(createTableSql);
        db.ExecuteQuery(createTableSql);
    }
    /// <summary>
    /// Writes field lists into TableFieldMaster as one signed row per field. With a non-empty list
    /// of changed tables, only their rows are replaced; otherwise the whole master table is emptied
    /// and rewritten from fieldset.
    /// </summary>
    private void saveNewTableConstruct(Dictionary<string, List<string>> fieldset, List<string> altTableNames = null)
    {
        if (!db.IsExistTable(TableFieldMaster))
        {
            // A freshly created master table has no rows for unchanged tables, and the partial
            // path would leave them unrecorded. Clearing the list forces the full rewrite below.
            string creatSql = "CREATE TABLE TableFieldMaster (id INTEGER PRIMARY KEY AUTOINCREMENT, tableName string, fieldName string, " + Const.SigFieldName + " string)";
            db.ExecuteQuery(creatSql);
            altTableNames = null;//重置该参数
        }

        if (altTableNames != null && altTableNames.Count > 0)
        {

            foreach (var item in altTableNames)
            {
                // A changed table with no entry in fieldset loses its master rows and gets none
                // back.
                db.ExecuteQuery("DELETE FROM TableFieldMaster WHERE tableName='" + item + "'");
                List<string> fields = null;
                if (fieldset.TryGetValue(item, out fields))
                {
                    for (int i = 0; i < fields.Count; ++i)
                    {
                        string insertTFMSql = string.Format("INSERT INTO {0} (tableName,fieldName) VALUES ('{1}', '{2}')", TableFieldMaster, item, fields[i]);
                        db.ExecuteQuery(insertTFMSql);

                        // Sig save
                        int id = -1;
                        // The ID of the row just inserted is used to read it back for signing; id
                        // stays -1 if the query returns no row.
                        insertTFMSql = string.Format("SELECT LAST_INSERT_ROWID()");
                        SqliteDataReader reader = db.ExecuteQuery(insertTFMSql);
                        while (reader.Read())
                        {
                            id = reader.GetInt32(0);
                        }
                        insertTFMSql = string.Format("SELECT * FROM {0} WHERE id = '{1}'", TableFieldMaster, id);
                        reader = db.ExecuteQuery(insertTFMSql);
                        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
                        Debug.LogWarning("Sig = " + sig);
                        if (sig != null)
                        {
                            insertTFMSql = string.Format("UPDATE {0} SET {1} = '{2}' WHERE id = '{3}'",
                               TableFieldMaster, Const.SigFieldName, sig, id);
                            db.ExecuteQuery(insertTFMSql);
                        }
                    }
                }
            }
        }
        else
        {
            // Full rewrite: all recorded layouts are deleted, then every table's fields are
            // inserted again.
            db.DeleteContents(TableFieldMaster);
            foreach (var sqline in fieldset)
            {
                for (int i = 0; i < sqline.Value.Count; ++i)
                {
                    string insertTFMSql = string.Format("INSERT INTO {0} (tableName,fieldName) VALUES ('{1}', '{2}')", TableFieldMaster, sqline.Key, sqline.Value[i]);
                    db.ExecuteQuery(insertTFMSql);

                    //Sig save
                    int id = -1;
                    insertTFMSql = string.Format("SELECT LAST_INSERT_ROWID()");
                    SqliteDataReader reader = db.ExecuteQuery(insertTFMSql);
                    while (reader.Read())
                    {
                        id = reader.GetInt32(0);
                    }
                    insertTFMSql = string.Format("SELECT * FROM {0} WHERE id = '{1}'", TableFieldMaster, id);
                    reader = db.ExecuteQuery(insertTFMSql);
                    string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
                    Debug.LogWarning("Sig = " + sig);
                    if (sig != null)
                    {
                        insertTFMSql = string.Format("UPDATE {0} SET {1} = '{2}' WHERE id = '{3}'",
                            TableFieldMaster, Const.SigFieldName, sig, id);
                        db.ExecuteQuery(insertTFMSql);
                    }

                }
            }
        }
    }
    /// <summary>
    /// Reads the recorded layout as a map from table name to field names, checking each master
    /// row's signature; columns 1 and 2 hold tableName and fieldName. If TableFieldMaster is
    /// missing, the argument is returned as it is rather than a new dictionary.
    /// </summary>
    private Dictionary<string, List<string>> readNowDbTableConstructFileds(Dictionary<string, List<string>> list)
    {
        string tableName = TableFieldMaster;
        if (!db.IsExistTable(tableName))
        {
            return list;
        }
        list = new Dictionary<string, List<string>>();

        string selectSql = string.Format("select * from {0}", tableName);
        SqliteDataReader reader = db.ExecuteQuery(selectSql);
        while (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", tableName));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(tableName);
            }
            string tabName = reader.GetString(1);
            string fieldName = reader.GetString(2);
            if (!list.ContainsKey(tabName))
            {
                list[tabName] = new List<string>();
            }
            list[tabName].Add(fieldName);
        }
        return list;
    }
    /// <summary>
    /// Recreates each changed table and reinserts its saved rows, each signed in its new layout. A
    /// table that no longer exists or has no dump is skipped. A table that is not in the config is
    /// dropped and not recreated.
    /// </summary>
    private void restDBdatasAfterTableAlt(List<string> tableNameList, Dictionary<string, List<Dictionary<string, string>>> databaseTableDataSet)
    {
        foreach (var tableName in tableNameList)
        {
            if (!db.IsExistTable(tableName))
            {
                continue;
            }
            if (!databaseTableDataSet.ContainsKey(tableName))
            {
                continue;
            }
            db.DeleteTable(tableName);
            if (!tableConfigDict.ContainsKey(tableName))
            {
                continue;
            }
            DataTableInfo tc = tableConfigDict[tableName];
            createDataTable(tc);
            // DTfields and parameters run in parallel, so config field j gets placeholder @j. The
            // INSERT has no column list, so values bind to columns in the order createDataTable
            // has just declared them.
            string[] DTfields = new string[tc.fields.Count];
            string[] parameters = new string[tc.fields.Count];
            int index = 0;
            foreach (var item in tc.fields)
            {
                DTfields[index] = item.key;
                parameters[index] = "@" + index;
                index++;
            }

            var datas = databaseTableDataSet[tableName];
            int count = datas.Count;
            string[] columnValues = new string[tc.fields.Count];
            for (int i = 0; i < count; i++)
            {
                // The array is reused for every row, so it is reset first. A field absent from the
                // old dump, such as one newly added to the config, is stored as 0, and old fields
                // no longer in the config are dropped.
                for (int j = 0; j < columnValues.Length; ++j)
                {
                    columnValues[j] = "0";
                }
                foreach (var key in datas[i].Keys)
                {
                    int findIndex = Array.IndexOf(DTfields, key);
                    if (findIndex >= 0)
                    {
                        // Every value is bound as a parameter, so text such as a name with an
                        // apostrophe goes back as it was; the column's type converts numbers.
                        columnValues[findIndex] = datas[i][key];
                    }

                }
                db.ExecuteQuery("INSERT INTO " + tableName + " VALUES (" + string.Join(", ", parameters) + ")", columnValues);
                // last_insert_rowid() on the same connection finds the row just inserted, so it
                // can be read back and signed without knowing its key.
                SqliteDataReader reader = db.ExecuteQuery("SELECT * FROM " + tableName + " WHERE rowid = last_insert_rowid()");
                string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
                if (sig != null)
                {
                    db.ExecuteQuery("UPDATE " + tableName + " SET " + Const.SigFieldName + " = @0 WHERE rowid = last_insert_rowid()", sig);
                }
            }
        }
    }
    /// <summary>
    /// Dumps every row of the changed tables as field-to-text maps, selecting only the columns
    /// recorded for the old layout, and checks each row's signature.
    /// </summary>
    private Dictionary<string, List<Dictionary<string, string>>> readDBallDatas(Dictionary<string, List<string>> nowDbTableFields, List<string> altTableNameList)
    {
        Dictionary<string, List<Dictionary<string, string>>> databaseTableDataSet = new Dictionary<string, List<Dictionary<string, string>>>();
        foreach (var item in nowDbTableFields)
        {
            if (!altTableNameList.Contains(item.Key))
            {
                continue;
            }
            if (!databaseTableDataSet.ContainsKey(item.Key))
            {
                databaseTableDataSet[item.Key] = new List<Dictionary<string, string>>();
            }
            //查表
            var fields = item.Value;
            // Example: recorded fields id and name give SELECT id,name FROM t once the trailing
            // comma is removed below.
            string selectSql = "SELECT ";
            for (int i = 0; i < fields.Count; ++i)
            {
                selectSql = selectSql + fields[i] + ",";
            }

            //去末尾逗号加空格
            selectSql = selectSql.Remove(selectSql.Length - 1);
            selectSql = selectSql + " FROM " + item.Key;

            SqliteDataReader readerw = db.ExecuteQuery(selectSql);

            while (readerw.Read())
            {
                // Each old row is checked here, as it will be signed anew in the new layout.
                if (!UserDataUpdater.instance.CheckRowSig(readerw, UUID.getUUID()))
                {
                    UserDataUpdater.instance.JumpToSigErrorScene(item.Key);
                }
                var lineitem = new Dictionary<string, string>();
                foreach (var key in fields)
                {
                    // Each value is kept as its ToString() text. restDBdatasAfterTableAlt binds
                    // these strings back and relies on the column types to turn them into numbers.
                    lineitem[key] = readerw[key].ToString();
                }
                databaseTableDataSet[item.Key].Add(lineitem);
            }
        }
        return databaseTableDataSet;
    }

    /// <summary>
    /// Deletes one equipped ability of a hero; no signature work is needed since the row is gone.
    /// </summary>
    public void delHeroEquip(int heroID ,int newabilityID)
    {
        string databaseName = HeroEquipDataTable;
        string sqlQuery = string.Format("delete from {0} where heroID={1} AND abilityID={2}",
            databaseName, heroID, newabilityID);
        Debug.Log("delHeroEquip:" + sqlQuery);
        db.ExecuteQuery(sqlQuery);
    }

    /// <summary>
    /// Equips newabilityID on heroID. A replaceID other than -1 first deletes the (heroID,
    /// replaceID) row so the new ability takes its place; the new row is then written, read back
    /// and signed.
    /// </summary>
    public void addHeroEquip(int heroID, int newabilityID , int replaceID = -1)
    {
        string databaseName = HeroEquipDataTable;
        if (replaceID != -1)
        {
            string sqlQuery_Delref = string.Format("delete from {0} where heroID={1} AND abilityID={2}",
            databaseName, heroID, replaceID);
            db.ExecuteQuery(sqlQuery_Delref);
        }

        string sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (heroID, abilityID, date) VALUES ('{1}', '{2}', '{3}')",
            databaseName, heroID, newabilityID, System.DateTime.Now.ToString());
        db.ExecuteQuery(sqlQuery);

        sqlQuery = string.Format("SELECT * FROM {0} WHERE heroID = '{1}' and abilityID = '{2}'", databaseName, heroID, newabilityID);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE heroID = '{3}' and abilityID = '{4}'",
                databaseName, Const.SigFieldName, sig, heroID, newabilityID);
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Returns equipped ability IDs grouped by hero, and a heroID of -1 reads every hero. Example:
    /// rows (1, 2101), (1, 2106) and (2, 2201) give {1: [2101, 2106], 2: [2201]}, each array in
    /// read order.
    /// </summary>
    public Dictionary<int, int[]> ReadHeroHeroEquipStatus(int heroID = -1)
    {
        string databaseName = HeroEquipDataTable;
        Dictionary<int, List<int>> data = new Dictionary<int, List<int>>();
        string sqlQuery;
        if (heroID == -1)
        {
            sqlQuery = string.Format("select * from {0}", databaseName);
        }
        else
        {
            sqlQuery = string.Format("select * from {0} where heroID={1}", databaseName, heroID);
        }
           
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);


        while (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", databaseName));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(databaseName);
            }
            int id = reader.GetInt32(0);
            int abilityid = reader.GetInt32(1);
            if (!data.ContainsKey(id))
            {
                data[id] = new List<int>();
            }
            data[id].Add(abilityid);
        }
        Dictionary<int, int[]> ret = new Dictionary<int, int[]>();
        foreach (var item in data)
        {
            ret[item.Key] = item.Value.ToArray();
        }
        return ret;
    }
    //Add transaction data herey
    public void BuyGems(int num)
    {
        string sqlQuery = string.Format("INSERT INTO {0} (transactionNum) VALUES ('{1}')", TransactionGemsTable, num);
        db.ExecuteQuery(sqlQuery);

        int id = 0;
        sqlQuery = string.Format("SELECT LAST_INSERT_ROWID()");
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        while (reader.Read())
        {
            id = reader.GetInt32(0);
        }
        sqlQuery = string.Format("SELECT * FROM {0} WHERE transactionID = '{1}'", TransactionGemsTable, id);
        reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE transactionID = '{3}'", TransactionGemsTable, Const.SigFieldName, sig, id);
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Adds up column 1 of every purchase row after checking its signature. Example: BuyGems(100)
    /// then BuyGems(50) make this return 150, and an empty table gives 0.
    /// </summary>
    public int GetSumOfTransactionGems()
    {
        string selectSql = "select *  from TransactionGemsTable";
        SqliteDataReader sqlReader = db.ExecuteQuery(selectSql);
        int sum = 0;
        while (sqlReader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", TransactionGemsTable));
            if (!UserDataUpdater.instance.CheckRowSig(sqlReader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(TransactionGemsTable);
            }
            int transactionGem = sqlReader.GetInt32(1);
            sum += transactionGem;
        }

        return sum;
    }

    /// <summary>
    /// Reads the table's stored CREATE statement from sqlite_master and reports whether it contains
    /// the field name in double quotes. A name written without quotes is not matched, and a missing
    /// table gives false.
    /// </summary>
    private bool CheckHasField(string tableName, string filedName)
    {
        OutLog.Instance.Log("CheckHasField" + tableName + " dd = " + filedName);
        string selectSql = string.Format("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = '{0}'" , tableName);
        SqliteDataReader sqReader = db.ExecuteQuery(selectSql);
        bool ret = false;
        while (sqReader.Read())
        {
            string monster_table_create_sql = sqReader.GetString(0);
            OutLog.Instance.Log("ss=" + monster_table_create_sql);
            ret = monster_table_create_sql.Contains(string.Format("\"{0}\"", filedName));
        }
        sqReader.Close();
        return ret;
    }

    /// <summary>
    /// Records a transform by ID, replacing any row with the same transID, and signs it.
    /// </summary>
    public void CompoundTransform(int transID)
    {
        string sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (transID) VALUES ('{1}')",
                                    TransformTable, transID);
        db.ExecuteQuery(sqlQuery);

        sqlQuery = string.Format("SELECT * FROM {0} WHERE transID = '{1}'", TransformTable, transID);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE transID = '{3}'",
                TransformTable, Const.SigFieldName, sig, transID);
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Returns every stored transID in read order, checking each row's signature first.
    /// </summary>
    public List<int> GetAllCompoundTransform()
    {
        List<int> transformCollection = new List<int>();
        string sqlQuery = "select *  from transformTable";
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        while (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", TransformTable));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(TransformTable);
            }
            int transID = reader.GetInt32(0);
            transformCollection.Add(transID);
        }
        return transformCollection;
    }

    /// <summary>
    /// Stores the owned count for one bomb, replacing its previous row, then reads the row back and
    /// signs it.
    /// </summary>
    public void SaveBombData(int bombID, int num)
    {
        Debug.LogWarning("Save bomb - " + bombID.ToString() + " = " + num.ToString());
        string sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (bombID, bombNum) VALUES ('{1}', '{2}')",
                                    playerBombTable, bombID, num);
        db.ExecuteQuery(sqlQuery);
        sqlQuery = string.Format("SELECT * FROM {0} WHERE bombID = '{1}'", playerBombTable, bombID);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE bombID = '{3}'",
                playerBombTable, Const.SigFieldName, sig, bombID);
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Saves each bomb's own field through SaveBombData, one write and one signature per entry.
    /// </summary>
    public void SaveAllBombDatas(Dictionary<int, Bomb> bombs)
    {
        foreach (var item in bombs.Keys)
        {
            SaveBombData(item, bombs[item].own);
        }
    }

    /// <summary>
    /// Copies stored counts into the BombTable config objects; a bomb without a row keeps the own
    /// value its config object already holds.
    /// </summary>
    public void LoadBombOwn()
    {
        BombTable table = Configurations.Instance.GetTabelByTabelType(ConfigType.BombTable) as BombTable;
        string sqlQuery = "select * from playerBombTable";
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        while (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", playerBombTable));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(playerBombTable);
            }
            int bombID = reader.GetInt32(0);
            int num = reader.GetInt32(1);

            table.GetBombByID(bombID).own = num;
        }
    }

    /// <summary>
    /// Writes three of each of two starting potions, with IDs and counts paired by index. INSERT OR
    /// REPLACE overwrites stored counts, so running this on an existing save sets those two potions
    /// back to 3.
    /// </summary>
    public void InitPotionData()
    {
        int[] potionIDs = new int[]{10511, 1001};
        int[] potionNums = new int[]{3, 3};

        for(int i=0; i<potionIDs.Length; i++)
        { 
            string sqlString = string.Format("INSERT OR REPLACE INTO {0} (potionID, potionNum) VALUES ('{1}','{2}')",
                                             playerPotionTable, potionIDs[i], potionNums[i]);
            db.ExecuteQuery(sqlString);

            sqlString = string.Format("SELECT * FROM {0} WHERE potionID = '{1}'", playerPotionTable, potionIDs[i]);
            SqliteDataReader reader = db.ExecuteQuery(sqlString);
            string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
            if (sig != null)
            {
                sqlString = string.Format("UPDATE {0} SET {1} = '{2}' WHERE potionID = '{3}'",
                    playerPotionTable, Const.SigFieldName, sig, potionIDs[i]);
                db.ExecuteQuery(sqlString);
            }
        }
    }

    /// <summary>
    /// Stores one potion count and signs the row. The null check on the reader only logs;
    /// CalcSigString is called in either case.
    /// </summary>
    public void SavePotionData(int potionID, int num)
    {
        Debug.Log("Save potion - " + potionID.ToString() + " = " + num.ToString());
        string sqlString = string.Format("INSERT OR REPLACE INTO {0} (potionID, potionNum) VALUES ('{1}', '{2}')",
                                        playerPotionTable, potionID, num);
        Debug.Log("---------------------sqlInsert is :" + sqlString);
        db.ExecuteQuery(sqlString);
        Debug.Log("---------------------------SavePotionData 1");
        sqlString = string.Format("SELECT * FROM {0} WHERE potionID = '{1}'", playerPotionTable, potionID);
        Debug.Log("---------------------------SavePotionData 2");
        SqliteDataReader reader = db.ExecuteQuery(sqlString);
        if(reader == null) 
        {
            Debug.Log("---------reader is null----------");
        }
        Debug.Log("---------------------------SavePotionData 3");
        Debug.Log("-------reader is :" + reader);
        Debug.Log("--------UUID.getUUID is :" + UUID.getUUID());
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlString = string.Format("UPDATE {0} SET {1} = '{2}' WHERE potionID = '{3}'",
                playerPotionTable, Const.SigFieldName, sig, potionID);
            db.ExecuteQuery(sqlString);
        }
    }

    /// <summary>
    /// Saves each potion's own field through SavePotionData, one write and one signature per entry.
    /// </summary>
    public void SaveAllPotionDatas(Dictionary<int, Potion> potions)
    {
        foreach (var item in potions.Keys)
        {
            SavePotionData(item, potions[item].own);
        }
    }

    /// <summary>
    /// Copies each stored potion count into the PotionTable config entry with the same ID.
    /// </summary>
    public void LoadPotionOwn()
    {
        PotionTable table = Configurations.Instance.GetTabelByTabelType(ConfigType.PotionTable) as PotionTable;
        string sqlQuery = "select * from playerPotionTable";
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        while (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", playerPotionTable));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(playerPotionTable);
            }
            int potionID = reader.GetInt32(0);
            int num = reader.GetInt32(1);

            table.GetPotionByID(potionID).own = num;

        }
    }


    /// <summary>
    /// Writes the energy row for EnergyManager.id with 0 energy and an empty timestamp, replacing
    /// any stored row.
    /// </summary>
    public void InitEnergyData()
    {
        SaveEnergyData(EnergyManager.id, 0, string.Empty);
    }

    /// <summary>
    /// Stores energy count and timestamp under an ID; the timestamp is caller text, so its quotes
    /// are escaped before it goes into the literal.
    /// </summary>
    public void SaveEnergyData(int id, int own, string timestamp)
    {
        Debug.LogWarning("Save energy - " + id.ToString());
        string sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (energyID, energyNum, timestamp) VALUES ('{1}', '{2}', '{3}')",
            energyTable, id, own, EscapeSql(timestamp));
        db.ExecuteQuery(sqlQuery);
        sqlQuery = string.Format("SELECT * FROM {0} WHERE energyID = '{1}'", energyTable, id);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE energyID = '{3}'",
                energyTable, Const.SigFieldName, sig, id);
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Fills own and timestamp from the row for id. When no row exists, both are reset to 0 and an
    /// empty string rather than left as passed in.
    /// </summary>
    public void GetEnergyData(int id, ref int own, ref string timestamp)
    {
        string sqlQuery = string.Format("SELECT * FROM {0} WHERE energyID = '{1}'", energyTable, id);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);

        if (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", energyTable));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(energyTable);
            }
            own = reader.GetInt32(1);
            timestamp = reader.GetString(2);
        }
        else
        {
            own = 0;
            timestamp = string.Empty;
        }
    }

    /// <summary>
    /// Copies count and timestamp from each row into the EnergyTable config entry with the same ID.
    /// </summary>
    public void LoadEnergyData()
    {
        EnergyTable table = Configurations.Instance.GetTabelByTabelType(ConfigType.EnergyTable) as EnergyTable;
        string sqlQuery = "select * from " + energyTable;
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        while (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", energyTable));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(energyTable);
            }
            int energyID = reader.GetInt32(0);
            int num = reader.GetInt32(1);
            string timestamp = reader.GetString(2);
            table.GetEnergyByID(energyID).own = num;
            table.GetEnergyByID(energyID).timestamp = timestamp;
        }
    }

    /// <summary>
    /// Stores one resource value under resourceName and signs it; the name is escaped in every
    /// query because it is caller text.
    /// </summary>
    public void InsertPlayerResource(string resourceType, int value)
    {
        string sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (resourceName, resourceValue) VALUES ('{1}', '{2}')",
                                        playerResourcesTable, EscapeSql(resourceType), value);
        db.ExecuteQuery(sqlQuery);

        sqlQuery = string.Format("SELECT * FROM {0} WHERE resourceName = '{1}'", playerResourcesTable, EscapeSql(resourceType));
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE resourceName = '{3}'",
                playerResourcesTable, Const.SigFieldName, sig, EscapeSql(resourceType));
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Returns the stored value. For a missing resource it creates a signed row holding 0 and
    /// returns 0, so a read can also write.
    /// </summary>
    public int GetPlayerResource(string resourceType)
    {
        string sqlQuery = string.Format("SELECT * FROM {0} WHERE resourceName = '{1}'", playerResourcesTable, EscapeSql(resourceType));
        SqliteDataReader sqlReader = db.ExecuteQuery(sqlQuery);

        if (sqlReader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", playerResourcesTable));
            if (!UserDataUpdater.instance.CheckRowSig(sqlReader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(playerResourcesTable);
            }
            int resourceValue = sqlReader.GetInt32(1);
            return resourceValue;
        }
        else
        {
            InsertPlayerResource(resourceType,0);
            return 0;
        }
    }

    /// <summary>
    /// Returns every resource as a map from name to value. Dictionary.Add throws if one name
    /// appears in two rows.
    /// </summary>
    public Dictionary<string, int> GetAllResource()
    {
        Dictionary<string, int> dataCollection = new Dictionary<string, int>();
        string sqlQuery = "select * from playerResourcesTabel";
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        while (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", playerResourcesTable));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(playerResourcesTable);
            }
            string resourceName = reader.GetString(0);
            int value = reader.GetInt32(1);
            dataCollection.Add(resourceName, value);
        }
        OutLog.Instance.Log("ok too" );
        return dataCollection;
    }

    /// <summary>
    /// Saves each entry through InsertPlayerResource, one write and one signature per resource.
    /// </summary>
    public void SavePlayerResource(Dictionary<string, int> playerResourceDic)
    {
        foreach (string resourceName in playerResourceDic.Keys)
        {
            InsertPlayerResource(resourceName, playerResourceDic[resourceName]);
        }
    }

    /// <summary>
    /// Inserts hero 1 at level 1 with a plain INSERT, then reads the row back and signs it.
    /// </summary>
    public void InsertBaseHeroData(List<int> heroIDList)
    {
         string databaseName = heroTable;
         string sqlQuery = string.Format("INSERT INTO {0} (heroid, level) VALUES ('{1}', '{2}')",
            databaseName, 1, 1);
         db.ExecuteQuery(sqlQuery);

         sqlQuery = string.Format("SELECT * FROM {0} WHERE heroid = '{1}'", databaseName, 1);
         SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
         string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
         Debug.LogWarning("Sig = " + sig);
         if (sig != null)
         {
             sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE heroid = '{3}'",
                 databaseName, Const.SigFieldName, sig, 1);
             db.ExecuteQuery(sqlQuery);
         }
    }

    /// <summary>
    /// Ensures hero 1 exists with a level of at least 1 and keeps a higher stored level. Example:
    /// no row gives level 0, which is raised to 1, while a stored 5 stays 5. The row is rewritten
    /// and signed again either way.
    /// </summary>
    public void InitDefaultHero()
    {
        string databaseName = heroTable;
        string sqlQuery = string.Format("SELECT * FROM {0} WHERE heroid = '{1}'", databaseName, 1);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        int level = 0;
        if (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", databaseName));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(databaseName);
            }
            level = reader.GetInt32(1);
        }

        level = Mathf.Max(level, 1);
        sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (heroid, level) VALUES ('{1}', '{2}')",
        databaseName, 1, level);
        db.ExecuteQuery(sqlQuery);

        sqlQuery = string.Format("SELECT * FROM {0} WHERE heroid = '{1}'", databaseName, 1);
        SqliteDataReader reader2 = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader2, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE heroid = '{3}'",
                databaseName, Const.SigFieldName, sig, 1);
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Raises a hero's stored level to heroLevel but never lowers it. Example: stored 4 with
    /// heroLevel 3 keeps 4, and stored 4 with heroLevel 6 stores 6. A hero without a row starts
    /// from 0.
    /// </summary>
    public void HeroUpgrade(int heroID, int heroLevel)
    {
        string databaseName = heroTable;
        string sqlQuery = string.Format("SELECT * FROM {0} WHERE heroid = '{1}'", databaseName, heroID.ToString());
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        int level = 0;
        if (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", databaseName));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(databaseName);
            }
            level = reader.GetInt32(1);
        }

        level = Mathf.Max(level, heroLevel);
        sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (heroid, level) VALUES ('{1}', '{2}')",
        databaseName, heroID, level);
        db.ExecuteQuery(sqlQuery);

        sqlQuery = string.Format("SELECT * FROM {0} WHERE heroid = '{1}'", databaseName, heroID);
        SqliteDataReader reader2 = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader2, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE heroid = '{3}'",
                databaseName, Const.SigFieldName, sig, heroID);
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// True when heroTable has at least one row; signatures are not checked here.
    /// </summary>
    public bool IsHasBaseHeroData()
    {
        string databaseName = heroTable;
        string sqlQuery = "select Count(*) from " + databaseName;
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        reader.Read();
        return reader.GetInt32(0) > 0;
    }

    /// <summary>
    /// Closes the connection if one was opened and clears IsDBOpened. db keeps its reference, and
    /// OpenDB closes that connection before opening a new one.
    /// </summary>
    public void CloseDB()
    {
        if (db != null)
        {
            db.CloseSqlConnection();
        }

        IsDBOpened = false;
    }

    /// <summary>
    /// Reads every level row: 0 levelID, 1 levelModel cast to LevelModelType, 2 star, 3 score, 4
    /// shareState.
    /// </summary>
    public List<PlayerLevelData> GetPlayerLevelData()
    {
        List<PlayerLevelData> playerLevelDatas = new List<PlayerLevelData>();
        string sqlQuery = "select * from levelInfoTable";
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        while (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", levelInfoTable));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(levelInfoTable);
            }
            PlayerLevelData levelData = new PlayerLevelData();
            levelData.levelID = reader.GetInt32(0);
            levelData.levelModel = (LevelModelType)reader.GetInt32(1);
            levelData.star = reader.GetInt32(2);
            levelData.score = reader.GetInt32(3);
            levelData.shareState = reader.GetInt32(4);
            playerLevelDatas.Add(levelData);
        }
        return playerLevelDatas;
    }

    /// <summary>
    /// Adds up column 3, the score, across all rows, every level and mode together; no rows give 0.
    /// </summary>
    public int GetTotalScore()
    {
        int totalScore = 0;
        string sqlQuery = "select * from levelInfoTable";
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        while (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", levelInfoTable));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(levelInfoTable);
            }
            totalScore += reader.GetInt32(3);
        }

        return totalScore;
    }

    /// <summary>
    /// Returns the highest star count among rows for levelid whose levelModel is 2, or 0 when there
    /// is no such row.
    /// </summary>
    public int GetMaxStarAtLevel(int levelid)
    {
        int maxStar = 0;
        string sqlQuery =
            string.Format("SELECT * FROM {0} WHERE levelID = '{1}' and levelModel = '{2}'", levelInfoTable,
                          levelid.ToString(), 2);
            
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        while (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", levelInfoTable));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(levelInfoTable);
            }
            int star = reader.GetInt32(2);
            maxStar = maxStar <= star ? star : maxStar;
        }

        return maxStar;
    }

    /// <summary>
    /// Copies stored stars and scores into the level config and rebuilds the static unlock list,
    /// which always starts with 0 before any rows are read.
    /// </summary>
    public void InitLevelConfigPlayerData(ref LevelConfigTable levelConfigTable)
    {
        LevelConfigTable.unlockLevelsList.Clear();
        LevelConfigTable.unlockLevelsList.Add(0);
        string sqlQuery = "select * from levelInfoTable";
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        while (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", levelInfoTable));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(levelInfoTable);
            }
            int id = reader.GetInt32(0);
            LevelConfig levelConfig = levelConfigTable.GetLevelConfigByLevelID(id);
            // Rows for levels missing from the config are logged as errors and skipped.
            if (levelConfig == null)
            {
                OutLog.Instance.LogError("levelConfig == null");
                continue;
            }
            Dictionary<LevelModelType, LevelData> levelDataDic = levelConfig.levelDataDic;
            LevelModelType modelType = (LevelModelType) reader.GetInt32(1);
            int star = reader.GetInt32(2);
            int score = reader.GetInt32(3);
            // An existing LevelData for the mode is updated in place; otherwise a new one is added
            // for that mode.
            if (levelDataDic.ContainsKey(modelType))
            {
                levelDataDic[modelType].star = star;
                levelDataDic[modelType].score = score;
            }
            else
            {
                LevelData ldata = new LevelData(star, score);
                levelDataDic.Add(modelType, ldata);
            }
            // Clearing NormalMode0 with at least one star unlocks the next level. Example: level 3
            // with nextLevelID 4 and 2 stars adds 4 to the list. Repeated IDs are not filtered.
            if (modelType == LevelModelType.NormalMode0 && star > 0)
            {
                LevelConfigTable.unlockLevelsList.Add(levelConfig.nextLevelID);
            }
        }
    }

    /// <summary>
    /// Stores stars, score and share state for one level and mode; the pair levelID and levelModel
    /// picks out the row for read-back and signing.
    /// </summary>
    public void SetPlayerLevelData(PlayerLevelData data)
    {
        string sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (levelID, levelModel, starNum, score, shareState) VALUES ('{1}', '{2}', '{3}', '{4}', '{5}')",
                                        levelInfoTable, data.levelID, (int)data.levelModel, data.star, data.score, data.shareState);
        db.ExecuteQuery(sqlQuery);
        sqlQuery = string.Format("SELECT * FROM {0} WHERE levelID = '{1}' and levelModel = '{2}'", levelInfoTable, data.levelID, ((int)data.levelModel));
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE levelID = '{3}' and levelModel = '{4}'",
                levelInfoTable, Const.SigFieldName, sig, data.levelID, (int)data.levelModel);
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Returns column 1 of the first row with this ID after its signature check, or null when there
    /// is no row.
    /// </summary>
    public string GetExtraData(int id)
    {
        string sqlQuery = string.Format("SELECT * FROM {0} WHERE ID = '{1}'", extraTable, id);
            
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        while (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", levelInfoTable));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(levelInfoTable);
            }
            return reader.GetString(1);
        }
        return null;
    }

    /// <summary>
    /// Stores caller text under an ID with its quotes escaped, then reads the row back and signs
    /// it.
    /// </summary>
    public void SaveExtraData(int id, string data)
    {
        string sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (ID, Value) VALUES ('{1}', '{2}')",
                                        extraTable, id, EscapeSql(data));
        db.ExecuteQuery(sqlQuery);
        sqlQuery = string.Format("SELECT * FROM {0} WHERE ID = '{1}'", extraTable, id);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE ID = '{3}'",
                extraTable, Const.SigFieldName, sig, id);
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Deletes the database file at appDBPath; the connection is not closed here.
    /// </summary>
    public void DeleteDB()
    {
        OutLog.Instance.Log("appDBFullPath" + appDBPath);
        File.Delete(appDBPath);
    }

    /// <summary>
    /// Deletes the rows of every table named in the config and leaves the tables and
    /// TableFieldMaster in place. tableConfigDict is set only by InitTable2, which must have run
    /// first.
    /// </summary>
    public void ClearDB()
    {
        foreach (var table in tableConfigDict.Keys)
        {
            string sqlString = "DELETE  from " + table;
            db.ExecuteQuery(sqlString);
        }
    }

    /// <summary>
    /// Plain pair of hero ID and level, returned by SelectHeros.
    /// </summary>
    public class HeroIDAndLevel
    {
        public int heroID;
        public int level;
    }

    /// <summary>
    /// Lists every hero row as ID and level, from columns 0 and 1, after the signature checks.
    /// </summary>
    public List<HeroIDAndLevel> SelectHeros()
    {
        string databaseName = heroTable;
        string sqlQuery = "select * from " + databaseName;
        SqliteDataReader sqlReader = db.ExecuteQuery(sqlQuery);
        List<HeroIDAndLevel> heroInfo = new List<HeroIDAndLevel>();
        while (sqlReader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", databaseName));
            if (!UserDataUpdater.instance.CheckRowSig(sqlReader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(databaseName);
            }
            HeroIDAndLevel hl = new HeroIDAndLevel();
            hl.heroID = sqlReader.GetInt32(0);
            hl.level = sqlReader.GetInt32(1);
            heroInfo.Add(hl);
        }

        return heroInfo;
    }

    /// <summary>
    /// One hero ability row, as read by SelectAbilityLevel and written by UpgradeHeroAbility.
    /// </summary>
    public class HeroAbilityLevel
    {
        public int heroID;
        public int AbilityID;
        public int learnedLevel;

        public bool isUnlock;
        public bool isFTUE;
    }

    /// <summary>
    /// Writes a hero ability keyed by heroid and abilityid, with flags stored as 1 or 0 and
    /// unlocklevel always written as 10. The row is read back and signed after the write.
    /// </summary>
    public void UpgradeHeroAbility(HeroAbilityLevel heroAbilityLevel)
    {
        string databaseName = heroAbilityTable;

        if (heroAbilityLevel.heroID == 11)
        {
            Debug.LogWarning(" Upgrade Hero Ability ");
        }

        string sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (heroid, abilityid, learnedlevel, unlocklevel, isUnlock, isFute) VALUES ('{1}', '{2}', '{3}', '{4}', '{5}', '{6}')",
                                     databaseName, 
                                     heroAbilityLevel.heroID, 
                                     heroAbilityLevel.AbilityID,
                                     heroAbilityLevel.learnedLevel,
                                     10,
                                     heroAbilityLevel.isUnlock ? 1 : 0,
                                     heroAbilityLevel.isFTUE ? 1 : 0);
        db.ExecuteQuery(sqlQuery);

        sqlQuery = string.Format("SELECT * FROM {0} WHERE heroid = '{1}' and abilityid = '{2}'", databaseName, heroAbilityLevel.heroID, heroAbilityLevel.AbilityID);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE heroid = '{3}' and abilityid = '{4}'",
                databaseName, Const.SigFieldName, sig, heroAbilityLevel.heroID, heroAbilityLevel.AbilityID);
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Returns ability rows keyed by AbilityID alone, so when two heroes hold the same ability ID,
    /// the row read later replaces the earlier one. Column 3, unlocklevel, is not read.
    /// </summary>
    public Dictionary<int, HeroAbilityLevel> SelectAbilityLevel()
    {
        string databaseName = heroAbilityTable;
        Dictionary<int, HeroAbilityLevel> heroLevels = new Dictionary<int, HeroAbilityLevel>();
        string sqlQuery = "select * from " + databaseName; 
        SqliteDataReader sqlReader = db.ExecuteQuery(sqlQuery);

        while (sqlReader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", databaseName));
            if (!UserDataUpdater.instance.CheckRowSig(sqlReader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(heroAbilityTable);
            }
            HeroAbilityLevel hl = new HeroAbilityLevel();
            hl.heroID = sqlReader.GetInt32(0);
            hl.AbilityID = sqlReader.GetInt32(1);
            hl.learnedLevel = sqlReader.GetInt32(2);
            hl.isUnlock = sqlReader.GetInt32(4) != 0;
            hl.isFTUE = sqlReader.GetInt32(5) != 0;
            try
            {
                // The Delegate constructor calls the lambda at once, which stores the row in
                // heroLevels. A DBErrorDataRWDRutineArgumentException from that call is swallowed
                // and the loop goes on.
                Delegate.T dgT=(hll) => {heroLevels[hll.AbilityID] = hll; };
                new Delegate(dgT, hl);
            }
            catch (DBErrorDataRWDRutineArgumentException)
            {
            }
        }
        return heroLevels;
    }

    /// <summary>
    /// Returns the IDs of seen monsters, leaving out those of type CannotBeSeen. Through
    /// hasSeenAlly it also returns the seen IDs of type TowerMonster, so such a monster appears in
    /// both sets.
    /// </summary>
    public HashSet<int> GetAllMonsterHadSeen(out HashSet<int> hasSeenAlly)
    {
        MonsterTable table = Configurations.Instance.GetTabelByTabelType(ConfigType.MonsterTable) as MonsterTable;
        HashSet<int> monsterHadSeen = new HashSet<int>();
        HashSet<int> allyHadSeen = new HashSet<int>();
        string sqlQuery = "select * from monsterSeen";
        SqliteDataReader sqlReader = db.ExecuteQuery(sqlQuery);
        Dictionary<int, int> data = new Dictionary<int, int>();
        data.Clear();
        while (sqlReader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", monsterHadSeenTabel));
            if (!UserDataUpdater.instance.CheckRowSig(sqlReader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(monsterHadSeenTabel);
            }
            int monsterID = sqlReader.GetInt32(0);
            Monster monster = table.GetMonsterByid(monsterID);
            if(monster.monsterType != MonsterType.CannotBeSeen)
            {
                monsterHadSeen.Add(monsterID);
            }
            if (monster.monsterType == MonsterType.TowerMonster)
            {
                allyHadSeen.Add(monsterID);
            }

        }
        hasSeenAlly = allyHadSeen;
        return monsterHadSeen;
    }

    public void InsertNewIdentifyMonster(int monsterID)
    {
        Debug.Log("----------InsertNewIdentifyMonster info------------------monsterID is :" + monsterID);
        Debug.Log("----------InsertNewIdentifyMonster info------------------monsterHadSeenTabel is :" + monsterHadSeenTabel.ToString());
        // INSERT OR REPLACE with only monsterID replaces any existing row, so the row's other
        // columns, such as viewState, take their default values again.
        string sqlToSave = string.Format("INSERT OR REPLACE INTO {0} (monsterID) VALUES ('{1}')", monsterHadSeenTabel, monsterID);
        Debug.Log("--------------------sqlQuery is :" + sqlToSave);
        db.ExecuteQuery(sqlToSave);
        Debug.Log("--------------------------------------1");
        string sqlQuery = string.Format("SELECT * FROM {0} WHERE monsterID = '{1}'", monsterHadSeenTabel, monsterID);
        Debug.Log("--------------------------------------2");
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        Debug.Log("--------------------------------------3");
        if(reader == null) 
        {
            Debug.Log("---------reader is null----------");
        }
        Debug.Log("-------------reader is :" + reader);
        Debug.Log("------------UUID.getUUID is :" + UUID.getUUID());
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE monsterID = '{3}'",
                monsterHadSeenTabel, Const.SigFieldName, sig, monsterID);
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Stores a monster's viewState under its monsterID, then reads the row back and signs it.
    /// </summary>
    public void SetMonsterSeenData(MonsterSeenInfo info)
    {
        string sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (monsterID, viewState) VALUES ('{1}', '{2}')",
            monsterHadSeenTabel, info.monsterID, info.viewState);
        db.ExecuteQuery(sqlQuery);
        sqlQuery = string.Format("SELECT * FROM {0} WHERE monsterID = '{1}'",
                                        monsterHadSeenTabel, info.monsterID);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE monsterID = '{3}'",
                monsterHadSeenTabel, Const.SigFieldName, sig, info.monsterID);
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Returns seen-monster rows with their viewState, skipping monsters whose config type is
    /// CannotBeSeen.
    /// </summary>
    public List<MonsterSeenInfo> GetMonsterSeenDataCollection()
    {
        MonsterTable table = Configurations.Instance.GetTabelByTabelType(ConfigType.MonsterTable) as MonsterTable;

        List<MonsterSeenInfo> mHadSeenList = new List<MonsterSeenInfo>();
        string sqlQuery = "select * from monsterSeen";
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        MonsterSeenInfo info;
        while (reader.Read())
        {
            info = new MonsterSeenInfo();
            Debug.Log(string.Format("Check sig from table - {0}", monsterHadSeenTabel));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(monsterHadSeenTabel);
            }
            info.monsterID = reader.GetInt32(0);
            info.viewState = reader.GetInt32(1);
            Monster monster = table.GetMonsterByid(info.monsterID); 
            if(monster.monsterType != MonsterType.CannotBeSeen)
            {
                mHadSeenList.Add(info);
            }
        }
        return mHadSeenList;
    }

    /// <summary>
    /// Returns the row for monsterID, or null when there is none; the break stops after the first
    /// row.
    /// </summary>
    public MonsterSeenInfo GetMonsterSeenData(int monsterID)
    {
        MonsterSeenInfo info = null;
        string sqlQuery = string.Format("SELECT * FROM {0} WHERE monsterID = '{1}'", monsterHadSeenTabel , monsterID);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        while (reader.Read())
        {
            info = new MonsterSeenInfo();
            Debug.Log(string.Format("Check sig from table - {0}", monsterHadSeenTabel));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(monsterHadSeenTabel);
            }
            info.monsterID = reader.GetInt32(0);
            info.viewState = reader.GetInt32(1);
            break;
        }
        return info;
    }

    public void CollectedMonster(Dictionary<int, int> dataList)
    {
    }

    /// <summary>
    /// Stores count, level and star for one ally under allyID, then reads the row back and signs
    /// it.
    /// </summary>
    public void SaveCollectedAlly(DBCollectedAllyData data)
    {
        string databaseName = collectedAllyTable;
        string sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (allyID, num, level, star) VALUES ('{1}', '{2}', '{3}', '{4}')",
                                      databaseName, data.allyID, data.collectedNum, data.level, data.star);
        db.ExecuteQuery(sqlQuery);
        sqlQuery = string.Format("SELECT * FROM {0} WHERE allyID = '{1}'", databaseName, data.allyID);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE allyID = '{3}'",
                databaseName, Const.SigFieldName, sig, data.allyID);
            db.ExecuteQuery(sqlQuery);
        }
    }

    public Dictionary<int, int> GetLevel0Monsters()
    {
        return new Dictionary<int, int>();
    }

    /// <summary>
    /// Builds ally data by ID. monsterID is not stored in the table but looked up from
    /// AllyTowerTable by allyID. Dictionary.Add throws if an allyID occurs twice.
    /// </summary>
    public Dictionary<int, DBCollectedAllyData> GetCollectedAllyDic()
    {
        string dataBaseName = collectedAllyTable;
        AllyTowerTable allyTable = Configurations.Instance.GetTabelByTabelType(ConfigType.AllyTowerTable) as AllyTowerTable;
        Dictionary<int, DBCollectedAllyData> dataDic = new Dictionary<int, DBCollectedAllyData>();
        string sqlQuery = "SELECT * FROM  " + dataBaseName;
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        while (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", dataBaseName));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(dataBaseName);
            }
            DBCollectedAllyData newData = new DBCollectedAllyData();
            newData.allyID = reader.GetInt32(0);
            newData.collectedNum = reader.GetInt32(1);
            newData.level = reader.GetInt32(2);
            newData.star = reader.GetInt32(3);
            newData.monsterID = allyTable.GetAllyTowerByID(newData.allyID).monsterID;
            dataDic.Add(newData.allyID, newData);
        }
        return dataDic;
    }

    /// <summary>
    /// Row count of the receipts table, used to size the array in SelectAllOrders.
    /// </summary>
    private int SelectSumOrdersCount()
    { 
        int count = 0;
        string sqlQuery = "select count(*) from ValidatingReceiptsTable"; 
        SqliteDataReader sqlReader = db.ExecuteQuery(sqlQuery); 
        while (sqlReader.Read())
        {
            count = sqlReader.GetInt32(0);
        }
        return count;
    }

    /// <summary>
    /// Returns each receipt row as text in the order idx, receipt_data, order_id, product_id and
    /// createdTime, and an empty table gives an empty array. Errors while sizing or filling the
    /// array are swallowed. If sizing fails, ret stays null and null is returned.
    /// </summary>
    public string[][] SelectAllOrders()
    {
        string[][] ret = null;
        try
        {
            ret = new string[SelectSumOrdersCount()][];
        }
        catch (Exception) {
        }

        string sqlQuery = "select * from ValidatingReceiptsTable";
        SqliteDataReader sqlReader = db.ExecuteQuery(sqlQuery);
        int i = 0;
        while (sqlReader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", ValidatingReceiptsTable));
            if (!UserDataUpdater.instance.CheckRowSig(sqlReader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(ValidatingReceiptsTable);
            }
            string idx = sqlReader.GetValue(0).ToString();
            string receipt_data = sqlReader.GetValue(1).ToString();
            string order_id = sqlReader.GetValue(2).ToString();
            string product_id = sqlReader.GetValue(3).ToString();
            string createdTime = sqlReader.GetValue(4).ToString();
            try
            {
                ret[i] = new string[] { idx, receipt_data, order_id, product_id, createdTime };
            }
            catch (Exception)
            {
            }
            i++;
        }
        return ret;
    }

    /// <summary>
    /// Adds a receipt stamped with the current time in yyyy-MM-dd HH:mm:ss form, then signs the row
    /// found by idx.
    /// </summary>
    public void InsertOrder(string idx, string receipt_data, string order_id, string product_id)
    {
        string createdTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        string sqlQuery = "INSERT INTO ValidatingReceiptsTable (idx, receipt_data, order_id, product_id, createdTime) VALUES ('" + EscapeSql(idx) + "', '" + EscapeSql(receipt_data) + "', '" + EscapeSql(order_id) + "', '" + EscapeSql(product_id) + "', '" + createdTime + "')"; 
        db.ExecuteQuery(sqlQuery);
        sqlQuery = string.Format("SELECT * FROM {0} WHERE idx = '{1}'", ValidatingReceiptsTable, EscapeSql(idx));
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE idx = '{3}'",
                ValidatingReceiptsTable, Const.SigFieldName, sig, EscapeSql(idx));
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Writes a receipt with INSERT OR REPLACE, keeping the given createdTime or using the current
    /// time when none is passed, then signs the row found by idx.
    /// </summary>
    public void UpdateOrder(string idx, string receipt_data, string order_id, string product_id, string createdTime = null)
    {
        if (createdTime == null)
        {
            createdTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
        string sqlQuery = "INSERT OR REPLACE INTO ValidatingReceiptsTable (idx, receipt_data, order_id, product_id, createdTime) VALUES ('" + EscapeSql(idx) + "', '" + EscapeSql(receipt_data) + "', '" + EscapeSql(order_id) + "', '" + EscapeSql(product_id) + "', '" + EscapeSql(createdTime) + "')";
        db.ExecuteQuery(sqlQuery);
        sqlQuery = string.Format("SELECT * FROM {0} WHERE idx = '{1}'", ValidatingReceiptsTable, EscapeSql(idx));
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE idx = '{3}'",
                ValidatingReceiptsTable, Const.SigFieldName, sig, EscapeSql(idx));
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Deletes every receipt whose createdTime text matches exactly. The stamps have one-second
    /// resolution, so receipts saved in the same second are removed together.
    /// </summary>
    public void DeleleOrderByCreatedTime(string createdTime)
    {
        string sqlQuery = "DELETE FROM ValidatingReceiptsTable WHERE createdTime='" + EscapeSql(createdTime) + "'";
        db.ExecuteQuery(sqlQuery);
    }
    public void DeleleOrder(string idx)
    {
        string sqlQuery = "DELETE FROM ValidatingReceiptsTable WHERE idx='" + EscapeSql(idx) + "'";
        db.ExecuteQuery(sqlQuery);
    }

    /// <summary>
    /// Stores text for a task ID in the TaskList table with its quotes escaped, then reads the row
    /// back and signs it.
    /// </summary>
    internal void UpdateTaskTable(int id , string data)
    {

        string sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (taskID, date) VALUES ('{1}', '{2}')",
            "TaskList", id, EscapeSql(data));
        db.ExecuteQuery(sqlQuery);

        sqlQuery = string.Format("SELECT * FROM {0} WHERE taskID = '{1}'", "TaskList", id);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE taskID = '{3}'",
                "TaskList", Const.SigFieldName, sig, id);
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Returns column 1 of the task row, the stored text, held in a local named sig; the result is
    /// null when the task has no row.
    /// </summary>
    internal string SelectTaskTable(int id)
    {
        string sqlQuery = string.Format("SELECT * FROM {0} WHERE taskID = '{1}'", "TaskList", id);
        string sig = null;
        SqliteDataReader sqlReader = db.ExecuteQuery(sqlQuery);
        if (sqlReader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", "TaskList"));
            if (!UserDataUpdater.instance.CheckRowSig(sqlReader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene("TaskList");
            }
            sig = sqlReader.GetValue(1).ToString();
        }
        return sig;
    }

    /// <summary>
    /// Reads every equipment row as id, level and star from columns 0 to 2, checking each
    /// signature.
    /// </summary>
    public List<DBHeroEquipmentData> LoadHeroEquipmentTableData()
    {
        string databaseName = heroEquipmentTable;
        string sqlQuery = string.Format("SELECT * FROM {0}", databaseName);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        List<DBHeroEquipmentData> heroEquipDatas = new List<DBHeroEquipmentData>();
        while (reader.Read())
        {
            DBHeroEquipmentData heData = new DBHeroEquipmentData();
            Debug.Log(string.Format("Check sig from table - {0}", databaseName));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene(databaseName);
            }
            heData.id = reader.GetInt32(0);
            heData.level = reader.GetInt32(1);
            heData.star = reader.GetInt32(2);

            heroEquipDatas.Add(heData);
        }
        return heroEquipDatas;
    }
    /// <summary>
    /// Stores level and star for one equipment ID, then reads the row back and signs it.
    /// </summary>
    public void SaveHeroEquipmentData(DBHeroEquipmentData data)
    {
        string databaseName = heroEquipmentTable;
        string sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (id, level, star) VALUES ('{1}', '{2}', '{3}')",
                                        databaseName, data.id, data.level, data.star);
        db.ExecuteQuery(sqlQuery);
        sqlQuery = string.Format("SELECT * FROM {0} WHERE id = '{1}'", databaseName, data.id);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE id = '{3}'",
                databaseName, Const.SigFieldName, sig, data.id);
            db.ExecuteQuery(sqlQuery);
        }
    }

    /// <summary>
    /// Helper whose constructor only calls the given delegate with the given row;
    /// SelectAbilityLevel uses it to store each ability.
    /// </summary>
    internal class Delegate
    {
        public delegate void T(HeroAbilityLevel hll);
        //委托类 
        public Delegate(T t, HeroAbilityLevel hl)
        {
            t(hl);
        }

    }

    /// <summary>
    /// Reads every IAP row as an ID from column 0 and a count from column 1.
    /// </summary>
    public List<IAPData> GetIAPDataList()
    {
        string sqlQuery = string.Format("SELECT * FROM {0}", IAPTable);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        List<IAPData> dataList = new List<IAPData>();
        while (reader.Read())
        {
            Debug.Log(string.Format("Check sig from table - {0}", "TaskList"));
            if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
            {
                UserDataUpdater.instance.JumpToSigErrorScene("TaskList");
            }
            IAPData data = new IAPData();
            data.id = reader.GetInt32(0);
            data.count = reader.GetInt32(1);
            dataList.Add(data);
        }
        return dataList;
    }

    /// <summary>
    /// Returns the first row for the IAP ID; a missing row or an exception while reading gives a
    /// new IAPData with default values.
    /// </summary>
    public IAPData GetIAPData(int id)
    {
        string sqlQuery = string.Format("SELECT * FROM {0} WHERE IAPID = '{1}'", IAPTable, id);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        try
        {
            while (reader.Read())
            {
                Debug.Log(string.Format("Check sig from table - {0}", "TaskList"));
                if (!UserDataUpdater.instance.CheckRowSig(reader, UUID.getUUID()))
                {
                    UserDataUpdater.instance.JumpToSigErrorScene("TaskList");
                }
                IAPData data = new IAPData();
                data.id = reader.GetInt32(0);
                data.count = reader.GetInt32(1);
                return data;
            }
        }
        catch
        {
            Debug.LogError("----------GetIAPData don't hava key--------");
        }
        return new IAPData();
    }

    /// <summary>
    /// Stores the purchase count for an IAP ID, then reads the row back and signs it.
    /// </summary>
    public void SetIAPData(int id, int count)
    {
        string sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (IAPID, IAPCount) VALUES ('{1}', '{2}')",
                                        IAPTable, id, count);
        db.ExecuteQuery(sqlQuery);
        sqlQuery = string.Format("SELECT * FROM {0} WHERE IAPID = '{1}'", IAPTable, id);
        SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
        string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
        Debug.LogWarning("Sig = " + sig);
        if (sig != null)
        {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE IAPID = '{3}'",
                IAPTable, Const.SigFieldName, sig, id);
            db.ExecuteQuery(sqlQuery);
        }
    }

    public void InsertAfriend(FacebookPlayer player)
    {
        player = new FacebookPlayer();
        player.id = string.Empty;
        player.name = "test";
    }

    /// <summary>
    /// Coroutine, so a MonoBehaviour must start it. After the download finishes, the bytes are
    /// turned into text with Encoding.Default, escaped and stored as the FBUrl of friend row 1
    /// named mk. The row is then signed.
    /// </summary>
    public IEnumerator LoadImage()
    {
		WWW www = new WWW ("http://www.thetorquereport.com/2012_ferrari_ff_3.jpg");
		yield return www;
        OutLog.Instance.Log("www.bytes:" + www.bytes);
            string sqlQuery = string.Format("INSERT OR REPLACE INTO {0} (FBID, FBName, FBUrl) VALUES ('{1}', '{2}', '{3}')",
                                       FacebookFriendTable, "1",  "mk", EscapeSql(System.Text.Encoding.Default.GetString(www.bytes)));
            db.ExecuteQuery(sqlQuery);
            sqlQuery = string.Format("SELECT * FROM {0} WHERE FBID = '{1}'", FacebookFriendTable ,"1");
            SqliteDataReader reader = db.ExecuteQuery(sqlQuery);
            string sig = UserDataUpdater.instance.CalcSigString(reader, UUID.getUUID());
            Debug.LogWarning("Sig = " + sig);
            if (sig != null)
            {
            sqlQuery = string.Format("UPDATE {0} SET {1} = '{2}' WHERE FBID = '{3}'",
            FacebookFriendTable, Const.SigFieldName, sig, "1");
                db.ExecuteQuery(sqlQuery);
            }
    }
}
