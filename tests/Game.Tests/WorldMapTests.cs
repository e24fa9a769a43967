/*
 * Drives the world map prefabs through the test engine: the level popup for story, hero and ally
 * modes, its OK and Return buttons, the section unlock paid with keys or gems, level locks, the
 * tutorial, a cutscene and GameStatusManager's event tracking. Helpers find active objects by name
 * across the scene, click them with an OnClick message followed by a frame, and create prefabs
 * from Resources. Saved progress is written straight into the database by SaveStoryWins and then
 * reloaded by Restart, so tests that depend on earlier wins call it before the map prefab starts.
 */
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
        // Takes the first active object with that name in the whole scene; if a name repeats,
        // Engine.AllObjects order decides which one is used, and First throws when none is active.
        return Engine.AllObjects().First(g => g.name == name && g.activeInHierarchy).GetComponent<T>();
    }

    /// <summary>
    /// One frame after the click lets the handlers finish before the assertions run.
    /// </summary>
    static void Click(string name) { Engine.AllObjects().First(g => g.name == name && g.activeInHierarchy).SendMessage("OnClick"); Engine.Frame(); }

    static GameObject StartPrefab(string path) { GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path)); Engine.Frame(); return go; }

    /// <summary>
    /// Potion table from the configuration singleton, used to grant section keys.
    /// </summary>
    static PotionTable Potions { get { return (PotionTable)Configurations.Instance.GetTabelByTabelType(ConfigType.PotionTable); } }

    /// <summary>Level 0 won with 3 stars, level 1 with 2 stars and 100 points in the story.</summary>
    static void SaveStoryWins()
    {
        TempleData.Instance.GetGems();
        DataBaseManager.instance.OpenDB();
        DataBaseManager.instance.SetPlayerLevelData(new PlayerLevelData { levelID = 0, levelModel = LevelModelType.NormalMode0, star = 3, score = 500 });
        DataBaseManager.instance.SetPlayerLevelData(new PlayerLevelData { levelID = 1, levelModel = LevelModelType.NormalMode0, star = 2, score = 100 });
        // Both writes go between OpenDB and CloseDB, and Restart follows so the next prefab sees
        // them as saved progress.
        DataBaseManager.instance.CloseDB();
        Restart();
    }

    /// <summary>
    /// Clicks a mode button, then a level button, and returns the popup from the newest modal view
    /// in PopupLayer.
    /// </summary>
    WorldMapPopUp OpenLevel(string mode, string level)
    {
        Click(mode);
        Click(level);
        return PopupLayer.Instance.modelViewList.Last().GetComponent<WorldMapPopUp>();
    }

    [Fact]
    public void LevelPopUpShowsEachModeWithItsLock()
    {
        SaveStoryWins();
        StartPrefab("Profabs/WorldMap/WorldMap");

        // Level1 selects the config with level ID 1; its saved 2 stars and 100 points show as two
        // bomb-box08 icons, one bomb-box09 icon and a score of 100.
        WorldMapPopUp story = OpenLevel("storyModeButton", "Level1");
        Assert.Same(WorldMapController.selectLevelConfig, ((LevelConfigTable)Configurations.Instance.GetTabelByTabelType(ConfigType.LevelConfig)).GetLevelConfigByLevelID(1));
        Assert.Equal("2. Flower Fruit Mountain", story.nameLabel.text);
        Assert.Equal("100", story.hightScore.text);
        Assert.Equal(new[] { "bomb-box08", "bomb-box08", "bomb-box09" }, story.starsIcon.Select(s => s.spriteName));
        Assert.Equal(new[] { true, true, false }, story.heroIcons.Select(h => h.enabled));
        Assert.Equal("hero_pigsy", story.heroIcons[1].spriteName);
        Assert.False(story.lockSprite.enabled);

        // Hero mode on the same level has no saved score and is open.
        WorldMapPopUp hero = OpenLevel("heroModeButton", "Level1");
        Assert.Equal(new[] { "0", "Ally" }, new[] { hero.hightScore.text, hero.modelNameLabel.text });
        Assert.False(hero.lockSprite.enabled);
        Assert.True(hero.playButton.collider.enabled);

        // Ally mode on this level is locked: the lock sprite is on, the play collider is off and
        // the lock text names the mode to clear.
        WorldMapPopUp ally = OpenLevel("allyModeButton", "Level1");
        Assert.True(ally.lockSprite.enabled);
        Assert.False(ally.playButton.collider.enabled);
        Assert.Equal("Clear Ally mode to unlock Wukong mode.", ally.lockdesc.text);
        Assert.Equal(new[] { true, false, false }, ally.heroIcons.Select(h => h.enabled));
        // The same popup shown again for an open mode takes taps again.
        ally.InitLevelModel(WorldMapController.selectLevelConfig, LevelModelType.HeroMode);
        Assert.True(ally.playButton.collider.enabled);
    }

    [Fact]
    public void OkSetsModeHeroesAndAbilitiesAndOpensTheAllyDialogThenReturnCloses()
    {
        SaveStoryWins();
        StartPrefab("Profabs/WorldMap/WorldMap");
        WorldMapPopUp popUp = OpenLevel("storyModeButton", "Level1");
        GameObject ok = popUp.transform.Find("OK").gameObject, back = popUp.transform.Find("Return").gameObject;

        popUp.SendMessage("ButtonOnCheck", back);   // the first level is not left before it is played
        Assert.Single(PopupLayer.Instance.modelViewList);
        // OK stores its choices in static state: the mode in InitLevelInfo, the hero picks in
        // WorldMapManager and the abilities per key in HeroSkillsManager, then it opens the ally
        // dialog above the popup.
        popUp.SendMessage("ButtonOnCheck", ok);
        Assert.Equal(LevelModelType.NormalMode0, InitLevelInfo.levelModel);
        Assert.Equal(new[] { true, true, false }, new[] { WorldMapManager.Instance.IsWuKongSelect, WorldMapManager.Instance.IsZhuSelect, WorldMapManager.Instance.IsShaSelect });
        Assert.Equal(new[] { 1, 2, 4 }, HeroSkillsManager.ingameHeroAbilitys.Keys);
        Assert.Equal(new[] { 2201, 2206 }, HeroSkillsManager.ingameHeroAbilitys[2].Select(a => a.heroAbility));
        Assert.Equal("SelectAllyDlg(Clone)", PopupLayer.Instance.modelViewList.Last().name);
        Assert.False(TempleData.Instance.IsFTUE);

        PopupLayer.Instance.CloseAllModelViews();

        // With the modal views closed, a new map is created; Return on level 0 in ally mode closes
        // the popup and leaves no modal view.
        StartPrefab("Profabs/WorldMap/WorldMap");
        popUp = OpenLevel("allyModeButton", "Level0");
        popUp.SendMessage("ButtonOnCheck", popUp.transform.Find("Return").gameObject);
        Engine.Frame();
        Assert.Empty(PopupLayer.Instance.modelViewList);
    }

    [Fact]
    public void PlayOnTheAllyDialogLoadsTheSelectedLevel()
    {
        StartPrefab("Profabs/WorldMap/WorldMap");
        WorldMapPopUp popUp = OpenLevel("storyModeButton", "Level0");
        // OK on level 0 in story mode opens the ally dialog; Play there loads Level01 within 0.1 s
        // and clears the modal views.
        popUp.SendMessage("ButtonOnCheck", popUp.transform.Find("OK").gameObject);
        Engine.Frame();

        Click("Play");
        Engine.Run(0.1f);
        Assert.Equal("Level01", Application.loadedLevelName);
        Assert.Empty(PopupLayer.Instance.modelViewList);
    }

    /// <summary>
    /// Two keys open the section; without keys, 20 gems are enough and 19 are not, in which case
    /// the gems stay and a not-enough dialog opens.
    /// </summary>
    [Theory]
    [InlineData(2, 0, true)]
    [InlineData(0, 20, true)]
    [InlineData(0, 19, false)]
    public void SectionUnlocksWithKeysOrGemsAndIsSaved(int keys, int gems, bool unlocked)
    {
        SaveStoryWins();
        // Keys are granted as potions under keyPotionId, and the key label shows the count over 2.
        Potions.AddPotion(SectionUnLockDialogController.keyPotionId, keys, true);
        TempleData.Instance.AddResource(StoreType.Gem, gems, true);
        WorldMapController map = StartPrefab("Profabs/WorldMap/WorldMap").GetComponent<WorldMapController>();
        Assert.False(Find<UIButton>("Level2").isEnabled);
        Assert.Equal(keys + "/2", Find<UILabel>("keyLabel").text);

        Click("sectionLock");
        // With two keys the key button is used, otherwise the gem button; a gem unlock with 20
        // gems leaves 0.
        Click(keys >= 2 ? "unlockButton" : "unlockByGemsButton");

        Assert.Equal(unlocked, Find<UIButton>("Level2").isEnabled);
        Assert.Equal(!unlocked, map.sectionLock.gameObject.activeSelf);
        Assert.Equal(unlocked ? 0 : gems, TempleData.Instance.GetGems());
        Assert.Equal(unlocked ? 0 : 1, PopupLayer.Instance.modelViewList.Count(v => v.name == "PopupNotEnoughDialog(Clone)"));
        // After Restart the unlock must still hold: hasUnlockedSection is 1 only when the unlock
        // succeeded.
        Restart();
        TempleData.Instance.GetGems();
        Assert.Equal(unlocked ? 1 : 0, LevelConfigTable.hasUnlockedSection);
    }

    [Fact]
    public void Level2And3AreLockedUntilLevel1IsPassed()
    {
        StartPrefab("Profabs/WorldMap/LevelSelect");
        // Passing level 2 alone leaves Level2 and Level3 disabled; once level 1 is passed, a newly
        // created select screen enables every button.
        WorldMapManager.Instance.LevelPass(2);
        Assert.Equal(new[] { true, false, false }, new[] { "Level1", "Level2", "Level3" }.Select(n => Find<UIButton>(n).isEnabled));
        WorldMapManager.Instance.LevelPass(1);
        GameObject again = StartPrefab("Profabs/WorldMap/LevelSelect");
        Assert.All(again.GetComponentsInChildren<UIButton>(), b => Assert.True(b.isEnabled));
    }

    [Fact]
    public void TutorialStepsRunOnTapsUntilFinished()
    {
        GameManager game = Start<GameManager>();
        Application.loadedLevelName = "Level01";
        TutorialController tutorial = StartPrefab("Profabs/Tutorial/Tutorial").GetComponent<TutorialController>();
        Func<string> step = () => string.Join(",", tutorial.tutorialParent.transform.Cast<Transform>().Select(t => t.name));

        // While steps show, the game is paused and the box collider under the tutorial is
        // disabled; each tap goes from the Tap step to the Tower step and then to none, after
        // which the game resumes and the collider is enabled again.
        tutorial.StartTutorial();
        Assert.True(game.Paused);
        Assert.False(tutorial.GetComponentInChildren<BoxCollider>().enabled);
        Assert.Equal("Tutorial_Level01_Tap(Clone)", step());
        Input.Tap(Vector2.zero); Engine.Frame();
        Assert.Equal("Tutorial_Level01_Tower(Clone)", step());
        Input.Tap(Vector2.zero); Engine.Frame();
        Assert.Equal("", step());
        Assert.False(game.Paused);
        Assert.True(tutorial.GetComponentInChildren<BoxCollider>().enabled);
    }

    [Fact]
    public void CutSceneIsTappedThroughToTheNextLevel()
    {
        string bundle = Path.Combine(Application.persistentDataPath, "CutSceneAtlas_Android.assetbundle");
        File.WriteAllText(bundle, "bundle");
        // The cutscene bundle is registered in assetBundleAndVersionDic with a file URL and
        // version 1 before the prefab starts, and the third dialogue's sprites are expected to use
        // the CutSceneAtlas atlas.
        LoadAssetBundle.Instance.assetBundleAndVersionDic.Add("CutSceneAtlas_Android.assetbundle", new[] { "file://" + bundle, "1" });
        // Level index 5 is current; after the last panel the cutscene loads index 6.
        Application.loadedLevel = 5;
        CutSceneController cutScene = StartPrefab("Profabs/CutScene/CutScene").GetComponent<CutSceneController>();
        Func<string> shown = () => string.Join(",", cutScene.cutSceneDialugues.Where(d => d.gameObject.activeSelf).Select(d => d.name));
        Engine.Run(0.2f);
        Assert.Equal("Panel1", shown());
        Assert.Equal("CutSceneAtlas", cutScene.cutSceneDialugues[2].cutSceneSprites[0].atlas.name);

        // Each tap moves one panel on: Panel2 and Panel3 show, the fourth tap hides all panels,
        // and 0.1 s later the next level is loaded.
        for (int i = 2; i <= 4; i++)
        {
            Input.Tap(Vector2.zero); Engine.Frame();
            Assert.Equal(i <= 3 ? "Panel" + i : "", shown());
        }
        Engine.Run(0.1f);
        Assert.Equal(6, Application.loadedLevel);
    }

    [Fact]
    public void GameStatusAnswersAfterItsEvents()
    {
        GameStatusManager status = GameStatusManager.Instance;
        // A frame runs after the instance is created and before any event is sent.
        Engine.Frame();
        EventManager events = EventManager.Instance;
        events.dispatchEvent("Message_onEnterLevelMap", "2");
        events.dispatchEvent("Message_onOpenPopupPanel", "Store");
        events.dispatchEvent("Message_SelectTempleItem", "Heroes");
        events.dispatchEvent("Message_onDragTowerCardBegin", 20100);
        // Enter and begin events record the map level, popup panel, temple tab and dragged card
        // id; opening Store does not mark it as closing.
        Assert.True(status.IngameMapLevel(2) && status.chkPopupUIVsual("Store") && status.chkTempleSelectTab("Heroes"));
        Assert.Equal(20100, status.dragingTowerCardId);
        Assert.False(status.chkPanelIsClosing("Store"));

        events.dispatchEvent("Message_onExitLevelMap", null);
        events.dispatchEvent("Message_onEnterTemple", "Temple");
        events.dispatchEvent("Message_onDragTowerCardEnd", null);
        // Exit and end events clear them: map level 2 no longer matches, the drag id returns to
        // -1, and checkMapLevel reports 0 rather than 1.
        Assert.False(status.IngameMapLevel(2));
        Assert.True(status.chkTempleUIVsual("Temple"));
        Assert.Equal(-1, status.dragingTowerCardId);
        Assert.True(status.checkMapLevel(0));
        Assert.False(status.checkMapLevel(1));
        Assert.False(status.isTrainingSkill);
    }
}
