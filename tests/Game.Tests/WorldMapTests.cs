using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The world map: level popup, section unlock, level lock, tutorial, cutscene, game status.</summary>
public class WorldMapTests : Scene
{
    static T Find<T>(string name) where T : Component
    {
        return Engine.AllObjects().First(g => g.name == name && g.activeInHierarchy).GetComponent<T>();
    }

    static void Click(string name) { Engine.AllObjects().First(g => g.name == name && g.activeInHierarchy).SendMessage("OnClick"); Engine.Frame(); }

    static GameObject StartPrefab(string path) { GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path)); Engine.Frame(); return go; }

    [Fact]
    public void Level2And3AreLockedUntilLevel1IsPassed()
    {
        StartPrefab("Profabs/WorldMap/LevelSelect");
        WorldMapManager.Instance.LevelPass(2);
        Assert.Equal(new[] { true, false, false }, new[] { "Level1", "Level2", "Level3" }.Select(n => Find<UIButton>(n).isEnabled));
        WorldMapManager.Instance.LevelPass(1);
        GameObject again = StartPrefab("Profabs/WorldMap/LevelSelect");
        Assert.All(again.GetComponentsInChildren<UIButton>(), b => Assert.True(b.isEnabled));
    }

    [Fact]
    public void GameStatusAnswersAfterItsEvents()
    {
        GameStatusManager status = GameStatusManager.Instance;
        Engine.Frame();
        EventManager events = EventManager.Instance;
        events.dispatchEvent("Message_onEnterLevelMap", "2");
        events.dispatchEvent("Message_onOpenPopupPanel", "Store");
        events.dispatchEvent("Message_SelectTempleItem", "Heroes");
        events.dispatchEvent("Message_onDragTowerCardBegin", 20100);
        Assert.True(status.IngameMapLevel(2) && status.chkPopupUIVsual("Store") && status.chkTempleSelectTab("Heroes"));
        Assert.Equal(20100, status.dragingTowerCardId);
        Assert.False(status.chkPanelIsClosing("Store"));

        events.dispatchEvent("Message_onExitLevelMap", null);
        events.dispatchEvent("Message_onEnterTemple", "Temple");
        events.dispatchEvent("Message_onDragTowerCardEnd", null);
        Assert.False(status.IngameMapLevel(2));
        Assert.True(status.chkTempleUIVsual("Temple"));
        Assert.Equal(-1, status.dragingTowerCardId);
        Assert.True(status.checkMapLevel(0));
        Assert.False(status.checkMapLevel(1));
        Assert.False(status.isTrainingSkill);
    }
}
