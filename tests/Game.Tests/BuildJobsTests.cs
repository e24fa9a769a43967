using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The jobs that run on the engine and NGUI stand-ins alone.</summary>
public class BuildJobsTests : Scene
{
    [Fact]
    public void LanguageIsTheSystemOneWhenListedElseTheFirstListed()
    {
        // The saved list is comma-separated. With the system in Chinese, which is listed, Chinese
        // is chosen. With French, which is not listed, the first entry, English, is chosen.
        PlayerPrefs.SetString("SelectLanguageKey", "English,Chinese");
        Application.systemLanguage = SystemLanguage.Chinese;
        SwitchLanguage.Instance.SetLanguage();
        Assert.Equal("Chinese", Localization.language);
        // The arguments 1 and 2 are filled into the key's template for the chosen language.
        Assert.Equal("钥匙：1/2，不足，用宝石解锁？", TextLocalization.GetText("UI_Lack_Material_String", 1, 2));

        Application.systemLanguage = SystemLanguage.French;
        SwitchLanguage.Instance.SetLanguage();
        Assert.Equal("English", Localization.language);
        Assert.Equal("Keys: 3/2. Enough to unlock.", TextLocalization.GetText("UI_Enough_Material_String", 3, 2));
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
        // A second Escape while the dialog is open adds no second dialog.
        Assert.Equal(1, control.transform.childCount);

        dialog.GetComponent<CloseAppUiControl>().OnCancelBtClick(dialog.gameObject);
        Engine.Frame();
        Assert.Equal(0, control.transform.childCount);

        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        // After a cancel, Escape opens the dialog again.
        Assert.NotNull(control.transform.Find("IsCloseApp(Clone)"));
    }

    [Fact]
    public void FadeMovesTheTargetInAndOutOverItsTime()
    {
        var win = (GameObject)Object.Instantiate(Resources.Load("Profabs/Win/WinView"));
        Engine.Frame();
        var fade = win.transform.Find("gobj_MonkeyKing").GetComponent<UIFadeAnimation>();
        Transform target = fade.transform;

        fade.PlayAnim(true);
        Assert.True(fade.IsInFade());
        Engine.Run(0.1f);
        // Midway through the fade in, the target lies between 900 and 0 on the y axis.
        Assert.True(target.localPosition.y > 0f && target.localPosition.y < 900f);
        Engine.Run(0.3f);
        Assert.Equal(UIFadeAnimation.AnimState.In, fade.GetCurrentState());
        // By 0.4 s the fade in has finished at y = 0. The fade out below takes it back to 900
        // within the same time.
        Assert.Equal(0f, target.localPosition.y);

        fade.PlayAnim(false);
        Assert.True(fade.IsInFade());
        Engine.Run(0.4f);
        Assert.Equal(UIFadeAnimation.AnimState.Out, fade.GetCurrentState());
        Assert.Equal(900f, target.localPosition.y);

        // A fade set to play on start plays the type it names.
        var auto = (GameObject)Object.Instantiate(fade.gameObject);
        // The first tuple's (object) cast makes the array type (string, object)[], so the bool and
        // the enum values fit. Reflection then sets these private fields on the copy before its
        // first frame.
        foreach (var field in new[] { ("auto_FadeOnStart", (object)true), ("auto_FadeAtOnce", true), ("auto_FadeType", UIFadeAnimation.AnimState.In) })
            typeof(UIFadeAnimation).GetField(field.Item1, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(auto.GetComponent<UIFadeAnimation>(), field.Item2);
        Engine.Frame();
        Assert.Equal(UIFadeAnimation.AnimState.In, auto.GetComponent<UIFadeAnimation>().GetCurrentState());
    }

    [Fact]
    public void EventBusCallsItsListenersUntilRemoved()
    {
        EventManager bus = Start<EventManager>();
        var heard = new List<object>();
        EventManager.EventDelegateCallback listener = (type, param) => heard.Add(param);
        bus.addEventListener("coins", listener);
        // The same listener is added twice, yet one dispatch calls it once.
        bus.addEventListener("coins", listener);
        bus.dispatchEvent("coins", 5);
        Assert.Equal(new object[] { 5 }, heard);

        bus.removeListener("coins", listener);
        bus.dispatchEvent("coins", 6);
        Assert.Single(heard);
        // A single removeListener leaves no listener for "coins".
        Assert.False(bus.hasEventListener("coins"));
    }

    [Fact]
    public void BuyFailedDialogReportsOkAsTrueAndCancelAsFalse()
    {
        Store_BuyFailedDlg dialog = Start<Store_BuyFailedDlg>();
        Engine.Frame();
        var answers = new List<bool>();
        dialog.ShowDialog("Gem", 10, 3, answers.Add);
        // OK reports true and hides the dialog. ShowDialog is then called again for the Cancel
        // case.
        dialog.transform.Find("obj_OKButton").gameObject.SendMessage("OnClick");
        Assert.False(dialog.gameObject.activeSelf);
        dialog.ShowDialog("Gem", 10, 3, answers.Add);
        dialog.transform.Find("obj_CancelButton").gameObject.SendMessage("OnClick");
        Assert.Equal(new[] { true, false }, answers);
    }

    [Fact]
    public void TimeStringsForSecondsMinutesHoursAndDays()
    {
        // 125 s is 2 min 5 s. 3725 s is 1 h 2 min 5 s and drops the seconds. 90000 s is 1 day and
        // 1 h (86400 + 3600), and the days are not zero-padded.
        Assert.Equal("02M05s", UISupport.GetTimeString(125));
        Assert.Equal("01h02M", UISupport.GetTimeString(3725));
        Assert.Equal("1D01h", UISupport.GetTimeString(90000));
    }
}
