/*
 * Checks the game's SQLite save: it is created with its tables and a new game on first use, values
 * stored through TempleData and DataBaseManager come back after Restart, rows changed from outside
 * lead to the SigErrorSceneName scene on load, and a changed table layout is read from a copied
 * dataTableconfig.json. Outside opens a separate connection to the same file to read or change
 * rows behind the game, and SigError runs a frame and then reports whether that scene has loaded.
 * Direct DataBaseManager use always follows the same order: OpenDB, then the calls, then CloseDB
 * before Restart or SigError.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

/// <summary>The saved game: the database made at start-up, save then load after a restart, tampering, layout changes.</summary>
public class SaveDataTests : Scene
{
    string DbFile { get { return Path.Combine(dataDir, DataBaseManager.dbName); } }

    /// <summary>Runs SQL on the file as another program would; the values are its parameters @0, @1, ...</summary>
    object Outside(string sql, params object[] values)
    {
        // A new connection for each call, closed when it returns; values bind to @0, @1 and so on
        // by position, and the result is the first column of the first row.
        using (var c = new SqliteConnection("URI=file:" + DbFile))
        {
            c.Open();
            using (var cmd = c.CreateCommand())
            {
                cmd.CommandText = sql;
                for (int i = 0; i < values.Length; i++) cmd.Parameters.Add(new SqliteParameter("@" + i, values[i]));
                return cmd.ExecuteScalar();
            }
        }
    }

    bool SigError()
    {
        Engine.Frame();
        // The scene check comes after one frame has run.
        return Application.loadedLevelName == UserDataUpdater.SigErrorSceneName;
    }

    [Fact]
    public void FirstTouchCreatesTheDatabaseWithEveryTableAndANewGame()
    {
        // No file exists before the first call; reading gems through TempleData creates the
        // database.
        Assert.False(File.Exists(DbFile));
        Assert.Equal(0, TempleData.Instance.GetGems());
        Assert.True(File.Exists(DbFile));
        // SQLite adds sqlite_sequence on its own for AUTOINCREMENT tables, so it is left out of
        // the count of the game's 22 tables.
        Assert.Equal(22L, Outside("select count(*) from sqlite_master where type = @0 and name <> @1", "table", "sqlite_sequence"));
        // A new game starts with 3 of potion 10511 and with base hero data in place.
        Assert.Equal(3, Table<PotionTable>(ConfigType.PotionTable).GetPotionOwn(10511));
        DataBaseManager.instance.OpenDB();
        Assert.True(DataBaseManager.instance.IsHasBaseHeroData());
        // In the new game, hero 2 has 2201 and 2206 listed under key 2.
        Assert.Equal(new[] { 2201, 2206 }, DataBaseManager.instance.ReadHeroHeroEquipStatus(2)[2]);
        DataBaseManager.instance.CloseDB();
        Assert.True(TempleData.Instance.IsFTUE);
        // Set to false here, the flag must stay false after the restart.
        TempleData.Instance.IsFTUE = false;
        // At the start, only level 0 is unlocked.
        Assert.Equal(new List<int> { 0 }, LevelConfigTable.unlockLevelsList);
        Restart();
        Assert.False(TempleData.Instance.IsFTUE);
        Assert.False(SigError());
    }

    [Fact]
    public void ResourcesAreAddedAndCostAndRefusedWhenShort()
    {
        TempleData data = TempleData.Instance;
        data.AddResource(StoreType.Gem, 50, true);
        data.AddResource(StoreType.Coin, 7, false);
        // Adding resources leaves the database closed.
        Assert.False(DataBaseManager.IsDBOpened);
        Assert.True(data.CostResource(StoreType.Gem, 20));
        // 50 − 20 leaves 30, so a cost of 31 is refused and the balance stays 30; RewardGem then
        // adds 3, giving the 33 checked after the restart.
        Assert.False(data.CostResource(StoreType.Gem, 31));
        Assert.False(data.IsEnoughResource(StoreType.Gold, 1));
        // Only BuyGemsLog counts toward the gems bought: 10 + 5 = 15, while the RewardGem gems do
        // not count.
        Assert.Equal(0, data.GetCostGems());
        data.BuyGemsLog(10);
        data.BuyGemsLog(5);
        data.RewardGem(3, "LuckyDraw");
        Restart();
        Assert.Equal(33, TempleData.Instance.GetGems());
        Assert.Equal(7, TempleData.Instance.GetCoins());
        Assert.Equal(15, TempleData.Instance.GetCostGems());
        Assert.False(SigError());
    }

    [Fact]
    public void PotionsBombsAndEnergyComeBackAfterARestart()
    {
        // The first read creates the database before any table is written.
        TempleData.Instance.GetGems();
        Table<PotionTable>(ConfigType.PotionTable).AddPotion(2001, 2, true);
        // 2 + 1 gives 3 of key 2001, and potion 1001 keeps the 3 it starts with.
        Table<PotionTable>(ConfigType.PotionTable).AddPotion(2001, 1);
        Table<BombTable>(ConfigType.BombTable).AddBomb(2, 4, true);
        EnergyManager.Instance.SetEnergy(1);
        Restart();
        TempleData.Instance.GetGems();
        Assert.Equal(3, Table<PotionTable>(ConfigType.PotionTable).GetPotionOwn(2001));
        Assert.Equal(3, Table<PotionTable>(ConfigType.PotionTable).GetPotionOwn(1001));
        Assert.Equal(4, Table<BombTable>(ConfigType.BombTable).GetBombByID(2).own);
        Assert.Equal(1, EnergyManager.Instance.GetEnergyOwn());
        // SetEnergy also stores a timestamp for the energy row, and it must not be empty after the
        // restart.
        Assert.NotEqual("", Table<EnergyTable>(ConfigType.EnergyTable).GetEnergyByID(EnergyManager.id).timestamp);
        Assert.False(SigError());
    }

    [Fact]
    public void LevelsHeroesAbilitiesAndTrainingComeBack()
    {
        TempleData.Instance.GetGems();
        DataBaseManager db = DataBaseManager.instance;
        db.OpenDB();
        // Three rows: level 0 Normal with 3 stars and 120 points, level 0 Hero with 1 star and 40,
        // and level 1 Hero with 2 stars and 60.
        db.SetPlayerLevelData(new PlayerLevelData { levelID = 0, levelModel = LevelModelType.NormalMode0, star = 3, score = 120 });
        db.SetPlayerLevelData(new PlayerLevelData { levelID = 0, levelModel = LevelModelType.HeroMode, star = 1, score = 40 });
        db.SetPlayerLevelData(new PlayerLevelData { levelID = 1, levelModel = LevelModelType.HeroMode, star = 2, score = 60 });
        db.HeroUpgrade(2, 5);
        // After HeroUpgrade(2, 5) and then HeroUpgrade(2, 3), the stored level is 5.
        db.HeroUpgrade(2, 3);
        db.UpgradeHeroAbility(new DataBaseManager.HeroAbilityLevel { heroID = 2, AbilityID = 2201, learnedLevel = 4, isUnlock = true });
        db.TrainNewAbility(new TrainingAbility { AbilityID = 2206, heroID = 2, level = 2, StartTime = "2026-01-02T03:04:05", isUnlock = true, isFUTE = true });
        db.SaveTrainAbility(new TrainingAbility { AbilityID = 2101, heroID = 1, level = 1, StartTime = "x", isComplated = true });
        db.CloseDB();
        Restart();

        TempleData.Instance.GetGems();
        LevelConfig level0 = Table<LevelConfigTable>(ConfigType.LevelConfig).GetLevelConfigByLevelID(0);
        Assert.Equal(3, level0.levelDataDic[LevelModelType.NormalMode0].star);
        Assert.Equal(40, level0.levelDataDic[LevelModelType.HeroMode].score);
        // The hero row on level 1 makes 1 the highest unlocked map level.
        Assert.Equal(1, Table<LevelConfigTable>(ConfigType.LevelConfig).maxUnlockMapLevel);
        Assert.True(TrainingManager.Instance.hasTraining);
        db = DataBaseManager.instance;
        db.OpenDB();
        List<PlayerLevelData> levels = db.GetPlayerLevelData();
        Assert.Contains(levels, l => l.levelID == 1 && l.levelModel == LevelModelType.HeroMode && l.star == 2);
        Assert.Equal(3, db.GetMaxStarAtLevel(0));
        // 120 + 40 + 60 = 220, and the highest star count on level 0 is 3, from the Normal row.
        Assert.Equal(220, db.GetTotalScore());
        Assert.Contains(db.SelectHeros(), h => h.heroID == 2 && h.level == 5);
        DataBaseManager.HeroAbilityLevel ability = db.SelectAbilityLevel()[2201];
        Assert.True(ability.learnedLevel == 4 && ability.isUnlock && !ability.isFTUE);
        // The isFUTE flag comes back as the text "True" when read from outside.
        Assert.Equal("True", Outside("select isFUTE from trainAbilityTable where abilityid = @0", 2206));
        db.CloseDB();
        Assert.False(SigError());
    }

    [Fact]
    public void MonstersSeenAndCollectedAlliesComeBack()
    {
        TempleData.Instance.IdentifyNewMonster(201, true);
        TempleData.Instance.IdentifyNewMonster(101, false);
        TempleData.Instance.IdentifyNewMonster(301, false);
        DataBaseManager.instance.OpenDB();
        DataBaseManager.instance.SetMonsterSeenData(new MonsterSeenInfo { monsterID = 101, viewState = 1 });
        DataBaseManager.instance.CloseDB();
        TempleData.Instance.IdentifyNewMonster(101, true);
        AllyTowerTable towers = Table<AllyTowerTable>(ConfigType.AllyTowerTable);
        AllyTower monkey = towers.GetOldMonkey(23600);
        Assert.False(CollectedAllyManager.IsAllyCollectedByAllyId(monkey.towerID));
        // The ally is stored with level 3 and its own rarity as star; its level comes back through
        // LevelUpAllyTable after the restart.
        CollectedAllyManager.SaveCollectedAlly(new DBCollectedAllyData { allyID = monkey.towerID, collectedNum = 1, level = 3, star = monkey.Rarity });
        // With these arguments, the rarity 2 pick returns the same object as ally 23601.
        Assert.Same(towers.GetAllyTowerByID(23601), towers.GetRandomAllyTower(towers.GetTowersByRarity(2), true));
        Restart();

        Assert.True(CollectedAllyManager.IsAllyCollectedByAllyId(23600));
        Assert.Equal(3, Table<LevelUpAllyTable>(ConfigType.LevelUpAllyTable).GetLevelUpAllyData(23600).level);
        DataBaseManager.instance.OpenDB();
        HashSet<int> allies;
        // After these calls, the seen set holds 101 and 201 but not 301, and only 201 is in the
        // out set.
        Assert.Equal(new HashSet<int> { 101, 201 }, DataBaseManager.instance.GetAllMonsterHadSeen(out allies));
        Assert.Equal(new HashSet<int> { 201 }, allies);
        Assert.Equal(1, DataBaseManager.instance.GetMonsterSeenData(101).viewState);
        Assert.Equal(201, DataBaseManager.instance.GetCollectedAllyDic()[23600].monsterID);
        DataBaseManager.instance.CloseDB();
        Assert.False(SigError());
    }

    [Fact]
    public void OrdersIapTasksTransformsPraysAndLoginDaysComeBack()
    {
        TempleData.Instance.GetGems();
        DataBaseManager db = DataBaseManager.instance;
        db.OpenDB();
        // The apostrophe in the receipt must survive the insert.
        db.InsertOrder("1", "receipt'1", "order1", "gems_100");
        db.InsertOrder("2", "receipt2", "order2", "gems_500");
        db.UpdateOrder("2", "receipt2b", "order2", "gems_500", "2026-01-01 00:00:00");
        // Order 1 is deleted and order 2 rewritten, so exactly one row with the five updated
        // fields remains.
        db.DeleleOrder("1");
        db.SetIAPData(3, 1);
        // UpdateTaskTable is private and is called through reflection; after the restart the
        // unlocked section is 2.
        typeof(DataBaseManager).GetMethod("UpdateTaskTable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(db, new object[] { 1, "2" });
        db.CompoundTransform(5);
        // The transform made last, 7, is the one selected after LoadAllTransforms.
        db.CompoundTransform(7);
        db.SaveLoginData(1, new DateTime(2026, 1, 1, 8, 0, 0));
        db.SaveLoginData(2, new DateTime(2026, 1, 2, 9, 0, 0));
        var prayer = new PrayModel { bombID = 2, startTime = new DateTime(2026, 1, 3), prayDic = new Dictionary<string, FacebookPlayer>() };
        prayer.prayDic["fb7"] = new FacebookPlayer { id = "fb7", name = "Ann", picUrl = "http://127.0.0.1/a.png" };
        db.UpdataPrays(prayer);
        db.UpdataPrays(new PrayModel { bombID = 3, startTime = new DateTime(2026, 1, 4), prayDic = new Dictionary<string, FacebookPlayer>() });
        db.CloseDB();
        Restart();

        TempleData.Instance.GetGems();
        Assert.Equal(2, LevelConfigTable.hasUnlockedSection);
        Assert.Equal(new[] { new DateTime(2026, 1, 1, 8, 0, 0), new DateTime(2026, 1, 2, 9, 0, 0) }, Table<DailyRewardTable>(ConfigType.DailyReward).dataTimeList);
        TempleData.Instance.LoadAllTransforms();
        Assert.Equal(7, TempleData.Instance.selectedTransformID);
        db = DataBaseManager.instance;
        db.OpenDB();
        string[][] orders = db.SelectAllOrders();
        Assert.Single(orders);
        Assert.Equal(new[] { "2", "receipt2b", "order2", "gems_500", "2026-01-01 00:00:00" }, orders[0]);
        Assert.Equal(1, db.GetIAPData(3).count);
        Assert.Equal(0, db.GetIAPData(4).count);
        List<PrayModel> prays = db.LoadPrayDatas();
        PrayModel saved = prays.Find(p => p.bombID == 2);
        Assert.Equal("Ann", saved.prayDic["fb7"].name);
        // The two prays saved here come back with total times of 7200 and 10800 seconds; three
        // rows load in all, one more than this test saves.
        Assert.Equal(7200, saved.costTotalTime);
        Assert.Equal(10800, prays.Find(p => p.bombID == 3).costTotalTime);
        Assert.Equal(3, prays.Count);
        db.CloseDB();
        Assert.False(SigError());
    }

    [Fact]
    public void ARowChangedOutsideTheGameIsCaughtOnLoad()
    {
        TempleData.Instance.AddResource(StoreType.Gem, 10, true);
        Restart();
        // The stored gem value is changed behind the game, so the next load must end in the
        // SigErrorSceneName scene.
        Outside("update playerResourcesTabel set resourceValue = @0 where resourceName = @1", 99999, "Gem");
        TempleData.Instance.GetGems();
        Assert.True(SigError());

        Engine.Reset();
        // After Engine.Reset, adding a row from outside is caught on the next load in the same
        // way.
        Outside("insert into playerPotionTable (potionID, potionNum) values (@0, @1)", 2002, 50);
        Restart();
        TempleData.Instance.GetCoins();
        Assert.True(SigError());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ALayoutChangeKeepsTheOldRowsButNotAChangedOne(bool changed)
    {
        // One coin row and one order with an apostrophe are saved before the layout changes; when
        // changed is true, the coin row is also edited from outside.
        TempleData.Instance.AddResource(StoreType.Coin, 25, true);
        DataBaseManager.instance.OpenDB();
        DataBaseManager.instance.InsertOrder("1", "it's paid", "order1", "gems_100");
        DataBaseManager.instance.CloseDB();
        Restart();
        if (changed) Outside("update playerResourcesTabel set resourceValue = @0 where resourceName = @1", 999, "Coin");
        // Copies the game's Resources under dataDir/app so the config can be edited without
        // touching the originals.
        string resources = Path.Combine(dataDir, "app", "Resources");
        string src = Path.Combine(Application.dataPath, "Resources");
        foreach (string file in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(resources, Path.GetRelativePath(src, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        string config = Path.Combine(resources, "dataTableconfig.json");
        string text = File.ReadAllText(config);
        // Adds an INTEGER bonus column after the resourceValue and createdTime entries of the
        // config.
        foreach (string value in new[] { "{\"key\": \"resourceValue\", \"value\": \"INTEGER\"}, ", "{\"key\": \"createdTime\", \"value\": \"string\"}, " })
            text = text.Replace(value, value + "{\"key\": \"bonus\", \"value\": \"INTEGER\"}, ");
        File.WriteAllText(config, text);
        string dataPath = Application.dataPath;
        // Points the game at the copy; the finally block restores the path even when an assert
        // fails.
        Application.dataPath = Path.Combine(dataDir, "app");
        try
        {
            TempleData.Instance.GetGems();
            Assert.Equal(changed, SigError());
            // The old coin row is kept, with bonus filled as 0, and an edited row still leads to
            // the SigErrorSceneName scene.
            Assert.Equal(0L, Outside("select bonus from playerResourcesTabel where resourceName = @0", "Coin"));
            if (!changed) Assert.Equal(25, TempleData.Instance.GetCoins());
            // The receipt with the apostrophe comes through the layout change intact.
            Assert.Equal("it's paid", Outside("select receipt_data from ValidatingReceiptsTable where idx = @0", "1"));
        }
        finally { Application.dataPath = dataPath; }
    }
}
