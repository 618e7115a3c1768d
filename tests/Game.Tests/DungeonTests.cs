/*
 * Drives a dungeon run through the Play host and checks the board after scripted taps, clicks and
 * waits. Board builds each scenario: it plays into a level, pauses and resumes, and reads the
 * saved game.txt. It then rewrites the tile, npc, position and stock entries, restarts the host
 * and continues, so every test starts from a known layout. The small helpers convert between child
 * indices, grid points and spawned Character objects, and read private GameManager counters by
 * name through Play.Field. The tests assert positions, HP, stocks, stun timers and save-file
 * contents after each action.
 */
using System.IO;
using System.Linq;
using Gamelogic.Grids;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a dungeon from the host: moving, melee, abilities, the enemies' turn and chests.
/// Cells are the board's child indices: 6 (0,2) is the start; in row y the cells run x ascending,
/// so 7 is (1,2), 13 (0,3), 21 (0,4), 30 (0,5), 39 (0,6).
/// </summary>
public class DungeonTests
{
    /// <summary>
    /// Starts a run from the host and saves it (pause), rewrites the saved board and continues it
    /// in a fresh program, as a player's edited save would: every cell plain floor except the lava
    /// and closed chests given, the hero on cell player, and the enemies given as "cell:type" (1
    /// HP) or "cell;type;hp;stunned;stunTimer;spawnTimer". tags are further "tag=value" lines.
    /// </summary>
    static Play Board(int player, string enemies = "", string lava = "", string chests = "", params string[] tags)
    {
        var play = new Play();
        // These clicks reach a running level, and pause then leaves game.txt in SaveFolder, which
        // the next lines read and rewrite.
        play.Do("click PressNewGame", "click PressRecommendTrainingNo", "click PressPlayNewGame", "wait 1",
            "click PressChooseLoadOutContinue", "wait 1", "click PressStartOnDungeon", "wait 2", "pause", "resume");
        string file = Path.Combine(play.SaveFolder, "game.txt");
        // Each line is split at its first '=' into key and value, so a value that itself holds '='
        // keeps it; a repeated key would make ToDictionary throw.
        var lines = File.ReadAllLines(file).ToDictionary(l => l.Split('=')[0], l => l.Substring(l.IndexOf('=') + 1));
        // All 88 tiles are overwritten, so no tile state from the generated level survives. Only
        // the first field (lava) and the fifth (closed chest) depend on the lists; for lava "13
        // 14", tile 13 becomes "True;False;False;0;False;True".
        for (int i = 0; i < 88; i++)
        {
            lines["saveTile" + i] = $"{Cells(lava).Contains(i)};False;False;0;{Cells(chests).Contains(i)};True";
        }
        // Slots npc0 to npc19 are all written, and slots past the given enemies get an empty
        // entry, so the level's own enemies are cleared.
        string[] npcs = enemies.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < 20; i++)
        {
            string[] e = i < npcs.Length ? npcs[i].Split(':') : null;
            // "cell:type" expands with 1 HP and no stun: "85:1" gives "True;85;1;1;False;0;0". An
            // entry without ':' is copied whole after "True;": "20;1;1;True;9;0" gives
            // "True;20;1;1;True;9;0".
            lines["npc" + i] = e == null ? "False;0;0;0;False;0;0" : "True;" + (e.Length == 1 ? e[0] : $"{e[0]};{e[1]};1;False;0;0");
        }
        lines["PlayerPosition"] = "" + player;
        // The default stocks come first, so a test tag with the same key overrides them;
        // AssertReward measures rewards against these defaults.
        foreach (string tag in new[] { "numberOfKnives=3", "numberOfBolts=3", "numberOfGrenadesHE=1", "numberOfGrenadesStun=1" }.Concat(tags))
        {
            lines[tag.Split('=')[0]] = tag.Split('=')[1];
        }
        File.WriteAllLines(file, lines.Select(l => l.Key + "=" + l.Value));
        // The continued game in the restarted host loads the edited file, not the level that was
        // paused.
        play = play.Restart();
        play.Do("click PressContinueButton", "wait 1.2");
        return play;
    }

    /// <summary>
    /// Parses space-separated cell indices; an empty string gives an empty array, so no cell
    /// matches.
    /// </summary>
    static int[] Cells(string list) => list.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();

    /// <summary>
    /// Cells are the generator's children by index, which is the numbering every test uses.
    /// </summary>
    static WalkableNodeCell Cell(Play play, int index) => play.Generator.transform.GetChild(index).GetComponent<WalkableNodeCell>();

    /// <summary>
    /// Maps a grid point back to that child index through the cell's numberInGrid.
    /// </summary>
    static int Index(Play play, FlatHexPoint point) => ((Component)play.Generator.GetGrid()[point]).GetComponent<WalkableNodeCell>().numberInGrid;

    static int PlayerCell(Play play) => Index(play, play.Player.currentPositionCell);

    /// <summary>The spawned enemy on the cell, or null.</summary>
    static Character Enemy(Play play, int index)
    {
        FlatHexPoint p = Cell(play, index).myFlatHexPoint;
        return play.Generator.HasEnemyInPointAndSpawned(p) ? play.Generator.ReturnEnemyNPCinPoint(p).GetComponent<Character>() : null;
    }

    /// <summary>
    /// Reads the private NpcList and keeps only characters whose hasSpawn is set.
    /// </summary>
    static Character[] Enemies(Play play) =>
        Play.Field<System.Collections.Generic.List<GameObject>>(play.Generator, "NpcList").Select(n => n.GetComponent<Character>()).Where(c => c.hasSpawn).ToArray();

    /// <summary>
    /// Reads a private int of the GameManager by name, such as numberOfKnives or jumpCooldown.
    /// </summary>
    static int Stock(Play play, string field) => Play.Field<int>(play.Manager, field);

    [Fact]
    public void MoveTakesOneStepAroundLavaWhileEnemiesLiveThenWalksTheWholeWay()
    {
        // Lava on 13 and 14 blocks the straight way. While the warrior on 85 lives, the tap on 21
        // moves the hero only one step, to 12, and costs one move point: 100 to 99.
        var play = Board(6, "85:1", lava: "13 14");
        play.Do("tap 21", "wait 1");
        Assert.Equal(12, PlayerCell(play));
        Assert.Equal(99, play.Player.GetCurrentNumberOfMovesScore());
        // The enemies' turn has moved the warrior off 85.
        Assert.Null(Enemy(play, 85));
        Assert.True(play.Generator.CanPlayerMove());

        // The last enemy is killed directly, outside a turn, so the next tap walks the whole path
        // to 30. Three steps take the moves from 99 to 96, and occupancy leaves 21 and marks 30.
        Enemies(play)[0].GetHitFrom(play.Manager.Player1, 1, 2);
        play.Do("tap 30", "wait 2");
        Assert.Equal(30, PlayerCell(play));
        Assert.Equal(96, play.Player.GetCurrentNumberOfMovesScore());
        Assert.False(Cell(play, 21).isOcupied);
        Assert.True(Cell(play, 30).isOcupied);
    }

    [Fact]
    public void MeleeKillsTheEnemyTappedAndTheSidesAndChargeHitWhileMoving()
    {
        // Warriors on 7 and 21 and a witch on 12 all border 13. With charge attack, stepping onto
        // 13 kills all three, and the hero's HP falls from 3 to 2.
        var play = Board(6, "7:1 12:3 21:1 14:1", tags: "hasChargeAttack=True");
        play.Do("tap 13", "wait 1.5");
        Assert.Equal(13, PlayerCell(play));
        Assert.Null(Enemy(play, 7));
        Assert.Null(Enemy(play, 12));
        Assert.Null(Enemy(play, 21));
        Assert.Equal(2, play.Player.healthPoints);

        Character warrior = Enemy(play, 14);
        // A tap on an adjacent enemy is melee: the hero stays on 13, and the warrior's body, blood
        // and freed cell are checked.
        play.Do("tap 14", "wait 1");
        Assert.Null(Enemy(play, 14));
        Assert.Equal(0, warrior.healthPoints);
        Assert.False(warrior.characterMainSprite.activeSelf);
        Assert.True(warrior.demonBodyPart1.activeSelf || warrior.demonBodyPart3.activeSelf);
        Assert.True(Cell(play, 14).bloodGround.activeSelf);
        Assert.False(Cell(play, 14).isOcupied);
        Assert.Equal(13, PlayerCell(play));
        // Type 1 kills (7, 21, 14) and the type 3 kill (12) are counted apart in the save: 3 and
        // 1.
        Assert.Contains("demonsKilled=3", play.SaveFile);
        Assert.Contains("witchesKilled=1", play.SaveFile);
    }

    [Fact]
    public void EachAbilityMarksItsCellsAndATapOnAMarkedCellUsesIt()
    {
        // All but the two warriors on 15 and 16 stay stunned for the whole test.
        var play = Board(6, "15:1 16:1 20;1;1;True;9;0 30;1;1;True;9;0 24;1;1;True;9;0 85;1;1;True;9;0");
        // The stun grenade marks 15 but not 7, and the screen text lists the target on 15.
        play.Do("click PressStunGrenade");
        Assert.True(Cell(play, 15).gameTargetsPlayer.activeSelf);
        Assert.False(Cell(play, 7).gameTargetsPlayer.activeSelf);
        Assert.Contains("15:E1:1+", play.Screen());
        // One throw on 15 stuns both the enemy there and the one on 16, and uses the only stun
        // grenade.
        play.Do("tap 15", "wait 1.5");
        Assert.True(Enemy(play, 15).IsStunned() && Enemy(play, 16).IsStunned());
        Assert.Equal(0, Stock(play, "numberOfGrenadesStun"));
        Assert.False(Cell(play, 15).gameTargetsPlayer.activeSelf);

        // Escape drops the knife selection, so the tap on 20 afterwards marks nothing.
        play.Do("click PressKnives", "key Escape", "tap 20", "wait 1");
        Assert.False(Cell(play, 20).gameTargetsPlayer.activeSelf);
        // A tap on 30 with knives selected throws nothing: both enemies live and all 3 knives
        // remain.
        play.Do("click PressKnives", "tap 30", "wait 1");
        Assert.NotNull(Enemy(play, 20));
        Assert.NotNull(Enemy(play, 30));
        Assert.Equal(3, Stock(play, "numberOfKnives"));
        // The knives are still selected, so this tap on 20 throws one: the enemy dies and the
        // stock goes from 3 to 2.
        play.Do("tap 20", "wait 1.5");
        Assert.Null(Enemy(play, 20));
        Assert.Equal(2, Stock(play, "numberOfKnives"));

        // The second crossbow press cancels the first, so the tap on 30 fires nothing. The press
        // after it selects again, and the shot kills the enemy and uses a bolt: 3 to 2.
        play.Do("click PressCrossbow", "click PressCrossbow", "tap 30", "wait 1");
        Assert.NotNull(Enemy(play, 30));
        play.Do("click PressCrossbow", "tap 30", "wait 1.5");
        Assert.Null(Enemy(play, 30));
        Assert.Equal(2, Stock(play, "numberOfBolts"));

        // The holy grenade thrown on 23 kills the enemies on 15, 16 and 24 together.
        play.Do("click PressHolyGrenade", "tap 23", "wait 1.5");
        Assert.Null(Enemy(play, 15));
        Assert.Null(Enemy(play, 16));
        Assert.Null(Enemy(play, 24));
        Assert.Equal(0, Stock(play, "numberOfGrenadesHE"));

        // The jump lands on 21 and sets a cooldown of 5. While it runs, pressing jump leaves no
        // ability selected.
        play.Do("click PressJump", "tap 21", "wait 1.5");
        Assert.Equal(21, PlayerCell(play));
        Assert.Equal(5, Stock(play, "jumpCooldown"));
        play.Do("click PressJump");
        Assert.False(play.Manager.hasAbilitySelected);
    }

    [Fact]
    public void EnemiesActByTypeAfterEachPlayerAction()
    {
        // Archer 5 (on 7's line), witch 20, warrior 14 next to 7 and 85 far off, riser 70 and
        // demon master 24 with their timers ready, warrior 8 stunned.
        var play = Board(6, "5:2 20:3 14:1 85:1 70;4;1;False;0;2 24;5;1;False;0;2 8;1;1;True;9;0",
            tags: new[] { "hasAngelShield=True", "PlayerHealth=9", "PlayerMaxHealth=9" });
        // One step to 7 gives the enemies a turn. HP falls from 9 to 7, the angel shield's
        // cooldown becomes 5, the far warrior leaves 85, and the stunned warrior's timer drops
        // from 9 to 8.
        play.Do("tap 7", "wait 1.5");
        Assert.Equal(7, PlayerCell(play));
        Assert.Equal(7, play.Player.healthPoints);
        Assert.Equal(5, play.Manager.GetMagicShieldCooldown());
        Assert.Null(Enemy(play, 85));
        Assert.Equal(8, Enemy(play, 8).GetStunTimer());
        // Single also checks that exactly one spawn mark and one fire mark exist after the turn;
        // the fire mark lies next to the hero.
        WalkableNodeCell spawn = Enumerable.Range(0, 88).Select(i => Cell(play, i)).Single(c => c.GetHasPentaOfSpawn());
        WalkableNodeCell fire = Enumerable.Range(0, 88).Select(i => Cell(play, i)).Single(c => c.GetHasPentaOfFire());
        Assert.Contains(fire.myFlatHexPoint, play.Generator.GetGrid().GetNeighbors(play.Player.currentPositionCell));

        // Attacking 8 gives another enemies' turn. HP falls from 7 to 3, the fire mark is gone, a
        // type 1 enemy stands on the spawn mark, and the hero can still move.
        play.Do("tap 8", "wait 1.5");
        Assert.Equal(3, play.Player.healthPoints);
        Assert.False(fire.GetHasPentaOfFire());
        Assert.Equal(1, Enemy(play, spawn.numberInGrid).typeOfCharacter);
        Assert.True(play.Generator.CanPlayerMove());
    }

    [Fact]
    public void ArcherAndWitchMakeForTheNearestFreeCellOfTheirRangeWhenTheFirstIsBlocked()
    {
        // Lava on 21, the first cell of the archer's range round the hero on 6: the archer on 22
        // steps towards 8, the nearest free one.
        var play = Board(5, "22:2", lava: "21 30");
        play.Do("tap 6", "wait 2");
        // ?. gives null when no enemy is on 15, so the Equal with 2 fails instead of throwing.
        Assert.Equal(2, Enemy(play, 15)?.typeOfCharacter);
        // A chest on 9, the first cell of the witch's range round the hero on 24: the witch on 4
        // steps towards 17.
        play = Board(33, "4:3", chests: "9");
        play.Do("tap 24", "wait 2");
        Assert.Equal(3, Enemy(play, 10)?.typeOfCharacter);
    }

    [Fact]
    public void AChestNextToThePlayerOpensWithoutATurnAndAFarOneIsWalkedTo()
    {
        var play = Board(6, "85:1", chests: "7 30");
        // Opening an adjacent chest takes no turn: the enemy on 85 has not moved and the moves
        // stay at 100.
        play.Do("tap 7", "wait 1");
        Assert.False(Cell(play, 7).isClose);
        Assert.NotNull(Enemy(play, 85));
        Assert.Equal(100, play.Player.GetCurrentNumberOfMovesScore());
        AssertReward(play, play.Manager.ChestInfoText.GetComponent<UnityEngine.UI.Text>().text, 1);

        // With an enemy alive each tap moves one step. Two taps bring the hero to 21 with the
        // chest on 30 still closed; the third tap opens it from 21 without moving.
        play.Do("tap 30", "wait 1", "tap 30", "wait 1");
        Assert.Equal(21, PlayerCell(play));
        Assert.True(Cell(play, 30).isClose);
        play.Do("tap 30", "wait 1");
        Assert.False(Cell(play, 30).isClose);
        Assert.Equal(21, PlayerCell(play));
        // n is 2 because rewards add up over both chests.
        AssertReward(play, play.Manager.ChestInfoText.GetComponent<UnityEngine.UI.Text>().text, 2);
    }

    [Fact]
    public void TapsOnLavaOrAnEnemyOutOfReachDoNothingAndWalksGoRoundThemAndChests()
    {
        var play = Board(6, "30;1;1;True;9;0", lava: "13 21", chests: "7");
        // Taps on the two lava cells and on the stunned enemy on 30, which is not adjacent, do
        // nothing. The hero stays, the moves stay at 100, and no turn passes, so the stun stays 9.
        play.Do("tap 13", "wait 1", "tap 21", "wait 1", "tap 30", "wait 1");
        Assert.Equal(6, PlayerCell(play));
        Assert.Equal(100, play.Player.GetCurrentNumberOfMovesScore());
        Assert.Equal(9, Enemy(play, 30).GetStunTimer());
        // The walk to 39 must avoid the lava on 13 and 21 and the chest on 7. It goes one step to
        // 12 because an enemy lives, and that turn ticks the stun from 9 to 8.
        play.Do("tap 39", "wait 1");
        Assert.Equal(12, PlayerCell(play));
        Assert.Equal(8, Enemy(play, 30).GetStunTimer());
    }

    [Fact]
    public void AJumpKillLeavesTheHerosCellOccupied()
    {
        // The archer on 0 has no way out but over the cell the hero lands on.
        var play = Board(3, "1:1 0:2", lava: "5 6", tags: "hasJumpKill=True");
        // With lava on 5 and 6, the jump kill onto 1 leaves the hero there. The cell stays
        // occupied and the archer on 0 is the only enemy left.
        play.Do("click PressJump", "tap 1", "wait 1.5");
        Assert.Equal(1, PlayerCell(play));
        Assert.True(Cell(play, 1).isOcupied);
        Assert.Equal(2, Enemy(play, 0).typeOfCharacter);
        Assert.Equal(Enemy(play, 0), Enemies(play).Single());
    }

    [Fact]
    public void SkillsWidenTheAbilities()
    {
        // 21 and 39 lie on the hero's northern line, 40 next to 39; all stay stunned.
        var play = Board(6, "21;1;1;True;9;0 39;1;1;True;9;0 40;1;1;True;9;0 85;1;1;True;9;0",
            tags: new[] { "hasKniveTraining=True", "hasUnstoppableBolt=True", "hasAngelsWings=True", "hasSmashingJump=True", "hasEndurance=True" });
        // With knife training the marks reach 30 but not 39.
        play.Do("click PressKnives");
        Assert.True(Cell(play, 30).gameTargetsPlayer.activeSelf);
        Assert.False(Cell(play, 39).gameTargetsPlayer.activeSelf);
        // The unstoppable bolt shot at 21 also kills the enemy on 39 beyond it. The enemy on 40
        // only has its stun ticked from 9 to 8.
        play.Do("click PressCrossbow", "tap 21", "wait 1.5");
        Assert.Null(Enemy(play, 21));
        Assert.Null(Enemy(play, 39));
        Assert.Equal(8, Enemy(play, 40).GetStunTimer());

        // With these skills the jump marks 39 but not 48.
        play.Do("click PressJump");
        Assert.True(Cell(play, 39).gameTargetsPlayer.activeSelf);
        Assert.False(Cell(play, 48).gameTargetsPlayer.activeSelf);
        play.Do("tap 39", "wait 1.5");
        Assert.Equal(39, PlayerCell(play));
        // The cooldown here is 4, where the test without these skills gets 5. Landing next to 40
        // frees that enemy of its stun.
        Assert.Equal(4, Stock(play, "jumpCooldown"));
        Assert.False(Enemy(play, 40).IsStunned());
        Assert.Equal(3, play.Player.healthPoints);
    }

    [Fact]
    public void AStunGrenadeHoldsAnEnemyForFourTurnsAndABossForTwo()
    {
        // The boss is given as a full field list: type 6 with 10 HP, not stunned.
        var play = Board(6, "15:1 16;6;10;False;0;0", tags: new[] { "PlayerHealth=9", "PlayerMaxHealth=9" });
        Character warrior = Enemy(play, 15), boss = Enemy(play, 16);
        play.Do("click PressStunGrenade", "tap 15", "wait 1.5");
        // Timers read (3, 1) after the throw's turn and (2, 0) after the next. The hero shuttles
        // between 5 and 6 to pass turns, and each enemy moves only on the turn after its timer
        // reaches 0.
        Assert.Equal((3, 1), (warrior.GetStunTimer(), boss.GetStunTimer()));
        play.Do("tap 5", "wait 1.5");
        Assert.Equal((2, 0), (warrior.GetStunTimer(), boss.GetStunTimer()));
        Assert.False(boss.IsStunned());
        Assert.Equal(16, Index(play, boss.currentPositionCell));
        play.Do("tap 6", "wait 2");
        Assert.NotEqual(16, Index(play, boss.currentPositionCell));
        play.Do("tap 5", "wait 2");
        Assert.False(warrior.IsStunned());
        Assert.Equal(15, Index(play, warrior.currentPositionCell));
        play.Do("tap 6", "wait 2");
        Assert.NotEqual(15, Index(play, warrior.currentPositionCell));
    }

    [Fact]
    public void TheHolyShieldBlocksAnArrowAndItsBeamKillsTheArcher()
    {
        var play = Board(6, "5:2 85;1;1;True;9;0", tags: new[] { "hasShield=True", "hasHolyShield=True" });
        Character archer = Enemy(play, 5);
        // The step to 7 gives the archer on 5 its turn. The holy shield blocks the shot, so HP
        // stays 3, the block is saved, and the archer dies with body part 5 showing its death
        // sprite 12.
        play.Do("tap 7", "wait 1.5");
        Assert.Equal(3, play.Player.healthPoints);
        Assert.Contains("shieldBlocks=1", play.SaveFile);
        Assert.Null(Enemy(play, 5));
        Assert.Same(archer.demonsMeleeDeathSprites[12], archer.demonBodyPart5.GetComponent<SpriteRenderer>().sprite);
    }

    /// <summary>
    /// The chest's message names the stock that grew, and n rewards have come in all (3 bolts or
    /// knives, or 1 grenade each, from the 3, 3, 1, 1 that Board gives).
    /// </summary>
    static void AssertReward(Play play, string message, int n)
    {
        var stock = new[] { ("Bolts", "numberOfBolts", 3), ("Knives", "numberOfKnives", 3), ("Holy", "numberOfGrenadesHE", 1), ("Stun", "numberOfGrenadesStun", 1) };
        // Each reward adds one base amount: 3 for bolts and knives, 1 for grenades. (stock - base)
        // / base therefore counts rewards of each kind; knives at 9 give (9 - 3) / 3 = 2.
        Assert.Equal(n, stock.Sum(s => (Stock(play, s.Item2) - s.Item3) / s.Item3));
        // Single fails when the message names no stock or more than one.
        var named = stock.Single(s => message.Contains(s.Item1));
        Assert.True(Stock(play, named.Item2) > named.Item3);
    }
}
