/*
 * Drives the game through the host's command runner in Play and checks the title screen, new game,
 * loadout, options, save and continue, training and the Google Play and social buttons. Most tests
 * either seed a save folder with main.txt lines before the game loads, or click through to a
 * running dungeon with NewRun. They then assert on panels, reflected private fields of GameManager
 * and GameGenerator, the rendered screen text and the console lines the host printed. Restart
 * starts a new Play on the same folder, so whatever the game wrote to main.txt is what the next
 * start reads back.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Title screen, new game, loadout, options, save and continue, training, Google Play.</summary>
public class MenuTests
{
    /// <summary>A run started on a save folder that already holds these main.txt lines.</summary>
    static Play WithSave(params string[] mainLines)
    {
        // Each seeded run gets its own temporary folder, so one test's save lines cannot reach
        // another test.
        string folder = Directory.CreateTempSubdirectory("game-test").FullName;
        // The file is written before Play is constructed because the game reads main.txt when its
        // scene loads.
        File.WriteAllLines(Path.Combine(folder, "main.txt"), mainLines);
        return new Play(saveFolder: folder);
    }

    /// <summary>
    /// Each loadout entry is a pack index clicked once. For example, NewRun(play, 2, "1", "2")
    /// picks dungeon 2 and adds one pack each of indices 1 and 2. The waits let each panel change
    /// finish before the next click lands.
    /// </summary>
    static Play NewRun(Play play, int dungeon, params string[] loadout)
    {
        play.Do("click PressNewGame", "click PressRecommendTrainingNo", "click SelectDungeon " + dungeon, "click PressPlayNewGame", "wait 1");
        play.Do(loadout.Select(pack => "click PressIncreasePack " + pack).ToArray());
        return play.Do("click PressChooseLoadOutContinue", "wait 1", "click PressStartOnDungeon", "wait 1");
    }

    /// <summary>
    /// Play.Field looks up public and non-public instance fields, so it can read either kind.
    /// </summary>
    static T Private<T>(object owner, string name) => Play.Field<T>(owner, name);

    /// <summary>
    /// Only non-public instance fields are searched, so a public or misspelled name makes GetField
    /// return null and the call throws.
    /// </summary>
    static void SetPrivate(object owner, string name, object value) =>
        owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value);

    static bool Interactable(GameObject g) => g.GetComponent<Button>().interactable;

    /// <summary>
    /// A task counts as ticked only when its first child's image shows the check-mark sprite at
    /// index 1.
    /// </summary>
    static bool Ticked(Play play, GameObject task) =>
        task.transform.GetChild(0).GetComponent<Image>().sprite == play.Manager.CheckMarkSprites[1];

    /// <summary>
    /// The save file is read fresh on each call, and carriage returns are stripped so CRLF files
    /// still match. Because "=" is appended to the tag, "score" would not match a line
    /// "score2=345", while tag "score2" returns "345". First throws when no line carries the tag.
    /// </summary>
    static string Tag(Play play, string tag) =>
        play.SaveFile.Split('\n').Select(l => l.TrimEnd('\r')).First(l => l.StartsWith(tag + "=")).Substring(tag.Length + 1);

    /// <summary>
    /// Only NPCs that have actually spawned are counted, so unspawned entries in NpcList are left
    /// out of the counts and snapshots.
    /// </summary>
    static List<Character> Enemies(Play play) =>
        Play.Field<List<GameObject>>(play.Generator, "NpcList").Select(n => n.GetComponent<Character>()).Where(c => c.hasSpawn).ToList();

    [Fact]
    public void ExitPanelOpensFromButtonOrEscapeAndEscapeClosesTheOpenMenuPanelFirst()
    {
        var play = new Play();
        var m = play.Manager;
        play.Do("click PressExitButton");
        Assert.True(m.ExitPanel.activeSelf);
        play.Do("click PressNoExit", "wait 0.5");
        Assert.False(m.ExitPanel.activeSelf);
        Assert.True(Interactable(m.ButtonNewGame));

        // With the options panel open, Escape closes that panel instead of opening the exit
        // prompt.
        play.Do("click OpenOptionsFromMenu", "key Escape");
        Assert.False(m.OptionsGameMenu.activeSelf);
        Assert.False(m.ExitPanel.activeSelf);
        // The wait after Escape lets the new-game panel finish closing before its state is
        // asserted.
        play.Do("click PressNewGame", "click PressRecommendTrainingNo", "wait 0.5", "key Escape", "wait 0.6");
        Assert.False(m.NewGamePanel.activeSelf);
        Assert.False(m.ExitPanel.activeSelf);

        // With no menu panel open, Escape falls through to the exit prompt.
        play.Do("key Escape");
        Assert.True(m.ExitPanel.activeSelf);
        // Quitting is observed through the host's printed line and through the quitRequested flag
        // that Play resets to false at construction.
        Assert.Contains("Application.Quit", play.Do("click PressYesExit").Output.ToString());
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void FirstNewGameRecommendsTrainingThenTheDungeonPanelShowsScoresVictoriesAndBoostTooltips()
    {
        // The seeded save has dungeon 2 done with best score 345 but no alreadyPlayed line, so
        // this counts as a first new game.
        var play = WithSave("hasDungeon2Done=True", "score2=345");
        var m = play.Manager;
        play.Do("click PressNewGame");
        Assert.True(m.RecommendTrainingPanel.activeSelf);
        Assert.False(m.NewGamePanel.activeSelf);
        // The first New Game click already writes alreadyPlayed=True to the save.
        Assert.Equal("True", Tag(play, "alreadyPlayed"));

        play.Do("click PressRecommendTrainingNo", "click SelectDungeon 2", "click MouseHoverBoost 1");
        string screen = play.Screen();
        Assert.Contains("Dungeon2BestScore: \"Score: 345\"", screen);
        Assert.Contains("StartBoostTooltipPanel: \"+1 Loadout point / Starts with +1 HP\"", screen);
        // Only dungeon 2 shows the victory sprite, matching the single hasDungeon2Done line.
        Assert.Equal(new[] { false, true, false }, new[] { m.Dungeon1Victory, m.Dungeon2Victory, m.Dungeon3Victory }.Select(v => v.GetComponent<Image>().sprite == m.victorySprites[1]));
        Assert.Equal(2, m.GetDungeonChoosen());
        // Dungeon 3's panel is expected in grey (90/255 on each channel) while dungeon 1 keeps
        // white.
        Assert.Equal(new Color(90f / 255f, 90f / 255f, 90f / 255f), m.Dungeon3Panel.GetComponent<Image>().color);
        Assert.Equal(Color.white, m.Dungeon1Panel.GetComponent<Image>().color);

        play.Do("click MouseStopHoverBoost", "click PressBackFromNewGame", "wait 0.6");
        Assert.False(m.StartBoostTooltipPanel.activeSelf);
        Assert.False(m.NewGamePanel.activeSelf);
        // Because alreadyPlayed is now set, the second New Game skips the training recommendation.
        play.Do("click PressNewGame");
        Assert.False(m.RecommendTrainingPanel.activeSelf);
        Assert.True(m.NewGamePanel.activeSelf);
    }

    [Fact]
    public void LoadoutGivesBonusPointsAndStartFreesThePlayerInTheChosenDungeonWithItsCountdown()
    {
        var play = WithSave("hasDungeon1Done=True", "hasDungeon3Done=True");
        var m = play.Manager;
        play.Do("click PressNewGame", "click PressRecommendTrainingNo", "click SelectDungeon 1", "click PressPlayNewGame", "wait 1");
        // With dungeons 1 and 3 done the budget reads 8. A fresh save shows 5, as the options test
        // checks, and a save with only dungeon 2 done shows 6.
        Assert.Contains("<color=#FF7900FF>8</color>", m.RemainingLoadoutPointsShow.GetComponent<Text>().text);
        // Pack 0 gives three bolts and pack 3 one stun grenade, which is what the counts asserted
        // below reflect.
        play.Do("click PressIncreasePack 0", "click PressIncreasePack 3", "click PressChooseLoadOutContinue", "wait 1");
        Assert.False(m.LoadoutPanel.activeSelf);
        Assert.Equal("Reach level 23 and defeat Malphas.", m.IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text);
        // The player stays locked out of actions until the intro's start button is pressed.
        Assert.False(Private<bool>(play.Generator, "playerCanAction"));

        play.Do("click PressStartOnDungeon");
        Assert.True(Private<bool>(play.Generator, "playerCanAction"));
        Assert.Equal((1, 1, 1), (m.GetDungeonChoosen(), m.GetCurrentDungeonLevel(), Private<int>(m, "currentExperiencePoints")));
        Assert.Equal((3, 1), (Private<int>(m, "numberOfBolts"), Private<int>(m, "numberOfGrenadesStun")));
        Assert.Equal(4, Enemies(play).Count(e => e.typeOfCharacter == 1));
        play.Do("wait 3");
        // Three seconds after start the countdown reads 117, which means it began at 120 if it
        // drops one per second.
        Assert.Equal(117, play.Generator.GetDungeonTimeCounter());
    }

    [Fact]
    public void OptionsPauseInputAndSaveAndQuitLeadsToAContinueOfTheSameRun()
    {
        var play = NewRun(new Play(), 0, "0");
        var m = play.Manager;
        // While the options panel is open the tap on 7 is swallowed, and the player stays on
        // (0,2).
        play.Do("key Escape", "tap 7", "wait 1");
        Assert.True(m.OptionsPanel.activeSelf);
        Assert.Equal(new Gamelogic.Grids.FlatHexPoint(0, 2), play.Player.currentPositionCell);
        // Once back in the game the same tap moves the player to (1,2).
        play.Do("click PressBackToGame", "tap 7", "wait 2");
        Assert.False(m.OptionsPanel.activeSelf);
        Assert.Equal(new Gamelogic.Grids.FlatHexPoint(1, 2), play.Player.currentPositionCell);
        // The board section of the rendered screen is kept so it can be compared after Continue.
        string board = play.Screen().Split("== board")[1];

        // Save and quit must return to the title with Continue enabled.
        play.Do("click PressOptionsButton", "click PressSaveAndQuitToMenu", "wait 1.5");
        Assert.True(m.ButtonNewGame.activeSelf);
        Assert.False(m.GameplayUIHolder.activeSelf);
        Assert.True(Interactable(m.ButtonContinue));
        // Training stage 2, left from its options panel, lays lava that the saved board lacks.
        play.Do("click PressPlayTraining", "wait 1.5");
        // This is the stage-one route used in the training test, which ends in training stage 2.
        foreach (int cell in new[] { 13, 21, 30, 39, 48, 57, 48, 49, 49, 49, 57, 66, 74, 81 }) play.Do("tap " + cell, "wait 1");
        play.Do("wait 1", "key Escape", "click ContinueAfterWin", "wait 1.5");
        // Continue has to restore the saved run and not the training board visited since.
        play.Do("click PressContinueButton", "wait 1.2");
        Assert.Equal(board, play.Screen().Split("== board")[1]);
        // On every one of the 88 cells, the lava flag must agree with both the light and the smoke
        // effects being active.
        Assert.All(Enumerable.Range(0, 88).Select(i => play.Generator.transform.GetChild(i).GetComponent<WalkableNodeCell>()),
            c => Assert.Equal(c.isLava, c.LightFromLava.activeSelf && c.SmokeFromLava.activeSelf));
        Assert.True(Private<bool>(play.Generator, "playerCanAction"));
    }

    [Fact]
    public void TrainingTicksEveryTaskAcrossBothStagesThenReturnsToTheTitle()
    {
        var play = new Play();
        var m = play.Manager;
        play.Do("click PressPlayTraining", "wait 1.5");
        Assert.True(m.Tutorial1.activeSelf);
        // Training places four dummies of character type 9.
        Assert.Equal(4, Enemies(play).Count(e => e.typeOfCharacter == 9));
        // Escape inside training opens the training's own options panel and not the dungeon one.
        play.Do("key Escape");
        Assert.True(m.OptionsPanelTraining.activeSelf);
        Assert.False(m.OptionsPanel.activeSelf);
        play.Do("click PressBackToGame");

        // Up the middle column to (0,7), then back and forth between the dummies on 56 and 49
        // (two double side attacks), then three frontal attacks on 49.
        foreach (int cell in new[] { 13, 21, 30, 39, 48, 57, 48, 49, 49, 49 }) play.Do("tap " + cell, "wait 1");
        Assert.True(new[] { m.Tutorial1FrontalAttacksLeft, m.Tutorial1SideAttackLeft, m.Tutorial1DoubleAttackLeft }.All(t => Ticked(play, t)));
        // Walking to 81 after the stage-one tasks moves on to stage 2.
        foreach (int cell in new[] { 57, 66, 74, 81 }) play.Do("tap " + cell, "wait 1");
        play.Do("wait 1");
        Assert.Equal("Training 2", m.CurrentLevelShow.GetComponent<Text>().text);
        // Stage 2 hands out three bolts, three knives and two of each grenade, enough for the
        // three throws of each and the two rounds of grenades below.
        Assert.Equal(new[] { 3, 3, 2, 2 }, new[] { "numberOfBolts", "numberOfKnives", "numberOfGrenadesHE", "numberOfGrenadesStun" }.Select(f => Private<int>(m, f)));

        // Bolts from 6 and knives from 7 at the dummy on 9, both grenades on it, then a jump
        // from 31 over the lava onto 49.
        for (int i = 0; i < 3; i++) play.Do("click PressCrossbow", "tap 9", "wait 2");
        // The knives are thrown from cell 7, so the player steps there first.
        play.Do("tap 7", "wait 1");
        for (int i = 0; i < 3; i++) play.Do("click PressKnives", "tap 9", "wait 2");
        for (int i = 0; i < 2; i++) play.Do("click PressHolyGrenade", "tap 9", "wait 3", "click PressStunGrenade", "tap 9", "wait 3");
        play.Do("tap 14", "wait 1", "tap 22", "wait 1", "tap 31", "wait 1", "click PressJump", "tap 49", "wait 3");
        Assert.True(new[] { m.Tutorial2Crossbow, m.Tutorial2Knives, m.Tutorial2HolyGrenade, m.Tutorial2StunGrenade, m.Tutorial2Jump }.All(t => Ticked(play, t)));
        foreach (int cell in new[] { 57, 66, 74, 81 }) play.Do("tap " + cell, "wait 1");
        play.Do("wait 1");
        Assert.True(m.EndOfTrainingPanel.activeSelf);
        // Finishing training must ask Google Play to unlock the training achievement.
        Assert.Contains("UnlockAchievementById ACHIEVEMENT_ID_TRAINING_DONE", play.Output.ToString());

        play.Do("click ContinueAfterWin", "wait 1.5");
        Assert.False(m.IsTrainingDungeon());
        Assert.True(m.ButtonNewGame.activeSelf && m.ButtonTutorial.activeSelf);
        Assert.False(m.GameplayUIHolder.activeSelf || m.EndOfTrainingPanel.activeSelf);
    }

    [Fact]
    public void OptionsShowTheSavedValuesAndTheyAndTheLanguageAreAppliedAgainAtTheNextStart()
    {
        var play = new Play();
        // Set only changes a control's value; the click that follows runs the handler that applies
        // and saves it. Copy 3 of each control is the one the title-screen options use.
        play.Do("click OpenOptionsFromMenu", "set SoundFXSlider3 0.25", "click SoundFXSlider3Change", "set AmbientSoundSlider3 0.5", "click AmbientFXSlider3Change",
            "set MusicSlider3 0.75", "click MusicFXSlide3Change", "set isFullScreenToogler3 false", "click FullScreenChange3", "click SetLanguage 2", "click CloseOptionsFromMenu");
        // Full screen changes right away, before any restart.
        Assert.False(Screen.fullScreen);

        play = play.Restart();
        var m = play.Manager;
        // Volumes are applied again at start, before the options panel is ever opened.
        Assert.Equal((0.25f, 0.5f, 0.75f), (m.charge2Audio.volume, m.lavaAmbientAudio.volume, m.hardLevelsMusic.volume));
        play.Do("click OpenOptionsFromMenu");
        // All three copies of each control must show the saved values, not only copy 3, which was
        // edited.
        foreach (int i in new[] { 1, 2, 3 })
        {
            // Type.GetField with only a name finds public fields only, so these controls must be
            // public on GameManager.
            Assert.False(((GameObject)typeof(GameManager).GetField("isFullScreenToogler" + i).GetValue(m)).GetComponent<Toggle>().isOn);
            Assert.Equal(new[] { 0.25f, 0.5f, 0.75f }, new[] { "SoundFXSlider", "AmbientSoundSlider", "MusicSlider" }
                .Select(s => ((GameObject)typeof(GameManager).GetField(s + i).GetValue(m)).GetComponent<Slider>().value));
        }
        play.Do("click CloseOptionsFromMenu", "click PressNewGame", "click PressRecommendTrainingNo", "click PressPlayNewGame", "wait 1");
        // Language 2 gives these texts, and a fresh save still has 5 loadout points.
        Assert.Equal("Puntos restantes: <color=#FF7900FF>5</color>", m.RemainingLoadoutPointsShow.GetComponent<Text>().text);
        Assert.Equal("Nivel 1", m.CurrentLevelShow.GetComponent<Text>().text);
    }

    [Fact]
    public void LeaderboardAchievementAndSocialButtonsReachTheirTargets()
    {
        var play = new Play();
        // Leaderboard indices 0, 1 and 2 are expected to open jump-kill, victories and score, in
        // that order.
        play.Do("click PressLeaderboard 0", "click PressLeaderboard 1", "click PressLeaderboard 2", "click PressOpenLeaderboardsAll",
            "click PressAchievements", "click PressOpenFacebook", "click PressOpenTwitter");
        // Only lines printed by GooglePlayManager or Application are kept, in the order the
        // buttons were pressed.
        Assert.Equal(new[]
        {
            "GooglePlayManager.ShowLeaderBoardById LEADERBOARD_ID_JUMP_KILL",
            "GooglePlayManager.ShowLeaderBoardById LEADERBOARD_ID_VICTORIES",
            "GooglePlayManager.ShowLeaderBoardById LEADERBOARD_ID_SCORE",
            "GooglePlayManager.ShowLeaderBoardsUI",
            "GooglePlayManager.ShowAchievementsUI",
            "Application.OpenURL https://www.facebook.com/examplestudio",
            "Application.OpenURL https://www.instagram.com/examplestudio",
        }, play.Output.ToString().Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith("GooglePlayManager") || l.StartsWith("Application")));
    }

    // ---- rules the jobs rest on ----

    [Fact]
    public void LoadoutPointsStayWithinZeroAndTheBudgetAndButtonsFollowTheCounts()
    {
        // With only dungeon 2 done the loadout budget is 6.
        var play = WithSave("hasDungeon2Done=True");
        var m = play.Manager;
        // No dungeon is selected here, so the default choice is used.
        play.Do("click PressNewGame", "click PressRecommendTrainingNo", "click PressPlayNewGame", "wait 1");
        // This array mirrors the number of packs taken per index, and Check derives every expected
        // count from it.
        int[] packs = new int[4];
        void Check()
        {
            int left = 6 - packs.Sum();
            Assert.Equal(left, Private<int>(m, "remainingLoadoutPoints"));
            // Bolt and knife packs add three each; the two grenade packs add one each.
            Assert.Equal(new[] { 3 * packs[0], 3 * packs[1], packs[2], packs[3] },
                new[] { "numberOfBolts", "numberOfKnives", "numberOfGrenadesHE", "numberOfGrenadesStun" }.Select(f => Private<int>(m, f)));
            for (int i = 0; i < 4; i++)
            {
                // Increase buttons stay enabled only while points remain, and each decrease button
                // only while its own pack count is above zero.
                Assert.Equal(left > 0, Interactable(m.IncreaseLoadoutButtons[i]));
                Assert.Equal(packs[i] > 0, Interactable(m.DecreaseLoadoutButtons[i]));
            }
        }
        Check();
        // The six increases end at packs [1,1,3,1], which sums to 6. The last click leaves 0
        // points and disables every increase button.
        foreach (int pack in new[] { 2, 2, 0, 3, 1, 2 })
        {
            play.Do("click PressIncreasePack " + pack);
            packs[pack]++;
            Check();
        }
        // These decreases undo the increases exactly, returning every pack to 0 and the budget to
        // 6.
        foreach (int pack in new[] { 2, 0, 2, 3, 1, 2 })
        {
            play.Do("click PressDecreasePack " + pack);
            packs[pack]--;
            Check();
        }
    }

    [Fact]
    public void EverySavedFieldOfTheRunComesBackAfterAnAutosaveAndARestart()
    {
        // Dungeon 2 with one knife pack and one HE grenade pack.
        var play = NewRun(new Play(), 2, "1", "2");
        var m = play.Manager;
        play.Do("tap 7", "wait 2");
        // The parity of the name length gives a mix of true and false values, so a flag restored
        // to its default would show up. For example, hasShield (9 letters) becomes false and
        // hasEndurance (12) becomes true.
        foreach (string skill in new[] { "hasChargeAttack", "hasKniveTraining", "hasSmashingJump", "hasLongJump", "hasUnstoppableBolt", "hasShield", "hasEndurance",
            "hasDemonSlayer", "hasHolyShield", "hasDemonKiller", "hasAngelsWings", "hasJumpKill", "hasAngelShield" })
            SetPrivate(m, skill, skill.Length % 2 == 0);
        // These values differ from what a new run starts with, so restoring them proves they were
        // saved.
        SetPrivate(m, "currentExperiencePoints", 4);
        SetPrivate(m, "numberOfBolts", 2);
        m.SetCurrentScore(321);
        play.Player.maxHealthPoints = 5;
        play.Player.healthPoints = 4;
        m.UpdatePlayerHealth();
        // The angel shield is raised, then broken, and the jump is used: a turn later both
        // cooldowns run and show.
        play.Player.ActivateShield();
        play.Player.DesactivateShield();
        m.SetUseJump();
        // This move spends a turn so the shield and jump cooldowns start counting down.
        play.Do("tap 8", "wait 2");
        var cells = play.Generator.transform;
        // Cell 30 gets an explosive pentagram whose timer is 1.
        cells.GetChild(30).GetComponent<WalkableNodeCell>().SetExplosivePentagram();
        cells.GetChild(30).GetComponent<WalkableNodeCell>().SetPentaOfFireTimer(1);
        // Cell 23 becomes a closed chest and cell 24 an open one, and both are made unwalkable.
        foreach (int i in new[] { 23, 24 })
        {
            var chest = cells.GetChild(i).GetComponent<WalkableNodeCell>();
            chest.isChest = true;
            chest.isClose = i == 23;
            chest.isWalkable = false;
        }
        // The first spawned enemy is stunned for two turns, with its effect shown and 3 health.
        var enemy = Enemies(play)[0];
        enemy.SetIsStunned(true);
        enemy.SetStunTimer(2);
        enemy.characterStunEffect.SetActive(true);
        enemy.healthPoints = 3;

        // The cell, chest and enemy changes above come after the last move, so the save that
        // Continue reads has to be written on this pause.
        play.Do("pause");
        string before = State(play);
        int time = play.Generator.GetDungeonTimeCounter();
        play = play.Restart();
        play.Do("click PressContinueButton", "wait 1.2");
        // Comparing line arrays makes a failure point to the single field or cell that differs.
        Assert.Equal(before.Split('\n'), State(play).Split('\n'));
        Assert.Equal(time, play.Generator.GetDungeonTimeCounter());
        play.Do("wait 2");
        // After Continue the countdown keeps running, one second per second.
        Assert.Equal(time - 2, play.Generator.GetDungeonTimeCounter());
    }

    /// <summary>Everything of a run that a save should keep, one line each.</summary>
    static string State(Play play)
    {
        // Builds a run snapshot for comparison: header lines, selected GameManager fields, spawned
        // enemies, and one line per cell for the 88 cells.
        var m = play.Manager;
        var p = play.Player;
        var lines = new List<string>
        {
            $"dungeon {m.GetDungeonChoosen()} level {m.GetCurrentDungeonLevel()} score {m.GetCurrentScore()} training {m.IsTrainingDungeon()}",
            $"player {p.currentPositionCell} {p.healthPoints}/{p.maxHealthPoints} hit {p.GetCurrentBeingHitScore()} moves {p.GetCurrentNumberOfMovesScore()}",
            $"shield {m.MagicShieldCooldownShow.activeInHierarchy} {m.MagicShieldCooldownShow.transform.GetChild(1).GetComponent<Text>().text}",
            $"hearts {m.playerHealthHearts.Count(h => h.activeSelf)} jump {m.ButtonJump.transform.GetChild(2).GetComponent<Text>().text}",
        };
        // && binds tighter than ||. This keeps int "number" fields except loadout counters, bool
        // "has" fields except dungeon-done flags, every field ending in Cooldown, and
        // currentExperiencePoints.
        lines.AddRange(typeof(GameManager).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
            .Where(f => f.FieldType == typeof(int) && f.Name.StartsWith("number") && !f.Name.Contains("Loadout") || f.FieldType == typeof(bool) && f.Name.StartsWith("has") && !f.Name.Contains("Done") || f.Name.EndsWith("Cooldown") || f.Name == "currentExperiencePoints")
            .Select(f => f.Name + "=" + f.GetValue(m)));
        lines.AddRange(Enemies(play).Select(e => $"enemy {e.typeOfCharacter} {e.currentPositionCell} {e.healthPoints} {e.IsStunned()} {e.GetStunTimer()} {e.GetSpawnDemonTimer()} {e.characterStunEffect.activeSelf}"));
        for (int i = 0; i < 88; i++)
        {
            var c = play.Generator.transform.GetChild(i).GetComponent<WalkableNodeCell>();
            lines.Add($"cell {i} {c.isLava} {c.isEnding} {c.isEntrance} {c.GetHasPentaOfFire()} {c.GetPentaOfFireTimer()} {c.isChest} {c.isClose} {c.isWalkable} {c.isOcupied}");
        }
        return string.Join("\n", lines);
    }

    [Fact]
    public void EachOptionsControlSavesItsOwnValueAndSetsTheVolumeItGoverns()
    {
        var play = new Play();
        var m = play.Manager;
        // Each entry holds a slider field prefix, its change-handler name pattern and the save tag
        // it writes.
        var handlers = new[]
        {
            ("SoundFXSlider", "SoundFXSlider{0}Change", "soundFX"),
            ("AmbientSoundSlider", "AmbientFXSlider{0}Change", "ambientFX"),
            ("MusicSlider", "MusicFXSlider{0}Change", "musicFX"),
        };
        // The value rises by 0.05 before each use, so every control gets a different value, from
        // about 0.15 up to about 0.4.
        float value = 0.1f;
        foreach (int i in new[] { 1, 2 })
        {
            foreach (var (slider, handler, tag) in handlers)
            {
                value += 0.05f;
                // Invariant culture keeps a '.' decimal point, so the text matches the saved tag
                // whatever the machine's culture.
                string v = value.ToString(CultureInfo.InvariantCulture);
                play.Do($"set {slider}{i} {v}", "click " + string.Format(handler, i));
                Assert.Equal(v, Tag(play, tag));
                // Each tag is checked against the audio sources it should govern; sound effects
                // are sampled, including indexed entries of the attack arrays.
                var governed = tag == "soundFX" ? new[] { m.clickNormalAudio, m.HolyLightEndingAudio, m.ChestOpenAudio, m.playerMeleeAttackAudio[8], m.demonsMeleeAttackAudio[2] }
                    : tag == "ambientFX" ? new[] { m.lavaAmbientAudio } : new[] { m.normalLevelsMusic, m.hardLevelsMusic, m.bossLevelMusic };
                Assert.All(governed, a => Assert.Equal(value, a.volume));
            }
            // Copy 1 turns full screen on and copy 2 turns it off, so both states are checked.
            bool on = i != 2;
            play.Do($"set isFullScreenToogler{i} {on}", $"click FullScreenChange{i}");
            Assert.Equal(on.ToString(), Tag(play, "isFullscreen"));
            Assert.Equal(on, Screen.fullScreen);
        }
        // The final volumes differ, which shows the ambient slider did not also set the click-back
        // or boss-music sources.
        Assert.NotEqual(m.lavaAmbientAudio.volume, m.clickBackAudio.volume);
        Assert.NotEqual(m.lavaAmbientAudio.volume, m.bossLevelMusic.volume);
    }
}
