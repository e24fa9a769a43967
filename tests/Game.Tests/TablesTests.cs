/*
 * Reads the shipped text tables through Configurations and checks lookups by id, type, level and
 * tab, including what each lookup returns for a key with no row. WithTables loads the tables from
 * an edited copy by pointing Application.dataPath at it for one action, and restores the path in
 * finally even when the action fails. Each test gets a fresh Scene, so no table loaded in one test
 * is cached for the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The text tables as the game reads them through Configurations.</summary>
public class TablesTests : Scene
{
    [Fact]
    public void TipsEntriesPagesSymbolsAndSkillResources()
    {
        // GetRandomTips returns a text key, which TextLocalization turns into one of the three
        // tips in English, the language Restart sets.
        string tip = TextLocalization.GetText(Table<TipsTable>(ConfigType.TipsTable).GetRandomTips());
        Assert.Contains(tip, new[] { "Build allies near the road.", "Bombs hit every foe around them.", "Keys open the lucky draw." });

        Assert.Equal("Allies", Table<TempleEnterTable>(ConfigType.TempleEnterTable).GetEnterByID(2).enterName);
        var pages = Table<TempleItemTable>(ConfigType.TempleItemTable).GetItemsByEnter(1);
        Assert.Equal(new[] { "HeroListPage", "HeroSkillsPage" }, pages.Select(p => p.ProfabName));
        // An entry with no items gives an empty collection rather than null.
        Assert.Empty(Table<TempleItemTable>(ConfigType.TempleItemTable).GetItemsByEnter(9));

        SymbolsTable symbols = Table<SymbolsTable>(ConfigType.Symbols);
        Assert.Equal("Fire", symbols.GetSymbolsBySID(2).Title);
        Assert.True(symbols.GetSymbolsBySID(2).isDisplay);
        Assert.False(symbols.GetSymbolsBySID(5).isDisplay);
        // Symbol id 0 and, below, command type 7 have no row, so both lookups return null.
        Assert.Null(symbols.GetSymbolsBySID(0));

        SkillAndResourceTable skills = Table<SkillAndResourceTable>(ConfigType.SkillAndResourceTable);
        Assert.Equal("skill_build", skills.GetSkillAndResourceByCmdType(3).spriteName);
        Assert.Null(skills.GetSkillAndResourceByCmdType(7));

        // A bad line between two tips takes no id, so every random pick finds a tip.
        WithTables(tables => File.WriteAllText(Path.Combine(tables, "TipsTable.txt"), "id\tcontent\n1\tA\n\n2\tB\n"), () =>
        {
            // Twenty picks from a two-tip table: a null or any other value caused by the gap would
            // fail the check.
            var tips = new TipsTable();
            tips.LoadTable();
            for (int i = 0; i < 20; i++) Assert.Contains(tips.GetRandomTips(), new[] { "A", "B" });
        });
    }

    [Fact]
    public void MonsterLevelUpAndWaveStrength()
    {
        LevelUpMonster demon = Table<LevelUpMonsterTable>(ConfigType.LevelUpMonsterTable).allTableDic[301];
        demon.Upgrade(3, 2);
        // HP grows 40 a level times star^2: 400 + 40*4*2.
        Assert.Equal(720f, demon.GetProperty(LevelUpProperty.PropertyType.HP).value);
        Assert.Equal(37f, demon.GetProperty(LevelUpProperty.PropertyType.Attack).value);
        // Range has no row for this monster, so GetProperty returns null instead of zero.
        Assert.Null(demon.GetProperty(LevelUpProperty.PropertyType.Range));
        Assert.Equal(5, demon.basicCreateOrb);

        LevelStrengthTable waves = Table<LevelStrengthTable>(ConfigType.LevelStrengthTable);
        // Level 1 with 2 holds the values below; level 1 with 3 and level 7 with 0 have no row and
        // return null.
        LevelStrengthData hard = waves.GetMonsterStreng(1, 2);
        Assert.Equal(new[] { 6, 3, 40 }, new[] { hard.monsterLevel, hard.monsterStar, hard.bombStrength });
        Assert.Null(waves.GetMonsterStreng(1, 3));
        Assert.Null(waves.GetMonsterStreng(7, 0));
    }

    [Fact]
    public void AllyLevelUpCostAndPropertiesByLevelAndStar()
    {
        LevelUpAlly ally = Table<LevelUpAllyTable>(ConfigType.LevelUpAllyTable).GetLevelUpAllyData(23601);
        // The build cost is 30 before Upgrade and 37 after it.
        Assert.Equal(30, ally.curBuildCost);
        ally.Upgrade(3, 2);
        // The level cap and both upgrade costs are read again after level 3, star 2.
        Assert.Equal(20, ally.curMaxLevel);
        Assert.Equal(200f, ally.curLevelUpCost);
        Assert.Equal(10f, ally.curStarUpCost);
        // Attack grows 2 a level times the star: 20 + 2*2*2; the orbs: 20 + 10 for rarity 2, 2 for the level, 5 for the star.
        Assert.Equal(28f, ally.GetProperty(LevelUpProperty.PropertyType.Attack).value);
        Assert.Equal(37, ally.curBuildCost);
        Assert.Null(ally.GetProperty(LevelUpProperty.PropertyType.HP));
        Assert.Null(Table<LevelUpAllyTable>(ConfigType.LevelUpAllyTable).GetLevelUpAllyData(99999));
    }

    [Fact]
    public void TransformsByIdAndMonsterAndBuyingOneIsSaved()
    {
        // Drops the database and TempleData singletons so the load and the purchase below run on
        // fresh instances.
        DataBaseManager.ToNULL();
        typeof(TempleData).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        TransformTable transforms = Table<TransformTable>(ConfigType.TransformTable);
        TransFormTemplate pig = transforms.GetTransformByID(2);
        Assert.Equal("monster_102", pig.spriteName);
        Assert.Equal("Fire", pig.Dmg_SlotA_Symbols.Title);
        Assert.Null(pig.Dmg_SlotB_Symbols);
        // Lookup by monster 201 returns the same object as lookup by id 3, so both lookups share
        // one instance.
        Assert.Same(transforms.GetTransformByID(3), transforms.GetTransformMonsterID(201));
        Assert.True(transforms.GetDefaultTransform().isCompounded);
        Assert.False(pig.isCompounded);

        TempleData.Instance.LoadAllTransforms();
        // Before buying, no transform is selected (0); after buying, id 2 is compounded and, once
        // reloaded, it is the selected one, so the purchase reached saved data.
        Assert.Equal(0, TempleData.Instance.selectedTransformID);
        transforms.buyTransfrom(2);
        Assert.True(pig.isCompounded);
        TempleData.Instance.LoadAllTransforms();
        Assert.Equal(2, TempleData.Instance.selectedTransformID);
    }

    [Fact]
    public void CardWithItsAbilities()
    {
        // Cards come from Tables, not from Configurations.
        NetCard boss = Tables.Instance.GetNetCardByID(3);
        Assert.Equal(CardType.Boss, boss.type);
        Assert.Equal("card-battle-boss2", boss.spriteName);
        // Abilities keep their table order, and the levels line up one for one.
        Assert.Equal(new[] { AbilityType.Attack, AbilityType.Defense, AbilityType.Heal }, boss.abilityList.Select(a => a.type));
        Assert.Equal(new[] { 3, 2, 1 }, boss.abilityList.Select(a => a.level));
        Assert.Equal("card-monkey", Tables.Instance.GetNetCardByID(1).spriteName);
        Assert.Null(Tables.Instance.GetNetCardByID(99));
    }

    [Fact]
    public void NotificationTextsByType()
    {
        NotificationContentTable notifs = Table<NotificationContentTable>(ConfigType.NotificationContentTable);
        // Reminder type has subtypes 1 and 2; subtype 2 holds two content keys, shown in English.
        Assert.Equal(new[] { 1, 2 }, notifs.getSubTypeListByType(Notification.NotifType_Reminder));
        Assert.Equal(new[] { "Your keys are waiting for the lucky draw.", "Your allies miss you." },
            notifs.getNotifContentListByTypeAndSubType(Notification.NotifType_Reminder, 2).Select(c => TextLocalization.GetText(c.textLocKey)));
        // Skill subtype 1 has exactly one content, and its delay is 3600.
        Assert.Equal(3600, notifs.getNotifContentListByTypeAndSubType(Notification.NotifType_Skill, 1).Single().second);
        Assert.Empty(notifs.getSubTypeListByType(9));
    }

    [Fact]
    public void StoreItemsByTabDrawKeysAndCosts()
    {
        // A device whose culture writes 4,99 reads the table's 4.99 all the same.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        StoreItemListTable store = Table<StoreItemListTable>(ConfigType.StoreItemListTable);
        // Tab 3 holds the items at positions 6, 7 and 8.
        Assert.Equal(new[] { 6, 7, 8 }, store.GetTabItems(3).Select(i => i.positionID));
        StoreItem gems = store.GetStoreItemByIAPID("gems_330");
        Assert.Equal(4.99f, gems.costNum);
        Assert.True(gems.isFirstIAPBonus);
        Assert.Equal(330, gems.FirstIAPBonus);
        Assert.Equal("330 Gems", TextLocalization.GetText(gems.itemName));
        // Item 1 has no first-purchase bonus.
        Assert.False(store.GetStoreItem(1).isFirstIAPBonus);

        DrawKey gold = Table<DrawKeyTable>(ConfigType.DrawKeyTable).GetDrawKeyByID(2002);
        Assert.Equal("Gold", gold.costType);
        Assert.Equal(20, gold.costNum);
        LuckyDrawCostTable costs = Table<LuckyDrawCostTable>(ConfigType.LuckyDrawCostTable);
        // The lookup with 2001 and 2 finds a row, while 2002 with 2 returns null.
        Assert.Equal(10, costs.GetCostInfo(2001, 2).rewardNum);
        Assert.Null(costs.GetCostInfo(2002, 2));
    }

    /// <summary>Runs run, from a fresh start, with the game reading a copy of the text tables first changed by change (given the copy's folder).</summary>
    void WithTables(Action<string> change, Action run)
    {
        // Resets the engine so the run starts without the objects made earlier in the test.
        Engine.Reset();
        // Copies every text table into dataDir/data/Resources/TextTables, the same layout the game
        // looks for under its data path.
        string copy = Path.Combine(dataDir, "data");
        string tables = Path.Combine(copy, "Resources", "TextTables");
        Directory.CreateDirectory(tables);
        foreach (string file in Directory.GetFiles(Path.Combine(Application.dataPath, "Resources", "TextTables")))
            File.Copy(file, Path.Combine(tables, Path.GetFileName(file)));
        change(tables);
        // dataPath is static, so it is restored in finally; otherwise it would go on pointing into
        // a folder that Dispose deletes.
        string original = Application.dataPath;
        Application.dataPath = copy;
        try { run(); }
        finally { Application.dataPath = original; }
    }

    [Fact]
    public void ATableChangedByAByteIsRefused()
    {
        WithTables(tables =>
        {
            string drawKeys = Path.Combine(tables, "DrawKeyTable.txt");
            // Changes one number in DrawKeyTable only, and LuckyDrawCostTable stays as copied.
            File.WriteAllText(drawKeys, File.ReadAllText(drawKeys).Replace("500", "501"));
        }, () =>
        {
            // The unchanged table leaves the scene name empty after a frame, while the altered one
            // sends the game to the signature-error scene on the next frame.
            new LuckyDrawCostTable().LoadTable();
            Engine.Frame();
            Assert.Equal("", Application.loadedLevelName);
            new DrawKeyTable().LoadTable();
            Engine.Frame();
            Assert.Equal(UserDataUpdater.SigErrorSceneName, Application.loadedLevelName);
        });
    }
}
