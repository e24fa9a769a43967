/*
 * Plays the key draw and the gem ballot on their prefabs, then checks the keys or gems spent, the
 * rewards written to the tables and the panels shown. Open stores the silver and gold key counts,
 * instantiates the LuckyDraw prefab, runs a frame and returns its controller; Ballot opens
 * BallotView instead. Both set the shared screen field that Click, Press and the asserts search.
 * Private reward lists are read by reflection so that saved totals can be compared with exactly
 * what was drawn, using Qty to add them up. The constructor sets Input.acceleration to zero so
 * that no shake is seen until a test sets one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The key draw (silver key 2001, gold key 2002) and the gem ballot, played on their prefabs.</summary>
public class LuckyDrawTests : Scene
{
    public LuckyDrawTests() { Input.acceleration = Vector3.zero; }

    static PotionTable Potions { get { return Table<PotionTable>(ConfigType.PotionTable); } }
    static int Own(int potion) { return Potions.GetPotionOwn(potion); }
    /// <summary>
    /// Count of that bomb the player owns, as stored in the bomb table.
    /// </summary>
    static int Bombs(int bomb) { return Table<BombTable>(ConfigType.BombTable).GetBombByID(bomb).own; }

    /// <summary>
    /// Root of whichever prefab Open or Ballot created last; every path lookup here is relative to
    /// it.
    /// </summary>
    Transform screen;
    LuckyDrawController Open(int silverKeys, int goldKeys)
    {
        Potions.SavePotion(2001, silverKeys, true);
        Potions.SavePotion(2002, goldKeys, true);
        screen = ((GameObject)Object.Instantiate(Resources.Load("Profabs/LuckyDraw/LuckyDraw"))).transform;
        Engine.Frame();
        return screen.Find("Main").GetComponent<LuckyDrawController>();
    }
    void Click(string path) { screen.Find(path).gameObject.SendMessage("OnClick"); Engine.Frame(); }
    /// <summary>
    /// Key 2001 maps to the silver box, and any other key maps to the gold box.
    /// </summary>
    string Box(int key) { return key == 2001 ? "Boxes/SilverBox/" : "Boxes/GoldBox/"; }
    List<LuckyDrawInfo> Shown(LuckyDrawController c)
    {
        // Reads the controller's private drawRewards field, so renaming that field breaks these
        // tests.
        return (List<LuckyDrawInfo>)typeof(LuckyDrawController).GetField("drawRewards", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c);
    }
    /// <summary>
    /// Counts how many of the ten reward slots, Item1 to Item10, are active.
    /// </summary>
    int ShownItems { get { return Enumerable.Range(1, 10).Count(i => screen.Find("Reward/Panel/Item" + i).gameObject.activeSelf); } }
    /// <summary>
    /// An id of -1 matches any item, so Qty(r, "Coin") adds up every coin reward while Qty(r,
    /// "Potion", 1001) adds up only potion 1001.
    /// </summary>
    static int Qty(IEnumerable<LuckyDrawInfo> r, string type, int id = -1) { return r.Where(x => x.itemType == type && (id < 0 || x.itemID == id)).Sum(x => x.itemQty); }
    /// <summary>
    /// Last model view opened, or null when none is open.
    /// </summary>
    static Transform TopPopup { get { return PopupLayer.Instance.modelViewList.LastOrDefault(); } }

    [Theory]
    [InlineData(1)]
    [InlineData(10)]
    public void DrawsSpendKeysSaveEveryRewardAndTenHoldTheMustHave(int n)
    {
        const int key = 2001;
        // A fixed seed makes the same rewards come out on every run.
        Random.seed = 10;
        LuckyDrawController draw = Open(12, 12);
        int coins = TempleData.Instance.GetCoins(), gems = TempleData.Instance.GetGems(), potions = Own(1001), bombs = Bombs(1);
        Click("Boxes/SilverBox/" + (n == 1 ? "Draw1" : "Draw10"));
        // The key is taken and the label updated at the click, before the animation plays.
        Assert.Equal(12 - n, Own(key));
        Assert.Equal("" + (12 - n), screen.Find("Boxes/SilverBox/label_YouOwn").GetComponent<UILabel>().text);
        Assert.True(screen.Find("Pot/QianTong/SilverQianTong").gameObject.activeSelf);
        // Six seconds lets the animation finish and the reward panel fill.
        Engine.Run(6f);

        List<LuckyDrawInfo> rewards = Shown(draw);
        Assert.Equal(n, rewards.Count);
        Assert.Equal(n, ShownItems);
        Assert.Equal(coins + Qty(rewards, "Coin"), TempleData.Instance.GetCoins());
        Assert.Equal(gems + Qty(rewards, "Gem"), TempleData.Instance.GetGems());
        Assert.Equal(potions + Qty(rewards, "Potion", 1001), Own(1001));
        Assert.Equal(bombs + Qty(rewards, "Bomb", 1), Bombs(1));
        AllyTowerTable towers = Table<AllyTowerTable>(ConfigType.AllyTowerTable);
        // Each Ally reward either adds a newly collected rarity 1 to 3 ally or, if already
        // collected, adds one item 3002, so the two counts together equal the Ally rewards.
        int allies = new[] { 1, 2, 3 }.SelectMany(towers.GetTowersByRarity).Count(t => CollectedAllyManager.IsAllyCollectedByAllyId(t.towerID));
        Assert.Equal(rewards.Count(r => r.itemType == "Ally"), allies + Own(3002));
        if (n == 10)
        {
            // A ten draw must include the must-have entry for this key and exactly five distinct
            // item types.
            Assert.Contains(rewards, r => r.id == Table<LuckyDrawTable>(ConfigType.LuckyDrawTable).GetMustHaveID(key));
            Assert.Equal(5, rewards.Select(r => r.itemType).Distinct().Count());
        }
    }

    [Fact]
    public void TheTutorialDrawGivesTheOldMonkeyAndADuplicateAllyBecomesASoulStone()
    {
        // With a TutorialManager in the scene, the first silver draw gives ally 23600.
        new GameObject("Tutorial").AddComponent<TutorialManager>();
        Open(2, 0);
        Click("Boxes/SilverBox/Draw1");
        Engine.Run(3f);
        Assert.True(CollectedAllyManager.IsAllyCollectedByAllyId(23600));
        Assert.Equal("Old Monkey x1", screen.Find("Reward/Panel/Item1/Label").GetComponent<UILabel>().text);
        // A first copy of the ally gives no 3002 item.
        Assert.Equal(0, Own(3002));

        Click("Reward/Panel/CloseButton");
        Assert.False(screen.Find("Reward/Panel").gameObject.activeSelf);
        Assert.False(screen.Find("Pot/QianTong/SilverQianTong").gameObject.activeSelf);
        // The Tutorial object is still in the scene, so the draw after reopening gives the same
        // ally again, and as a duplicate it turns into one 3002 item shown as a soul stone.
        Object.Destroy(screen.gameObject);
        Open(1, 0);
        Click("Boxes/SilverBox/Draw1");
        Engine.Run(3f);
        Assert.Equal(1, Own(3002));
        Assert.Equal("soul_stone", screen.Find("Reward/Panel/Item1").GetComponent<UISprite>().spriteName);
        Assert.Equal("Old Monkey is already yours: +1 soul stone.", screen.Find("Reward/Panel/Item1/Label").GetComponent<UILabel>().text);
    }

    [Fact]
    public void DrawAgainFromTheRewardPanelUntilTheKeysRunOut()
    {
        // Two gold keys and no silver ones: one draw from the box and one from DrawAgain.
        Open(0, 2);
        Click("Boxes/GoldBox/Draw1");
        Engine.Run(3f);
        // DrawAgain spends the last key at once and hides the panel; a single new item appears
        // after the animation.
        Click("Reward/Panel/DrawAgainButton");
        Assert.Equal(0, Own(2002));
        Assert.False(screen.Find("Reward/Panel").gameObject.activeSelf);
        Engine.Run(3f);
        Assert.Equal(1, ShownItems);

        // With no keys left, DrawAgain opens NotEnough showing 0 owned and a price of 20 for one
        // gold key.
        Click("Reward/Panel/DrawAgainButton");
        Assert.True(screen.Find("NotEnough").gameObject.activeSelf);
        Assert.Equal("0", screen.Find("NotEnough/label_Own").GetComponent<UILabel>().text);
        Assert.Equal("20", screen.Find("NotEnough/label_Price").GetComponent<UILabel>().text);
        // The editor's key shortcut gives no keys on a device.
        Input.PressKey(KeyCode.Q);
        Engine.Frame();
        Assert.Equal(0, Own(2002));
    }

    [Theory]
    [InlineData(2001, StoreType.Coin, 3500, StoreDialogMgr.StoreTabEnum.Coin)]
    [InlineData(2002, StoreType.Gold, 180, StoreDialogMgr.StoreTabEnum.Gem)]
    public void TooFewKeysAreBoughtWithTheirCurrencyOrRefusedOrTheStoreOpens(int key, StoreType currency, int price, StoreDialogMgr.StoreTabEnum tab)
    {
        // Leaves the currency exactly one short of the price of the missing keys.
        TempleData.Instance.AddResource(currency, price - 1, true);
        // The prices fit fixed unit costs: 3 silver keys need 7 more, and 3500 / 7 = 500 each; 1
        // gold key needs 9 more, and 180 / 9 = 20 each, matching the single-key price above.
        LuckyDrawController draw = Open(key == 2001 ? 3 : 1, key == 2001 ? 0 : 1);
        string keys = "" + Own(key);
        Click(Box(key) + "Draw10");
        Assert.Equal(keys, screen.Find("NotEnough/label_Own").GetComponent<UILabel>().text);
        Assert.Equal("10", screen.Find("NotEnough/label_Need").GetComponent<UILabel>().text);
        Assert.Equal("" + price, screen.Find("NotEnough/label_Price").GetComponent<UILabel>().text);
        Click("NotEnough/obj_CancelButton");
        Assert.False(screen.Find("NotEnough").gameObject.activeSelf);
        // Cancel closes the dialog without opening any popup.
        Assert.Null(TopPopup);

        Click(Box(key) + "Draw10");
        // OK while still short opens the store on the matching tab and spends neither currency nor
        // keys.
        Click("NotEnough/obj_OKButton");
        Assert.Equal(tab, TopPopup.GetComponent<StoreDialogMgr>().currentTab);
        Assert.True(TempleData.Instance.IsEnoughResource(currency, price - 1));
        Assert.Equal(keys, "" + Own(key));
        PopupLayer.Instance.CloseAllModelViews();

        // One more unit reaches the exact price, so OK buys the missing keys and draws ten,
        // leaving no keys.
        TempleData.Instance.AddResource(currency, 1, true);
        Click(Box(key) + "Draw10");
        Click("NotEnough/obj_OKButton");
        Assert.Equal(0, Own(key));
        // The price took all the coins, so the coins left are only those won in the draw; with
        // gold, none is left at all.
        if (currency == StoreType.Coin) Assert.Equal(Qty(Shown(draw), "Coin"), TempleData.Instance.GetCoins());
        else Assert.False(TempleData.Instance.IsEnoughResource(currency, 1));
        Engine.Run(6f);
        Assert.Equal(10, ShownItems);
    }

    Transform Ballot()
    {
        screen = ((GameObject)Object.Instantiate(Resources.Load("Profabs/Monetization/BallotView"))).transform;
        Engine.Frame();
        return screen;
    }
    /// <summary>
    /// Calls ClickButton on the BallotViewController directly with the button object, instead of
    /// sending a click message.
    /// </summary>
    void Press(string button) { screen.Find("Ballot").GetComponent<BallotViewController>().ClickButton(screen.Find(button).gameObject); Engine.Frame(); }

    [Theory]
    [InlineData("Shake1", false, 20, 1)]
    [InlineData("Shake5", true, 80, 5)]
    public void TheBallotDrawsOneOrFiveForGemsByTapOrShake(string button, bool shake, int cost, int n)
    {
        TempleData.Instance.AddResource(StoreType.Gem, 100, true);
        int coins = TempleData.Instance.GetCoins(), potions = Own(1001), keys = Own(2002), bombs = Bombs(2);
        Ballot();
        // The button only picks how many to draw: TestShakeButton appears and no gems are spent
        // until a tap or a shake.
        Press(button);
        Assert.True(screen.Find("TestShakeButton").gameObject.activeSelf);
        Assert.Equal(100, TempleData.Instance.GetGems());
        // An upward acceleration of 2 counts as the shake; otherwise the Tap message starts the
        // draw, costing 20 gems for one or 80 for five.
        if (shake) Input.acceleration = new Vector3(0, 0, 2f);
        else screen.Find("Ballot").SendMessage("Tap");
        Engine.Frame();
        Assert.Equal(100 - cost, TempleData.Instance.GetGems());
        Assert.False(screen.Find("TestShakeButton").gameObject.activeSelf);
        // Waits for the reward popup, named Reward1 or Reward5 after the count.
        Engine.Run(1.5f);

        LuckDrawContentView view = TopPopup.GetComponent<LuckDrawContentView>();
        Assert.Equal("Reward" + n + "(Clone)", view.name);
        Assert.All(view.label_Items, l => Assert.Matches(@" x\d+$", l.text));
        Assert.Equal(n, view.label_Items.Length);
        // Reads the private gatchaList by reflection to get the items actually drawn.
        var drawn = (List<GatchaTemplate>)typeof(BallotViewController).GetField("gatchaList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen.Find("Ballot").GetComponent<BallotViewController>());
        Assert.Equal(n, drawn.Count);
        Assert.Equal(coins + drawn.Where(g => g.itemType == "Coin").Sum(g => g.itemQty), TempleData.Instance.GetCoins());
        Assert.Equal(potions + drawn.Where(g => g.itemID == 1001).Sum(g => g.itemQty), Own(1001));
        Assert.Equal(keys + drawn.Where(g => g.itemID == 2002).Sum(g => g.itemQty), Own(2002));
        Assert.Equal(bombs + drawn.Where(g => g.itemType == "Bomb").Sum(g => g.itemQty), Bombs(2));
        view.obj_OKButton.SendMessage("OnClick");
        Assert.Null(TopPopup);
    }

    [Fact]
    public void TheBallotIsRefusedWhenGemsAreShort()
    {
        // 79 gems is enough for one draw at 20 but not for five at 80.
        TempleData.Instance.AddResource(StoreType.Gem, 79, true);
        Ballot();
        Press("Shake1");
        // Choosing five while short opens the store on the Gem tab and leaves CheckedOutlineMark
        // hidden.
        Press("Shake5");
        Assert.False(screen.Find("CheckedOutlineMark").gameObject.activeSelf);
        Assert.Equal(StoreDialogMgr.StoreTabEnum.Gem, TopPopup.GetComponent<StoreDialogMgr>().currentTab);
        PopupLayer.Instance.CloseAllModelViews();

        // One draw is chosen while it is still affordable; spending 60 then leaves 19, below 20,
        // so the tap only brings up PopupNotEnoughDialog.
        Press("Shake1");
        TempleData.Instance.CostResource(StoreType.Gem, 60);
        screen.Find("Ballot").SendMessage("Tap");
        Assert.Equal(19, TempleData.Instance.GetGems());
        Assert.NotNull(TopPopup.GetComponent<PopupNotEnoughDialog>());
        Engine.Run(1.5f);
        // No reward view appears even after the usual wait.
        Assert.Null(Object.FindObjectOfType(typeof(LuckDrawContentView)));
    }
}
