/*
 * Plays whole levels through the Play host and checks the rules they rest on. NewRun is the shared
 * command script into level 1. Kill ends enemies directly with a heavy hit, FinishFirstLevel then
 * steps onto entrance cell 81, and ContinueOnLevel saves in the skills panel, edits currentLevel
 * in game.txt and reloads it in a new Play on the same folder. LevelRuleTests sets private
 * GameManager fields by reflection to reach a state without playing up to it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Gamelogic.Grids;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 6-9 of playing a dungeon: level end and skills, the boss level and victory, death and
/// retry, and the range preview; then the rules they rest on.
/// </summary>
public class LevelTests
{
    /// <summary>
    /// Shared with LevelRuleTests. The death test splices a pack click in after the fifth command,
    /// between the first wait 1 and PressChooseLoadOutContinue.
    /// </summary>
    internal static readonly string[] NewRun =
    {
        "wait 8", "click PressNewGame", "click PressRecommendTrainingNo", "click PressPlayNewGame", "wait 1",
        "click PressChooseLoadOutContinue", "wait 1", "click PressStartOnDungeon", "wait 2",
    };

    static List<Character> Enemies(Play play) =>
        Play.Field<List<GameObject>>(play.Generator, "NpcList").Select(n => n.GetComponent<Character>()).Where(c => c.hasSpawn).ToList();

    static int Cell(Play play, FlatHexPoint p) => play.Generator.GetGrid()[p].GetComponent<WalkableNodeCell>().numberInGrid;

    static WalkableNodeCell At(Play play, int index) => play.Generator.transform.GetChild(index).GetComponent<WalkableNodeCell>();

    static void Kill(Play play, IEnumerable<Character> enemies)
    {
        // ToList takes a snapshot before any hit, and 30 damage is well over the boss's 10 HP, so
        // one hit each ends every enemy.
        foreach (Character e in enemies.ToList()) e.GetHitFrom(play.Player.gameObject, 30, 1);
        play.Do("wait 3");
    }

    /// <summary>Ends level 1 with no enemy left; the run then stands in the skills panel of level 2.</summary>
    static Play FinishFirstLevel(Play play)
    {
        Kill(play, Enemies(play));
        // 81 is the entrance; with no enemy left one tap walks the whole way there.
        return play.Do("tap 81", "wait 4");
    }

    /// <summary>A save made in the skills panel, edited to the given level, continued after a restart.</summary>
    static Play ContinueOnLevel(int level)
    {
        var first = FinishFirstLevel(new Play().Do(NewRun)).Do("pause");
        string game = Path.Combine(first.SaveFolder, "game.txt");
        // A plain text replace, so the save must read currentLevel=2, which finishing level 1
        // ensures.
        File.WriteAllText(game, File.ReadAllText(game).Replace("currentLevel=2", "currentLevel=" + level));
        // The new Play reads the edited save from the same folder; continuing it leaves the skills
        // panel into the edited level.
        return new Play("loading", first.SaveFolder).Do("wait 8", "click PressContinueButton", "wait 2", "click PressContinuePlayingDungeon", "wait 2");
    }

    [Fact]
    public void EntranceScoresTheLevelThenSkillsAreBoughtAndTheNextLevelIsBuilt()
    {
        var play = new Play().Do(NewRun);
        Kill(play, Enemies(play));
        play.Do("tap 81", "wait 4");
        Character player = play.Player;
        // The score is 100 plus the moves left plus the time counter plus 100. With 91 moves left
        // that is 191 plus the counter.
        Assert.Equal(100 + player.GetCurrentNumberOfMovesScore() + play.Generator.GetDungeonTimeCounter() + 100, play.Manager.GetCurrentScore());
        Assert.Equal(91, player.GetCurrentNumberOfMovesScore());
        Assert.Equal(2, play.Manager.GetCurrentDungeonLevel());
        Assert.True(play.Manager.SkillsPanel.activeSelf);
        Assert.Contains("experiencePointsShow: \"XP: 1\"", play.Screen());

        // Skill 6 spends the single XP and shows its icon. The second learn is refused for lack of
        // XP, so hasKniveTraining stays false.
        play.Do("click SelectSkill 6", "click PressLearnSkill", "click SelectSkill 7", "click PressLearnSkill");
        string screen = play.Screen();
        Assert.Contains("ChargeIconShow", screen);
        Assert.Contains("SkillPanelInfoText: \"Not enough Experience Points (XP)\"", screen);
        Assert.Contains("XP 0", screen);
        Assert.False(Play.Field<bool>(play.Manager, "hasKniveTraining"));

        play.Do("click PressContinuePlayingDungeon", "wait 3");
        Assert.False(play.Manager.SkillsPanel.activeSelf);
        // Level 2 brings four type 1 enemies and resets the hero to 6 with 100 moves.
        Assert.Equal(new[] { 1, 1, 1, 1 }, Enemies(play).Select(e => e.typeOfCharacter));
        Assert.True(At(play, 81).isEntrance);
        Assert.Equal(6, Cell(play, player.currentPositionCell));
        Assert.InRange(play.Generator.GetDungeonTimeCounter(), 116, 119);
        Assert.Equal(100, player.GetCurrentNumberOfMovesScore());
    }

    [Fact]
    public void BossDeathPlacesTheEndingRayAndSteppingOnItWinsTheDungeon()
    {
        var play = ContinueOnLevel(23);
        List<Character> enemies = Enemies(play);
        Character boss = enemies.Single(e => e.typeOfCharacter == 6);
        // The boss is type 6 on 74 with 10 HP, shown as ten heart images; four other enemies stand
        // on 59, 67, 72 and 73.
        Assert.Equal(74, Cell(play, boss.currentPositionCell));
        Assert.Equal(10, boss.healthPoints);
        Assert.Equal(new[] { 59, 67, 72, 73 }, enemies.Where(e => e != boss).Select(e => Cell(play, e.currentPositionCell)).OrderBy(i => i));
        Assert.Contains("Boss1HealthHolder: " + string.Join(" ", Enumerable.Repeat("image spritesHearts0", 10)) + "\n", play.Screen());

        Kill(play, enemies);
        Assert.False(play.Manager.Boss1HealthHolder.activeSelf);
        // After the boss dies, 57 becomes the ending cell with its ray shown.
        Assert.True(At(play, 57).isEnding);
        Assert.True(At(play, 57).AngelRayWin.activeSelf);
        // The score is taken before stepping onto 57. The submission, the win panel and score1
        // must all match it, so the winning step adds nothing.
        int score = play.Manager.GetCurrentScore();
        play.Do("tap 57", "wait 5");
        Assert.Contains($"SubmitScoreById LEADERBOARD_ID_DUNGEON_1 {score}", play.Output.ToString());
        string screen = play.Screen();
        Assert.Contains("WinPanel: \"Baal is dead, you returned home as a hero.\" \"V I C T O R Y\"", screen);
        Assert.Contains($"newScoreShow1: \"Score: {score}\"", screen);
        Assert.Contains("hasDungeon1Done=True", play.SaveFile);
        Assert.Contains("hasSavedGame=False", play.SaveFile);
        Assert.Contains($"score1={score}", play.SaveFile);

        // After the win, the menu shows the best score and victorySprites[1] on the dungeon's
        // icon.
        play.Do("click ContinueAfterWin", "wait 2", "click PressNewGame");
        screen = play.Screen();
        Assert.DoesNotContain("WinPanel", screen);
        Assert.Contains("ButtonNewGame", screen);
        Assert.Contains($"Dungeon1BestScore: \"Score: {score}\"", screen);
        Assert.Same(play.Manager.victorySprites[1], play.Manager.Dungeon1Victory.GetComponent<Image>().sprite);
    }

    [Fact]
    public void DeathShowsTheLosePanelKeepsTheBestScoreAndRetryStartsLevelOneWithTheLoadout()
    {
        // PressIncreasePack 0 during the loadout raises the bolts, which the screen then shows as
        // 3.
        var play = new Play().Do(NewRun.Take(5).Concat(new[] { "click PressIncreasePack 0" }).Concat(NewRun.Skip(5)).ToArray());
        Assert.Contains("bolts 3", play.Screen());
        FinishFirstLevel(play).Do("click SelectSkill 6", "click PressLearnSkill", "click PressContinuePlayingDungeon", "wait 3");
        int score = play.Manager.GetCurrentScore();
        // 3 damage takes the hero from full HP to dead.
        play.Player.GetHitFrom(Enemies(play)[0].gameObject, 3, 1);
        play.Do("wait 2");
        string screen = play.Screen();
        // On a first death the best score equals this run's score. The save is cleared, so
        // Continue is disabled.
        Assert.Contains($"LosePanel: \"Score: {score}\" \"Your best: {score}\"", screen);
        Assert.Contains($"score1={score}", play.SaveFile);
        Assert.Contains("hasSavedGame=False", play.SaveFile);
        Assert.False(play.Manager.ButtonContinue.GetComponent<Button>().interactable);

        play.Do("click Retry", "wait 2");
        screen = play.Screen();
        Assert.Contains("LoadoutPanel", screen);
        // Retry goes back to level 1 with HP 3/3 and score 0. It keeps the loadout's bolts but
        // drops the learned charge attack.
        Assert.Contains("level 1 | HP 3/3 XP 0 score 0", screen);
        Assert.Contains("bolts 3", screen);
        Assert.False(Play.Field<bool>(play.Manager, "hasChargeAttack"));
        Assert.Equal(3, Enemies(play).Count);
        play.Do("click PressChooseLoadOutContinue", "click PressStartOnDungeon", "wait 1");
        play.Player.GetHitFrom(Enemies(play)[0].gameObject, 3, 1);
        play.Do("wait 2");
        // A second death with score 0 keeps the earlier best, both on screen and in score1.
        Assert.Contains($"LosePanel: \"Score: 0\" \"Your best: {score}\"", play.Screen());
        Assert.Contains($"score1={score}", play.SaveFile);

        play.Do("click ContinueAfterWin", "wait 2");
        screen = play.Screen();
        Assert.DoesNotContain("LosePanel", screen);
        Assert.Contains("ButtonContinue: (not interactable)", screen);
        Assert.Contains("ButtonNewGame", screen);
    }

    [Fact]
    public void PressingAnEnemyMarksTheCellsItCanHitUntilReleased()
    {
        var play = new Play().Do(NewRun);
        bool[] Marked() => Enumerable.Range(0, 88).Select(i => At(play, i).gameTargets.activeSelf).ToArray();
        int[] MarkedCells() => Enumerable.Range(0, 88).Where(i => Marked()[i]).ToArray();
        Character imp = Enemies(play)[0];
        int at = Cell(play, imp.currentPositionCell);
        play.Do("press " + at);
        // For a melee enemy the marks are its neighbours minus lava cells.
        var expected = play.Generator.GetGrid().GetNeighbors(imp.currentPositionCell).Where(p => !play.Generator.GetGrid()[p].GetComponent<WalkableNodeCell>().isLava).Select(p => Cell(play, p)).OrderBy(i => i);
        Assert.Equal(expected, MarkedCells());
        play.Do("release " + at);
        Assert.Empty(MarkedCells());

        // An archer (type 2) spawned on 39 marks its ranged set instead. Pressing 38 afterwards
        // leaves no cell marked.
        play.Generator.SpawnEnemyAt(2, 39);
        play.Do("press 39");
        Assert.Equal(new[] { 6, 10, 13, 16, 21, 23, 36, 37, 41, 42, 43, 55, 57, 63, 66, 70 }, MarkedCells());
        play.Do("press 38");
        Assert.Empty(MarkedCells());
    }
}

public class LevelRuleTests
{
    static readonly System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;

    /// <summary>
    /// GetField returns null for an unknown or non-private name, and SetValue on it then throws.
    /// </summary>
    static void Set(object owner, string field, object value) => owner.GetType().GetField(field, Private).SetValue(owner, value);

    [Fact]
    public void AChestLevelKeepsAWalkablePathFromStartToEntrance()
    {
        var play = new Play();
        GameGenerator generator = play.Generator;
        // These two private fields decide which generator path runs, with no play needed.
        Set(play.Manager, "dungeonChoosen", 1);
        Set(play.Manager, "currentDungeonLevel", 5);
        // This seed walls the start in with lava and the chest on cell 2.
        UnityEngine.Random.InitState(1769);
        generator.GenerateDungeon2AccordingToLevel();
        Assert.Single(Enumerable.Range(0, 88), c => generator.transform.GetChild(c).GetComponent<WalkableNodeCell>().isChest);
        // A* with unit costs, treating a cell as walkable if it is the entrance or neither lava
        // nor chest. A null path would mean the start is walled in.
        var path = Algorithms.AStar(generator.GetGrid(), generator.transform.GetChild(6).GetComponent<WalkableNodeCell>().myFlatHexPoint,
            generator.transform.GetChild(81).GetComponent<WalkableNodeCell>().myFlatHexPoint, (a, b) => 1f,
            cell => { var c = cell.GetComponent<WalkableNodeCell>(); return c.isEntrance || (!c.isLava && !c.isChest); }, (a, b) => 1f);
        Assert.NotNull(path);
    }

    [Fact]
    public void EachSkillCostsItsPriceAndHolyShieldAndWingsNeedTheirPrerequisite()
    {
        var play = new Play().Do(LevelTests.NewRun);
        GameManager manager = play.Manager;
        int XP() => Play.Field<int>(manager, "currentExperiencePoints");
        void Learn(int skill, int xp)
        {
            Set(manager, "currentExperiencePoints", xp);
            play.Do("click SelectSkill " + skill, "click PressLearnSkill");
        }
        // Skills 14 and 16 are refused at 3 XP for missing prerequisites, and the XP is not spent.
        Learn(14, 3);
        Assert.Equal(3, XP());
        Assert.Equal("Requires Shield", manager.SkillPanelInfoText.GetComponent<Text>().text);
        Learn(16, 3);
        Assert.Equal(3, XP());
        Assert.Equal("Requires Long Jump skill", manager.SkillPanelInfoText.GetComponent<Text>().text);

        play.Player.healthPoints = 1;
        for (int skill = 0; skill < 19; skill++)
        {
            // Skills 0 to 8 cost 1, 9 to 13 cost 2 and 14 to 18 cost 3. Skill 14, for example, is
            // refused at 2 XP and sold at 3.
            int price = skill < 9 ? 1 : skill < 14 ? 2 : 3;
            Learn(skill, price - 1);
            Assert.True(price - 1 == XP(), $"skill {skill} was sold under its price");
            Learn(skill, price);
            Assert.True(0 == XP(), $"skill {skill} was not sold for {price} XP");
        }
        string screen = play.Screen();
        // After buying everything from 1 HP, the screen shows HP 4/4 and the stocks unchanged from
        // the loadout.
        Assert.Contains("HP 4/4 XP 0", screen);
        Assert.Contains("bolts 3 knives 3 holy 1 stun 1", screen);
        foreach (string skill in new[] { "hasChargeAttack", "hasKniveTraining", "hasLongJump", "hasSmashingJump", "hasUnstoppableBolt", "hasShield", "hasEndurance", "hasDemonSlayer", "hasHolyShield", "hasDemonKiller", "hasAngelsWings", "hasJumpKill", "hasAngelShield" })
            Assert.True(Play.Field<bool>(manager, skill), skill);
        // Skill 6 is already owned, so learning it again with 1 XP spends nothing.
        Learn(6, 1);
        Assert.Equal(1, XP());
    }
}
