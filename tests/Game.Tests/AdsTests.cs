using System;
using System.IO;
using System.Linq;
using SponsorPay;
using UnityEngine;
using Xunit;

/// <summary>Ads and analytics: the offer wall, the rewarded videos, the analytics events.</summary>
public class AdsTests : Scene
{
    /// <summary>A fresh start of the game on the test's data folder, its ads brought up as cooperator 2 does.</summary>
    public AdsTests()
    {
        ServerManager.cooperatorID = "2";
        FyberManagerControl.Instance.InitFyber();
        Engine.Frame();
    }

    /// <summary>What the player does on the network's own screen.</summary>
    static SponsorPayPluginMonoBehaviour Network { get { return GameObject.Find("SponsorPayPlugin").GetComponent<SponsorPayPluginMonoBehaviour>(); } }

    static string[] Printed(string prefix, Action run)
    {
        TextWriter stdout = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { run(); }
        finally { Console.SetOut(stdout); }
        return log.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(prefix)).ToArray();
    }

    [Fact]
    public void OfferWallCoinsAreCreditedAsGemsOnce()
    {
        ShowOfferControl offer = Start<ShowOfferControl>();
        Engine.Frame();
        int gems = TempleData.Instance.GetGems();

        offer.StartOfferWall();
        Engine.Frame();
        Network.CompleteOffer("2");
        Network.CompleteOffer("2");
        Network.CloseOfferWall();
        Engine.Run(0.1f);
        Assert.Equal(gems + 25, TempleData.Instance.GetGems());
        Assert.True(offer.promptGetGemswindow.activeSelf);
        Assert.Equal("25", offer.promptGetGemslabel.text);

        FyberManagerControl.Instance.requestNewCoins();
        Engine.Frame();
        Assert.Equal(gems + 25, TempleData.Instance.GetGems());
    }

    [Fact]
    public void KontagentSendsTheSessionAndTutorialEvents()
    {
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
    public void AdxMarksTheFirstRunOnlyOnTheFirstLaunch()
    {
        AdxAnalyticsManager.Instance.LaunchGame();
        Assert.NotNull(GameObject.Find("FirstRunInstalled"));

        Engine.Reset();
        AdxAnalyticsManager.Instance.LaunchGame();
        Assert.Null(GameObject.Find("FirstRunInstalled"));
    }
}
