/*
 * Loads the Battle prefab and checks the level's units, their visuals, taps and commands, and the
 * ally towers. StartLevel gives each test a level with a default LevelConfig and no selection,
 * after a tenth of a second of engine time. Tests then act through UnitManager and UnitCommander,
 * or through taps that TapAt aims at world points. UnitCommander.WaitPointCmd,
 * OnWaitPointCmdExecute and AllyTowerConfiger.AllyTowers are static, so their values outlive a
 * test. The tower test puts the list back in a finally block.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The level: units from templates, their visuals, taps and commands, the ally towers.</summary>
public class BattleTests : Scene
{
    static GameManager StartLevel()
    {
        // The level reads this static config. A new LevelConfig gives it default settings.
        WorldMapController.selectLevelConfig = new LevelConfig();
        // The selection is static, so one left over from an earlier test is cleared before the
        // level loads.
        UnitCommander.CancelSelection();
        var level = (GameObject)Object.Instantiate(Resources.Load("Battle"));
        // A tenth of a second of engine time passes before the test inspects the units the level
        // has placed.
        Engine.Run(0.1f);
        return level.GetComponent<GameManager>();
    }

    /// <summary>Taps the screen point where the iso camera sees the world point.</summary>
    static void TapAt(Vector3 world)
    {
        Transform cam = Camera.main.transform;
        // Undoing the camera's rotation expresses the offset from the camera in the camera's own
        // axes; no projection is applied. With the camera at the origin and no rotation, the world
        // point (3, 0, 1) gives (3, 0, 1).
        Input.Tap(Quaternion.Inverse(cam.rotation) * (world - cam.position));
        Engine.Frame();
    }

    static Transform Scene(string name) { return GameObject.Find(name).transform; }

    /// <summary>
    /// The tolerance is a distance of 0.01. The message shows the actual vector when the check
    /// fails.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, actual.ToString()); }

    [Fact]
    public void ChosenHeroesAreSpawnedAndTickedUnlessPausedAndSpentUnitsGo()
    {
        // With this flag false, the level is expected to spawn no unit of type 10200.
        WorldMapManager.Instance.IsZhuSelect = false;
        GameManager game = StartLevel();
        Assert.Null(UnitManager.GetUnitByTypeID(10200));
        Assert.IsType<Wukong>(UnitManager.GetUnitByTypeID(10100));
        Unit monk = UnitManager.GetUnitByTypeID(10500);
        Assert.NotNull(UnitManager.GetVisualOfUnit(monk));

        game.Paused = true;
        float mp = monk.MP;
        Engine.Run(1f);
        // While Paused is true, a second of engine time must leave MP exactly as it was.
        Assert.Equal(mp, monk.MP);
        game.Paused = false;
        Engine.Run(2f);
        // The cast to int truncates, so any MP from 1 up to below 2 passes.
        Assert.Equal(1, (int)monk.MP);
        // The visual shows Lotus1 and hides Lotus0, matching the whole MP of 1.
        Assert.True(Scene("TangSengVisual_1(Clone)").Find("Model/Lotus1").gameObject.activeSelf);
        Assert.False(Scene("TangSengVisual_1(Clone)").Find("Model/Lotus0").gameObject.activeSelf);

        Unit spirit = UnitManager.CreateUnit(50100);
        // The unit is still present at 2.9 s and gone by 3.1 s, so its lifetime ends between those
        // two times.
        Engine.Run(2.9f);
        Assert.Same(spirit, UnitManager.GetUnit(spirit.ID));
        Engine.Run(0.2f);
        Assert.Null(UnitManager.GetUnit(spirit.ID));
    }

    [Fact]
    public void SearchByRadiusCountsOnlyPlacedUnits()
    {
        StartLevel();
        Unit[] near = UnitManager.SearchUnit(Vector3.zero, 1f);
        // Within radius 1 of the origin only the unit of type 10100 is found.
        Assert.Equal(new[] { 10100 }, System.Array.ConvertAll(near, u => u.TypeID));
        // With radius 0 the search returns 4 units, more than radius 1 returns, so zero is not an
        // empty circle.
        Assert.Equal(4, UnitManager.SearchUnit(Vector3.zero, 0f).Length);
        // None of the units in the list lie within 1 of (9, 0, 9), and the search gives null
        // rather than an empty result.
        Assert.Null(UnitManager.SearchUnitInCollection(new List<Unit>(near), new Vector3(9, 0, 9), 1f));
    }

    [Fact]
    public void BuffTintsTheVisualWithItsEffectAndFreezesTheUnitUntilItEnds()
    {
        StartLevel();
        Unit wukong = UnitManager.GetUnitByTypeID(10100);
        IsoRenderer visual = UnitManager.GetVisualOfUnit(wukong).GetComponent<IsoRenderer>();
        UnitManager.ApplyBuffTo(60000, wukong.ID, 0);
        // ID 9999 also gets the buff. The test carries on after this call, so it must not throw.
        UnitManager.ApplyBuffTo(60000, 9999, 0);
        Engine.Frame();
        var ice = new Color(0.5f, 0.8f, 1f, 1f);
        Assert.Equal(ice, visual.CurColor);
        // The same ice tint is on the visual's CurColor and on its renderer's material.
        Assert.Equal(ice, visual.RenderObj.GetComponent<Renderer>().material.color);
        Assert.NotNull(visual.transform.Find("Freeze(Clone)"));

        bool? cast = null;
        UnitCommander.OnWaitPointCmdExecute = sure => cast = sure;
        TapAt(wukong.Position);
        UnitCommander.WaitPointCmd = wukong.skillCaster.commandSkills[1];
        TapAt(new Vector3(3, 0, 0));
        // A frozen unit cannot cast: the callback reports false, and the state stays "frozen".
        Assert.False(cast);
        Assert.Equal("frozen", wukong.LogicState);

        Engine.Run(2f);
        Assert.Equal(Color.white, visual.CurColor);
        // The tint is gone at 2 s. The Freeze effect child must also be gone 0.6 s later.
        Engine.Run(0.6f);
        Assert.Null(visual.transform.Find("Freeze(Clone)"));

        // A visual with no renderer of its own and a move decal missing still follows its unit.
        var plain = new GameObject("PlainVisual").AddComponent<UnitVisual>();
        plain.unit = wukong;
        // A showMask of 1 with no decal set is the missing move decal that the visual has to cope
        // with.
        plain.moveModifiers = new List<MoveVisualInfo> { new MoveVisualInfo { showMask = 1 } };
        Assert.DoesNotContain("Exception", Console(() => Engine.Run(0.1f)));
        Near(wukong.Position, plain.transform.position);
    }

    [Fact]
    public void TapSelectsAUnitOrATowerWithItsRangeAndTheHudIsNotTheField()
    {
        UnitCommander commander = StartLevel().GetComponent<UnitCommander>();
        Unit wukong = UnitManager.GetUnitByTypeID(10100);
        TapAt(wukong.Position);
        Engine.Frame();
        Assert.Same(wukong, UnitCommander.Selection);
        Assert.True(commander.PickedDecal.gameObject.activeSelf);
        // A plain unit shows only the picked decal, not the range decal.
        Assert.False(commander.RangeDecal.gameObject.activeSelf);

        Tower tower = (Tower)UnitManager.CreateUnit(20100);
        Engine.Frame();
        TapAt(tower.Position);
        Engine.Frame();
        Assert.Same(tower, UnitCommander.Selection);
        Assert.True(commander.RangeDecal.gameObject.activeSelf);
        // For a tower, the range decal is shown and scaled to (3, 3, 1).
        Assert.Equal(new Vector3(3, 3, 1), commander.RangeDecal.localScale);

        // This raw screen point is expected to leave the tower selected. The test name counts it
        // as the HUD, not the field.
        Input.Tap(new Vector2(7, -7));
        Engine.Frame();
        Assert.Same(tower, UnitCommander.Selection);

        var rock = new GameObject("Rock");
        rock.AddComponent<SphereCollider>().radius = 0.5f;
        rock.transform.position = new Vector3(-4, 0, 4);
        TapAt(rock.transform.position);
        // Tapping a collider that belongs to no unit clears the selection.
        Assert.Null(UnitCommander.Selection);
    }

    [Fact]
    public void MoveCommandWalksTheSelectionToTheTappedGroundInsideTheNavMap()
    {
        StartLevel();
        Unit wukong = UnitManager.GetUnitByTypeID(10100);
        TapAt(wukong.Position);
        TapAt(new Vector3(3, 0, 1));
        // The first tap selects, and the second, on ground, leaves a TapMark.
        Assert.NotNull(GameObject.Find("TapMark(Clone)"));
        Engine.Run(1f);
        Assert.Equal("walk", wukong.Animation);
        Engine.Run(1f);
        Near(new Vector3(3, 0, 1), wukong.Position);
        Assert.Equal("idle", wukong.Animation);
        // The unit is idle near the target, and its visual sits exactly on the unit's position.
        Assert.Equal(wukong.Position, UnitManager.GetVisualOfUnit(wukong).transform.position);

        TapAt(new Vector3(30, 0, 1));
        // (30, 0, 1) lies outside the nav map, so an invalid mark appears and the unit stays near
        // (3, 0, 1).
        Assert.NotNull(GameObject.Find("TapInvalid(Clone)"));
        Engine.Run(1f);
        Near(new Vector3(3, 0, 1), wukong.Position);
    }

    [Fact]
    public void PointSkillSpendsMpAndSpawnsItsUnitAtTheTappedPoint()
    {
        StartLevel();
        Unit wukong = UnitManager.GetUnitByTypeID(10100);
        bool? cast = null;
        UnitCommander.OnWaitPointCmdExecute = sure => cast = sure;
        TapAt(wukong.Position);
        float mp = wukong.MP;
        UnitCommander.WaitPointCmd = wukong.skillCaster.commandSkills[1];
        TapAt(new Vector3(-3, 0, 2));
        // A successful cast reports true and clears the waiting point command.
        Assert.True(cast);
        Assert.Null(UnitCommander.WaitPointCmd);
        // The range allows up to one point of MP gained back during the frames of the taps, around
        // a cost of 20.
        Assert.InRange(wukong.MP, mp - 20f, mp - 19f);
        Unit spirit = UnitManager.GetUnitByTypeID(50100);
        Assert.IsType<Spirit>(spirit);
        Near(new Vector3(-3, 0, 2), spirit.Position);

        var rock = new GameObject("Rock");
        rock.AddComponent<SphereCollider>().radius = 0.5f;
        rock.transform.position = new Vector3(-4, 0, 4);
        UnitCommander.WaitPointCmd = wukong.skillCaster.commandSkills[1];
        TapAt(rock.transform.position);
        // Even when the tap lands on the rock's collider, the spawned unit is placed at the rock's
        // position.
        Near(new Vector3(-4, 0, 4), UnitManager.SearchUnit(new Vector3(-4, 0, 4), 0.1f)[0].Position);

        wukong.MP = 5f;
        // With 5 MP the cast is refused, and no MP is taken.
        Assert.False(wukong.skillCaster.UseCmd(wukong.skillCaster.commandSkills[1], Vector3.zero));
        Assert.Equal(5f, wukong.MP);
    }

    [Fact]
    public void PigsyShowsABaoziWhileEating()
    {
        StartLevel();
        Unit pigsy = UnitManager.GetUnitByTypeID(10200);
        Assert.IsType<Pigsy>(pigsy);
        Transform baozi = Scene("PigsyVisual_1(Clone)").Find("Model/Baozi");
        pigsy.Animation = "eat";
        // The Baozi child follows the animation within 0.2 s: shown while eating, hidden again
        // when idle.
        Engine.Run(0.2f);
        Assert.True(baozi.gameObject.activeSelf);
        pigsy.Animation = "idle";
        Engine.Run(0.2f);
        Assert.False(baozi.gameObject.activeSelf);
    }

    [Fact]
    public void AllyTowersAreBuiltFromTheLevelUpTableUpToTheBuilderSkills()
    {
        StartLevel();
        // Unit 20000 lists builder skills 40200 and 40300.
        Assert.Equal(new[] { 40200, 40300 }, UnitManager.GetOrigProps(20000).GetProp<int[]>(UnitProperty.CommandSkills, false));
        var levelUp = (LevelUpAllyTable)Configurations.Instance.GetTabelByTabelType(ConfigType.LevelUpAllyTable);
        Props builder = UnitManager.GetOrigProps(40300);
        Assert.Equal(23500, builder.GetProp<int>(UnitProperty.SpawnUnit, false));
        // The builder's cost is taken from the level-up table entry of the tower it spawns.
        Assert.Equal(levelUp.allTableDic[23500].curBuildCost, builder.GetProp<float>(UnitProperty.SkillCost, false));
        Assert.Equal(2, ((Tower)UnitManager.CreateUnit(23500)).level);

        List<int> chosen = AllyTowerConfiger.AllyTowers;
        AllyTowerConfiger.AllyTowers = new List<int>();
        try
        {
            AllyTowerConfiger.InitTowers();
            // With no ally towers chosen, InitTowers leaves 20000 with no CommandSkills.
            Assert.False(UnitManager.GetOrigProps(20000).HaveProp(UnitProperty.CommandSkills, false));
        }
        finally { AllyTowerConfiger.AllyTowers = chosen; }
    }
}
