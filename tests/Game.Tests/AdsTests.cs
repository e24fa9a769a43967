using System;
using System.Linq;
using SponsorPay;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

/// <summary>Ads and analytics: the offer wall, the rewarded videos, the analytics events.</summary>
public class AdsTests : Scene
{
    /// <summary>A fresh start of the game on the test's data folder, its ads brought up as cooperator 2 does.</summary>
    public AdsTests()
    {
        TempleData.Instance.GetGems();
        ServerManager.cooperatorID = "2";
        FyberManagerControl.Instance.InitFyber();
        // One frame passes so the test begins after the setup above has been through an engine
        // update.
        Engine.Frame();
    }

    /// <summary>What the player does on the network's own screen.</summary>
    static SponsorPayPluginMonoBehaviour Network { get { return GameObject.Find("SponsorPayPlugin").GetComponent<SponsorPayPluginMonoBehaviour>(); } }

    static string[] Printed(string prefix, Action run)
    {
        // Trim also strips the '\r' of a "\r\n" line end. For example, "  [Flurry] timed
        // EnterShop\r" becomes "[Flurry] timed EnterShop" and is kept by the prefix "[Flurry]",
        // while lines with other prefixes are dropped.
        return Console(run).Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(prefix)).ToArray();
    }

    [Fact]
    public void OfferWallCoinsAreCreditedAsGemsOnce()
    {
        ShowOfferControl offer = Start<ShowOfferControl>();
        Engine.Frame();
        int gems = TempleData.Instance.GetGems();

        offer.StartOfferWall();
        Engine.Frame();
        // The same offer is reported complete twice before the wall closes. The expected rise is
        // still 25 gems in all, so the second report must not add again.
        Network.CompleteOffer("2");
        Network.CompleteOffer("2");
        Network.CloseOfferWall();
        Engine.Run(0.1f);
        Assert.Equal(gems + 25, TempleData.Instance.GetGems());
        // The prompt window must be open and show the credited amount, the same 25 that was added
        // to the gems.
        Assert.True(offer.promptGetGemswindow.activeSelf);
        Assert.Equal("25", offer.promptGetGemslabel.text);

        // Asking the network for new coins again must leave the total at 25 more than at the
        // start, so coins already credited are not counted a second time.
        FyberManagerControl.Instance.requestNewCoins();
        Engine.Frame();
        Assert.Equal(gems + 25, TempleData.Instance.GetGems());
    }

    /// <summary>A video button of the given kind, under the given parent, after its Start.</summary>
    static ShowVideoControl Video(ShowVideoControl.ShowVideoGettype type, Transform parent = null)
    {
        var video = new GameObject(type.ToString()).AddComponent<ShowVideoControl>();
        // The type is set before the frame below, which is when the control's Start runs and reads
        // it.
        video.showVideoGettype = type;
        // With the default null, the stub's SetParent returns at once because a new object already
        // has no parent. Under the GetGems test the button is placed below the world-map icon
        // instead.
        video.transform.parent = parent;
        Engine.Frame();
        return video;
    }

    /// <summary>Taps the button and plays the video through to its close.</summary>
    static void Watch(ShowVideoControl video)
    {
        video.OnBtClick();
        Engine.Run(15.2f);
    }

    /// <summary>
    /// Formats local time in 24-hour form. For example, HoursAgo(13) at 14:00 on some day gives
    /// that day's 01:00:00 in "yyyy-MM-dd HH:mm:ss" form. The tests write this into a last-time key
    /// so that a cooldown reads as expired.
    /// </summary>
    static string HoursAgo(int hours) { return DateTime.Now.AddHours(-hours).ToString("yyyy-MM-dd HH:mm:ss"); }

    [Fact]
    public void RecoverTryVideoGivesOneEnergyWhenOutOfItThenWaitsTwelveHours()
    {
        // With one energy left the recover video stays hidden. It is offered only when energy is
        // 0.
        EnergyManager.Instance.SetEnergy(1);
        Assert.False(Video(ShowVideoControl.ShowVideoGettype.RecoverTry).gameObject.activeSelf);
        EnergyManager.Instance.SetEnergy(0);
        // Energy is 0 but mbeOffersStatus is false, so the button must still be hidden. The flag
        // is set back to true before the real check.
        FyberManagerControl.Instance.mbeOffersStatus = false;
        Assert.False(Video(ShowVideoControl.ShowVideoGettype.RecoverTry).gameObject.activeSelf);
        FyberManagerControl.Instance.mbeOffersStatus = true;

        ShowVideoControl video = Video(ShowVideoControl.ShowVideoGettype.RecoverTry);
        Assert.True(video.gameObject.activeSelf);
        Watch(video);
        Assert.Equal(1, EnergyManager.Instance.GetEnergyOwn());
        Assert.False(video.gameObject.activeSelf);
        // Watching must not clear mbeOffersStatus, so the flag stays true after a video plays.
        Assert.True(FyberManagerControl.Instance.mbeOffersStatus);

        // Running out of energy again right after a view keeps the button hidden, because the view
        // just made starts the wait.
        EnergyManager.Instance.SetEnergy(0);
        Assert.False(Video(ShowVideoControl.ShowVideoGettype.RecoverTry).gameObject.activeSelf);
        // A last time 13 hours back lies past the 12-hour wait, so a fresh button shows again.
        PlayerPrefs.SetString("EnergylastTime", HoursAgo(13));
        Assert.True(Video(ShowVideoControl.ShowVideoGettype.RecoverTry).gameObject.activeSelf);
    }

    [Fact]
    public void GemsVideoCreditsTheNetworksGemsOnceAndShowsThreeTimesInTwelveHours()
    {
        var icon = Start<WorldMapVideoGemsIconControl>();
        ShowVideoControl video = Video(ShowVideoControl.ShowVideoGettype.GetGems, icon.transform);
        int gems = TempleData.Instance.GetGems();
        for (int view = 1; view <= 3; view++)
        {
            Assert.True(video.gameObject.activeSelf);
            video.OnBtClick();
            // A tap opens exactly one popup, and the assertion after the run expects it closed
            // once the video is over.
            Assert.Single(PopupLayer.Instance.modelViewList);
            Engine.Run(15.2f);
            Assert.Empty(PopupLayer.Instance.modelViewList);
            // Each view adds 5 gems, so after view 3 the total is gems + 15.
            Assert.Equal(gems + 5 * view, TempleData.Instance.GetGems());
            Engine.Run(1.1f);
        }
        // After the third view within the window, both the button and the icon's flyGem are
        // hidden.
        Assert.False(video.gameObject.activeSelf);
        Assert.False(icon.flyGem.activeSelf);

        // The old button is destroyed so that a fresh one runs its Start against the expired time
        // written next.
        Object.Destroy(video.gameObject);
        PlayerPrefs.SetString("ShowVideoGetGemslastTime", HoursAgo(13));
        video = Video(ShowVideoControl.ShowVideoGettype.GetGems, icon.transform);
        Assert.True(video.gameObject.activeSelf);
        Watch(video);
        // The fourth view brings the total to gems + 20. The frequency counter is then expected to
        // read 2, not 4.
        Assert.Equal(gems + 20, TempleData.Instance.GetGems());
        Assert.Equal(2, PlayerPrefs.GetInt("ShowVideoGetGemsFrequency"));
    }

    [Fact]
    public void CoinsVideoDoublesASpecialModesRewardOnceAnHour()
    {
        InitLevelInfo.levelModel = LevelModelType.NormalMode0;
        // In NormalMode0 the coins video is not offered. The AllyMode set next is the special mode
        // in which it is offered.
        Assert.False(Video(ShowVideoControl.ShowVideoGettype.GetCoins).gameObject.activeSelf);
        InitLevelInfo.levelModel = LevelModelType.AllyMode;
        var reward = Start<RewardViewController>();
        reward.curRewardCoinsNum = 30;
        // okLabel is the child of okPanel. The label alone is handed to the video, and the panel
        // is expected to be activated along with the label's text.
        GameObject panel = new GameObject("okPanel"), label = new GameObject("okLabel");
        label.AddComponent<UILabel>();
        label.transform.parent = panel.transform;
        // The panel starts inactive, so its activation by the reward path can be seen.
        panel.SetActive(false);
        ShowVideoControl video = Video(ShowVideoControl.ShowVideoGettype.GetCoins);
        int coins = TempleData.Instance.GetCoins();

        video.OnGetCoinsBtClick(reward.gameObject, label);
        video.OnBtClick();
        Watch(video);
        // The reward of 30 coins is doubled by adding another 30, and the same 30 is shown on the
        // label.
        Assert.Equal(coins + 30, TempleData.Instance.GetCoins());
        Assert.True(panel.activeSelf);
        Assert.Equal("30", label.GetComponent<UILabel>().text);
        // A new coins button built right after the view stays hidden until the hour has passed.
        Assert.False(Video(ShowVideoControl.ShowVideoGettype.GetCoins).gameObject.activeSelf);
    }

    [Fact]
    public void FortuneVideoGivesASilverKeyAfterTheTutorialOnceAnHour()
    {
        // During the tutorial (before IsFTUE is set false) the fortune button is hidden.
        Assert.False(Video(ShowVideoControl.ShowVideoGettype.GetFortune).gameObject.activeSelf);
        TempleData.Instance.IsFTUE = false;
        PotionTable potions = Configurations.Instance.GetTabelByTabelType(ConfigType.PotionTable) as PotionTable;
        // This is the count of potion 2001 before the view. The view must add exactly one.
        int keys = potions.GetPotionOwn(2001);
        ShowVideoControl video = Video(ShowVideoControl.ShowVideoGettype.GetFortune);
        Assert.True(video.gameObject.activeSelf);

        Watch(video);
        Assert.Equal(keys + 1, potions.GetPotionOwn(2001));
        Assert.False(video.gameObject.activeSelf);
        Assert.False(Video(ShowVideoControl.ShowVideoGettype.GetFortune).gameObject.activeSelf);
        // Two hours back is past the one-hour wait, so a fresh fortune button shows again.
        PlayerPrefs.SetString("FortunelastTime", HoursAgo(2));
        Assert.True(Video(ShowVideoControl.ShowVideoGettype.GetFortune).gameObject.activeSelf);
    }

    [Fact]
    public void KontagentSendsTheSessionAndTutorialEvents()
    {
        // DoOneTutorialStep("") prints no line. The expected list has one step entry, for
        // "Tutorial_Step_1" alone.
        string[] sent = Printed("[Kontagent]", () =>
        {
            KontagentManager.Instance.SectionStart();
            KontagentManager.Instance.BegainTutorial();
            KontagentManager.Instance.DoOneTutorialStep("");
            KontagentManager.Instance.DoOneTutorialStep("Tutorial_Step_1");
            KontagentManager.Instance.FinishedTutorial();
            KontagentManager.Instance.SectionStop();
        });
        Assert.Equal(new[] {
            "[Kontagent] startSession KONTAGENT_API_KEY",
            "[Kontagent] SESSION_START st1=APP,st2=SESSION_START",
            "[Kontagent] TUTORIAL_START st1=PROG,st2=TUTORIAL_START",
            "[Kontagent] Tutorial_Step_1 st1=PROG,st2=TUTORIAL_STEP_FINISH",
            "[Kontagent] TUTORIAL_COMPLETED st1=PROG,st2=TUTORIAL_COMPLETED",
            "[Kontagent] SESSION_STOP st1=APP,st2=SESSION_STOP",
            "[Kontagent] stopSession" }, sent);
    }

    [Fact]
    public void OpeningTheStoreStartsFlurrysTimedEvent()
    {
        string[] sent = Printed("[Flurry]", () =>
        {
            StoreManager.Instance.ShowDialog(null, null, StoreDialogMgr.StoreTabEnum.Gem);
            Engine.Frame();
        });
        // Exactly one line with this prefix is expected, so opening the gem tab starts the timed
        // event once and prints nothing else under it.
        Assert.Equal(new[] { "[Flurry] timed EnterShop" }, sent);
    }

    [Fact]
    public void AdxMarksTheFirstRunOnlyOnTheFirstLaunch()
    {
        // The first launch leaves a FirstRunInstalled object in the scene as its mark.
        AdxAnalyticsManager.Instance.LaunchGame();
        Assert.NotNull(GameObject.Find("FirstRunInstalled"));

        // After Engine.Reset a second launch must not create the marker, so the first launch has
        // to be remembered across the reset.
        Engine.Reset();
        AdxAnalyticsManager.Instance.LaunchGame();
        Assert.Null(GameObject.Find("FirstRunInstalled"));
    }
}
