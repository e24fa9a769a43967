/*
 * Drives the win view prefab and its parts through the test engine: the full win sequence started
 * by StartPlay, a tutorial win without a selected level, the reward list, the feedback dialog, the
 * score help button and the lotus animation. Each test creates a prefab with StartPrefab, moves
 * time forward with Engine.Frame or Engine.Run, and checks labels, sprite states and active flags
 * by transform path, so the child names inside the prefabs are part of what is tested. Static
 * state such as WorldMapController.selectLevelConfig, Application.loadedLevelName and the
 * TempleData coin total is set or read before the view starts, so later results can be compared
 * against it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The win screen from StartPlay, the reward list, the feedback dialog and the score help.</summary>
public class WinScreenTests : Scene
{
    /// <summary>
    /// Looks up a child by slash-separated path under root; Transform.Find returns null for a
    /// missing path, so a renamed child shows up as a NullReferenceException in the assertion
    /// rather than a failed check.
    /// </summary>
    static Transform Find(Component root, string path) { return root.transform.Find(path); }

    [Fact]
    public void WinSequenceShowsScoresLotusesKeyChestsAndDialogsThenContinue()
    {
        // Set before StartPrefab so the view starts with a selected level; the tutorial test
        // covers the case where it is null.
        WorldMapController.selectLevelConfig = new LevelConfig { levelID = 3, nextLevelID = 4 };
        // Coin total taken before any chest opens, so the final check can require that exactly the
        // sum of the chest labels was added.
        int coins = TempleData.Instance.GetCoins();
        WinDirector win = StartPrefab<WinDirector>("Profabs/Win/WinView");
        Engine.Frame();
        // The ally dialog is hidden after the first frame; the two NeedShow calls request both
        // dialogs, and the last assertions expect both active once the sequence has run.
        Assert.False(Find(win, "csWinAllyUnlockedMgr").gameObject.activeSelf);
        win.NeedShowAllyUnlockedDialog();
        win.NeedShowAllyToSoulStoneDialog();

        // StartPlay fills the score labels at once; with the last argument false the share button
        // stays hidden, while the tutorial test passes true and sees it shown.
        win.StartPlay(1200, 1500, 2, 1, 2, false);
        Assert.Equal("1200", Find(win, "label_CurrentScore").GetComponent<UILabel>().text);
        Assert.Equal("1500", Find(win, "label_BestScore").GetComponent<UILabel>().text);
        Assert.True(Find(win, "csScrollCtrl/spriteGot").GetComponent<UISprite>().enabled);
        Assert.Equal(Color.white, Find(win, "csScrollCtrl/spriteIcon").GetComponent<UISprite>().color);
        Assert.False(Find(win, "shareButton").gameObject.activeSelf);
        // Five seconds in, the first chest is out but continue is still hidden; continue is only
        // expected after twelve seconds in total.
        Engine.Run(5f);
        Assert.True(Find(win, "csTreasuresManager/Treasure1").gameObject.activeSelf);
        Assert.False(win.continueObj.activeSelf);

        Engine.Run(7f);
        Assert.True(win.continueObj.activeSelf);
        Assert.Equal(1f, Find(win, "csKeyCtrl/spriteIcon").GetComponent<UISprite>().alpha);
        Assert.False(Find(win, "csKeyCtrl/spriteGot").GetComponent<UISprite>().enabled);
        // With these arguments the first two of the three lotuses end at alpha 1 and the third
        // stays at 0.
        Assert.Equal(new[] { 1f, 1f, 0f }, new[] { 0, 1, 2 }.Select(i => Find(win, "csLotusesCtrl/Lotus" + i).GetComponent<UISprite>().alpha));
        // Each of the two chest labels must lie between 300 and 500 and each chest must be hidden
        // again; their sum must equal the coins gained, so nothing else pays coins in this run.
        int chestCoins = 0;
        for (int i = 0; i < 2; i++)
        {
            int got = int.Parse(Find(win, "csTreasuresManager/Treasure" + i + "/gobj_Coins/label_Coins").GetComponent<UILabel>().text);
            Assert.InRange(got, 300, 500);
            chestCoins += got;
            Assert.False(Find(win, "csTreasuresManager/Treasure" + i).gameObject.activeSelf);
        }
        Assert.Equal(coins + chestCoins, TempleData.Instance.GetCoins());
        Assert.True(Find(win, "csTreasuresManager/sprite_Treasure").GetComponent<UISprite>().enabled);
        Assert.True(Find(win, "csWinAllyUnlockedMgr").gameObject.activeSelf);
        Assert.True(Find(win, "csWinAllyToSoulStoneMgr").gameObject.activeSelf);
    }

    [Fact]
    public void TutorialWinWithOwnedKeyAndNoChestsNeedsNoSelectedLevel()
    {
        // No selected level and the tutorial scene name: the view must still start and play
        // through without a level config.
        WorldMapController.selectLevelConfig = null;
        Application.loadedLevelName = "Level_tuto";
        int coins = TempleData.Instance.GetCoins();
        WinDirector win = StartPrefab<WinDirector>("Profabs/Win/WinView");
        // chestNum is zeroed after the prefab is created but before its first frame runs.
        ChestController.Instance.chestNum = 0;
        Engine.Frame();

        // Equal current and best scores with the last flag true: the best label is hidden, the
        // key's got mark is on and the share button is shown.
        win.StartPlay(300, 300, 3, 2, 0, true);
        Assert.False(Find(win, "label_BestScore").gameObject.activeSelf);
        Assert.True(Find(win, "csKeyCtrl/spriteGot").GetComponent<UISprite>().enabled);
        Assert.True(Find(win, "shareButton").gameObject.activeSelf);
        Engine.Run(8f);

        Assert.True(win.continueObj.activeSelf);
        // The scroll icon's alpha tween ends at factor 0 and its got mark is off, the reverse of
        // the first test.
        Assert.Equal(0f, Find(win, "csScrollCtrl/spriteIcon").GetComponent<TweenAlpha>().tweenFactor);
        Assert.False(Find(win, "csScrollCtrl/spriteGot").GetComponent<UISprite>().enabled);
        // The editor's chest shortcut gives no coins on a device.
        Input.PressKey(KeyCode.I);
        Engine.Frame();
        // The coin total is unchanged and no chest or ally dialog appears;
        // NeedShowAllyUnlockedDialog was not called in this test.
        Assert.Equal(coins, TempleData.Instance.GetCoins());
        Assert.False(Find(win, "csTreasuresManager/Treasure0").gameObject.activeSelf);
        Assert.False(Find(win, "csWinAllyUnlockedMgr").gameObject.activeSelf);
    }

    [Fact]
    public void RewardListShowsItsEntriesOneByOneThenCallsBack()
    {
        WinRewardController list = StartPrefab<WinRewardController>("Profabs/Win/RewardList");
        // The first reward shows its num as text; the second, with num -1, has its count label
        // disabled.
        list.SetRewards(new List<RewardItem> {
            new RewardItem { itemName = "UI_Reward_Coins_Name_String", itemDesc = "UI_Reward_Coins_Desc_String", num = 300, atlasName = "UI_Icons", spriteName = "Coin", rarity = 2 },
            new RewardItem { itemName = "UI_Reward_Coins_Name_String", itemDesc = "UI_Reward_Coins_Desc_String", num = -1, atlasName = "UI_Icons", spriteName = "Coin", rarity = 5 } });
        // Entries are named reward_10001, reward_10002 in order and placed 160 units apart on x;
        // the name key shows as Coins and rarity 2 gives the green rim.
        Transform grid = Find(list, "rewardGrid");
        Transform first = grid.Find("reward_10001"), second = grid.Find("reward_10002");
        Assert.False(first.gameObject.activeSelf || second.gameObject.activeSelf);
        Assert.Equal(160f, second.localPosition.x);
        Assert.Equal("Coins", first.Find("label_Name").GetComponent<UILabel>().text);
        Assert.Equal("300", first.Find("label_Num").GetComponent<UILabel>().text);
        Assert.Equal("UI_Rim_Green", first.Find("sprite_Rim").GetComponent<UISprite>().spriteName);
        Assert.False(second.Find("label_Num").GetComponent<UILabel>().enabled);

        bool done = false;
        // ShowRewards activates the first entry on the next frame and the second 0.2 s later; the
        // callback comes a further 0.2 s after that, so two entries take about 0.4 s.
        list.ShowRewards(() => done = true);
        Engine.Frame();
        Assert.True(first.gameObject.activeSelf);
        Assert.False(second.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.True(second.gameObject.activeSelf);
        Assert.False(done);
        Engine.Run(0.2f);
        Assert.True(done);
    }

    [Fact]
    public void FeedBackDialogPutsOneItemOrTenInTheirGridAndClosesWithEveryCallback()
    {
        FeedBackDialogCtrl one = StartPrefab<FeedBackDialogCtrl>("Profabs/Win/FeedBackDialog");
        // One item goes into csGrid1 under a child named 000 with its description as the count
        // text, and csGrid10 stays empty.
        one.SetItems(new List<FeedBackItem> { new FeedBackItem { title = "Potion", description = "x1", spriteName = "Potion", rarity = 3 } }, null);
        Assert.Equal("x1", Find(one, "csGrid1/000/label_Num").GetComponent<UILabel>().text);
        Assert.Equal(0, Find(one, "csGrid10").childCount);

        FeedBackDialogCtrl ten = StartPrefab<FeedBackDialogCtrl>("Profabs/Win/FeedBackDialog");
        // Registered as a modal view so the close can be checked against modelViewList.
        PopupLayer.Instance.PopupModelView(ten.transform);
        var items = new List<FeedBackItem>();
        for (int i = 0; i < 10; i++) items.Add(new FeedBackItem { title = "Ally " + i, description = "1", spriteName = "Ally" + i, rarity = 4, isAlly = i == 9 });
        var closed = new List<string>();
        // SetItems is called twice: the empty second list leaves the ten items in place, and both
        // callbacks are kept and run in order on close.
        ten.SetItems(items, () => closed.Add("first"));
        ten.SetItems(new List<FeedBackItem>(), () => closed.Add("second"));
        Transform grid = Find(ten, "csGrid10");
        Assert.Equal(10, grid.childCount);
        // Ten items fill csGrid10 with three-digit names and a 160-unit x step, so 009 sits at 9 ×
        // 160 = 1440; rarity 4 gives the purple rim.
        Assert.Equal(9 * 160f, grid.Find("009").localPosition.x);
        Assert.Equal("Ally 9", grid.Find("009/label_Name").GetComponent<UILabel>().text);
        Assert.Equal("UI_Rim_Purple", grid.Find("009/sprite_Rim").GetComponent<UISprite>().spriteName);
        Assert.Equal(0, Find(ten, "csGrid1").childCount);

        // The close is sent as OnButtonClick with the close button; one frame later the dialog is
        // destroyed, which Unity's == null reports, and no modal view is left.
        ten.SendMessage("OnButtonClick", Find(ten, "gobj_CloseBtn").gameObject);
        Engine.Frame();
        Assert.Equal(new[] { "first", "second" }, closed);
        Assert.True(ten == null);
        Assert.Empty(PopupLayer.Instance.modelViewList);
    }

    [Fact]
    public void ScoreRulesShowOnlyWhileTheHelpButtonIsPressed()
    {
        WinDirector win = StartPrefab<WinDirector>("Profabs/Win/WinView");
        Engine.Frame();
        GameObject button = Find(win, "ScoreHelp/gobj_HelpButton").gameObject, rules = Find(win, "ScoreHelp/gobj_RuleWindow").gameObject;
        Assert.False(rules.activeSelf);
        // OnPress true shows the rule window and false hides it, with no frame needed in between.
        button.SendMessage("OnPress", true);
        Assert.True(rules.activeSelf);
        button.SendMessage("OnPress", false);
        Assert.False(rules.activeSelf);
    }

    [Fact]
    public void LotusesStopAtTheSpritesTheyHave()
    {
        var lotuses = Find(StartPrefab<WinDirector>("Profabs/Win/WinView"), "csLotusesCtrl").GetComponent<WinLotusesCtrl>();
        // Only one lotus sprite is left while three are requested; the callback must still fire
        // within a second.
        lotuses.lotusSprites = new[] { lotuses.lotusSprites[0] };
        bool finished = false;
        lotuses.ShowLotuses(3, () => finished = true);
        Engine.Run(1f);
        Assert.True(finished);
    }
}
