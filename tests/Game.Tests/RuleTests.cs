/*
 * Checks single game rules directly, one at a time. Some tests click through the host commands;
 * others bypass the UI by calling private GameGenerator methods and reading or changing its
 * private lists through reflection. The cases cover options on a fresh install, the dungeon
 * countdown across save and continue, the training jump counter, how far lava spreads, and a witch
 * whose move has no cell in range.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Gamelogic.Grids;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Rules the jobs rest on: options on a fresh install, the countdown, training counters, lava depth, the witch's move.</summary>
public class RuleTests
{
    /// <summary>
    /// Uses the default dungeon with no loadout packs taken.
    /// </summary>
    static Play StartDungeon(Play play) => play.Do("click PressNewGame", "click PressRecommendTrainingNo", "click PressPlayNewGame", "wait 1",
        "click PressChooseLoadOutContinue", "wait 1", "click PressStartOnDungeon", "wait 1");

    /// <summary>
    /// Only non-public instance methods are searched, so a wrong name makes GetMethod return null
    /// and the call throws.
    /// </summary>
    static object Call(object owner, string method, params object[] args) =>
        owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);

    [Fact]
    public void OptionsOpenOnAFreshInstall()
    {
        var play = new Play().Do("click OpenOptionsFromMenu");
        Assert.DoesNotContain("Exception", play.Output.ToString());
        Assert.True(play.Manager.isFullScreenToogler3.GetComponent<Toggle>().isOn);
        play = StartDungeon(new Play()).Do("click PressOptionsButton");
        Assert.DoesNotContain("Exception", play.Output.ToString());
    }

    [Fact]
    public void CountdownDropsOneASecondAfterStartAndContinue()
    {
        var play = StartDungeon(new Play());
        int start = play.Generator.GetDungeonTimeCounter();
        play.Do("wait 10");
        Assert.Equal(start - 10, play.Generator.GetDungeonTimeCounter());
        // Continue has to restart the countdown as well, not only restore its value.
        play.Do("click PressOptionsButton", "click PressSaveAndQuitToMenu", "wait 2", "click PressContinueButton", "wait 1.5");
        start = play.Generator.GetDungeonTimeCounter();
        play.Do("wait 10");
        Assert.Equal(start - 10, play.Generator.GetDungeonTimeCounter());
    }

    [Fact]
    public void TrainingStageTwoClearsTheJumpCount()
    {
        var play = new Play();
        play.Manager.tutjump = 1;
        play.Do("click GoToDungeonTraining2", "wait 2");
        Assert.Equal(0, play.Manager.tutjump);
    }

    [Fact]
    public void LavaSpreadsAtMostThreeStepsFromItsRoot()
    {
        var play = new Play();
        FlatHexGrid<SpriteCell> grid = play.Generator.GetGrid();
        var root = new FlatHexPoint(2, 5);
        // Lava spread is random, so 300 runs from a cleared grid sample many shapes. Every lava
        // cell must lie within three hex steps of (2,5).
        for (int trial = 0; trial < 300; trial++)
        {
            foreach (FlatHexPoint p in grid) grid[p].GetComponent<WalkableNodeCell>().isLava = false;
            Call(play.Generator, "ExpandTileRamifications", root, 3, 1);
            foreach (FlatHexPoint p in grid.Where(p => grid[p].GetComponent<WalkableNodeCell>().isLava))
            {
                Assert.True(p.DistanceFrom(root) <= 3, $"lava at {p}, {p.DistanceFrom(root)} steps from its root");
            }
        }
    }

    [Fact]
    public void WitchWithNoCellInRangeStillEndsItsMove()
    {
        var play = StartDungeon(new Play());
        var witch = Play.Field<List<GameObject>>(play.Generator, "NpcList")[0].GetComponent<Character>();
        FlatHexPoint start = witch.currentPositionCell;
        // With a ranged point present and the warlock list emptied, the witch has no cell to shoot
        // from, yet it must still move exactly one step.
        Play.Field<List<FlatHexPoint>>(play.Generator, "PlayerRangedListPoint").Add(new FlatHexPoint(0, 5));
        Play.Field<List<FlatHexPoint>>(play.Generator, "PlayerRangedWarlockListPoint").Clear();
        Call(play.Generator, "MoveNPCWarlock", witch.gameObject);
        play.Do("wait 1");
        Assert.Equal(1, witch.currentPositionCell.DistanceFrom(start));
    }
}
