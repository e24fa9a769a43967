using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The jobs that run on the engine and NGUI stand-ins alone.</summary>
public class BuildJobsTests : Scene
{
    [Fact]
    public void LanguageIsTheSystemOneWhenListedElseTheFirstListed()
    {
        PlayerPrefs.SetString("SelectLanguageKey", "English,Chinese");
        Application.systemLanguage = SystemLanguage.Chinese;
        SwitchLanguage.Instance.SetLanguage();
        Assert.Equal("Chinese", Localization.language);
        Assert.Equal("钥匙：1/2，不足，用宝石解锁？", TextLocalization.GetText("UI_Lack_Material_String", 1, 2));

        Application.systemLanguage = SystemLanguage.French;
        SwitchLanguage.Instance.SetLanguage();
        Assert.Equal("English", Localization.language);
        Assert.Equal("Bought Gem x5.", TextLocalization.GetText("UI_Popup_Desc_Purchase_Sccessful_String", "Gem", 5));
    }

    [Fact]
    public void EscapeOpensTheQuitDialogAndCancelClosesIt()
    {
        CloseAppControl control = Start<CloseAppControl>();
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Transform dialog = control.transform.Find("IsCloseApp(Clone)");
        Assert.NotNull(dialog);

        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal(1, control.transform.childCount);

        dialog.GetComponent<CloseAppUiControl>().OnCancelBtClick(dialog.gameObject);
        Engine.Frame();
        Assert.Equal(0, control.transform.childCount);

        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.NotNull(control.transform.Find("IsCloseApp(Clone)"));
    }

    [Fact]
    public void FadeMovesTheTargetInAndOutOverItsTime()
    {
        GameObject prefab = Prefabs.FromJson("Fade", @"{ ""components"": { ""UIFadeAnimation"": {
            ""in_localPos"": { ""x"": 0, ""y"": 0, ""z"": 0 }, ""out_localPos"": { ""x"": 0, ""y"": -100, ""z"": 0 },
            ""useAlpha"": true, ""fadeIn_Time"": 0.5, ""fadeOut_Time"": 0.5 } } }");
        var fade = ((GameObject)Object.Instantiate(prefab)).GetComponent<UIFadeAnimation>();
        Transform target = fade.transform.Find("tf_Target");

        fade.PlayAnim(true);
        Assert.True(fade.IsInFade());
        Engine.Run(0.2f);
        Assert.True(target.localPosition.y > -100f && target.localPosition.y < 0f);
        Engine.Run(0.4f);
        Assert.Equal(UIFadeAnimation.AnimState.In, fade.GetCurrentState());
        Assert.Equal(0f, target.localPosition.y);

        fade.PlayAnim(false);
        Assert.True(fade.IsInFade());
        Engine.Run(0.6f);
        Assert.Equal(UIFadeAnimation.AnimState.Out, fade.GetCurrentState());
        Assert.Equal(-100f, target.localPosition.y);
    }

    [Fact]
    public void EventBusCallsItsListenersUntilRemoved()
    {
        EventManager bus = Start<EventManager>();
        var heard = new List<object>();
        EventManager.EventDelegateCallback listener = (type, param) => heard.Add(param);
        bus.addEventListener("coins", listener);
        bus.addEventListener("coins", listener);
        bus.dispatchEvent("coins", 5);
        Assert.Equal(new object[] { 5 }, heard);

        bus.removeListener("coins", listener);
        bus.dispatchEvent("coins", 6);
        Assert.Single(heard);
        Assert.False(bus.hasEventListener("coins"));
    }

    [Fact]
    public void WinLotusesShowTheirNumberThenCallBack()
    {
        GameObject prefab = Prefabs.FromJson("Lotuses", @"{ ""components"": { ""WinLotusesCtrl"": {
            ""lotuses"": [""L0"", ""L1"", ""L2""], ""lotusSprites"": [""L0"", ""L1"", ""L2""] } },
            ""children"": [
              { ""name"": ""L0"", ""components"": { ""UISprite"": {}, ""TweenAlpha"": { ""enabled"": false }, ""TweenPosition"": { ""enabled"": false } } },
              { ""name"": ""L1"", ""components"": { ""UISprite"": {}, ""TweenAlpha"": { ""enabled"": false }, ""TweenPosition"": { ""enabled"": false } } },
              { ""name"": ""L2"", ""components"": { ""UISprite"": {}, ""TweenAlpha"": { ""enabled"": false }, ""TweenPosition"": { ""enabled"": false } } } ] }");
        var lotuses = ((GameObject)Object.Instantiate(prefab)).GetComponent<WinLotusesCtrl>();
        bool finished = false;
        lotuses.ShowLotuses(2, () => finished = true);
        Engine.Run(0.6f);

        Assert.True(finished);
        Assert.True(lotuses.transform.Find("L1").GetComponent<TweenAlpha>().enabled || lotuses.transform.Find("L1").GetComponent<TweenAlpha>().tweenFactor == 1f);
        Assert.Equal(0f, lotuses.transform.Find("L2").GetComponent<TweenAlpha>().tweenFactor);
        Assert.False(lotuses.transform.Find("L2").GetComponent<TweenAlpha>().enabled);
    }

    [Fact]
    public void WinTreasureStepsCallBackWithTheirIndex()
    {
        GameObject prefab = Prefabs.FromJson("Treasure", @"{ ""components"": { ""WinTreasure"": { ""treasureIndex"": 2, ""rewardCoinsNum"": 40 } },
            ""children"": [
              { ""name"": ""animModel"", ""components"": { ""Animation"": {}, ""TweenPosition"": { ""enabled"": false }, ""TweenScale"": { ""enabled"": false } } },
              { ""name"": ""gobj_Coins"", ""active"": false, ""components"": { ""TweenPosition"": { ""enabled"": false }, ""TweenScale"": { ""enabled"": false } } } ] }");
        var treasure = ((GameObject)Object.Instantiate(prefab)).GetComponent<WinTreasure>();
        treasure.destination.position = new Vector3(10, 0, 0);
        var done = new List<int>();

        treasure.ShowTreasure(done.Add);
        Engine.Run(0.7f);
        treasure.OpenTreasure(done.Add);
        Engine.Run(0.8f);
        Assert.Equal("40", treasure.label_Coins.text);
        treasure.MoveTreasure(done.Add);
        Engine.Run(0.4f);

        Assert.Equal(new[] { 2, 2, 2 }, done);
        Assert.Equal(new Vector3(10, 0, 0), treasure.TF.position);
    }

    [Fact]
    public void BuyFailedDialogReportsOkAsTrueAndCancelAsFalse()
    {
        Store_BuyFailedDlg dialog = Start<Store_BuyFailedDlg>();
        Engine.Frame();
        var answers = new List<bool>();
        dialog.ShowDialog("Gem", 10, 3, answers.Add);
        dialog.transform.Find("obj_OKButton").gameObject.SendMessage("OnClick");
        Assert.False(dialog.gameObject.activeSelf);
        dialog.ShowDialog("Gem", 10, 3, answers.Add);
        dialog.transform.Find("obj_CancelButton").gameObject.SendMessage("OnClick");
        Assert.Equal(new[] { true, false }, answers);
    }

    [Fact]
    public void TimeStringsForSecondsMinutesHoursAndDays()
    {
        Assert.Equal("02M05s", UISupport.GetTimeString(125));
        Assert.Equal("01h02M", UISupport.GetTimeString(3725));
        Assert.Equal("1D01h", UISupport.GetTimeString(90000));
    }
}
