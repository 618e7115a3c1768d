/*
 * Runs the dungeon part of the game's flow: the loadout screen at the start of a run, the black
 * fade between levels, and the skill panel shown after each level. SetBlackFaderOut sets up the
 * first level, opens the loadout panel and ends with the intro panel, whose button leads to
 * PressStartOnDungeon. Loadout points are spent through PressIncreasePack.
 * SetBlackFaderGenerateNewDungeon fades to black, advances currentDungeonLevel, awards XP and
 * opens the skill panel. PressContinuePlayingDungeon then closes that panel, and
 * ContinuePlayingDungeon rebuilds the level and fades back in. All player-facing text is chosen by
 * language (0, 1 or 2), and the dungeon is chosen by dungeonChoosen (0, 1 or 2).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{

    /// <summary>
    /// Prepares a new run behind the black fader. It gives the loadout budget, clears the
    /// saved-game flag, hides the main menu, builds the first level of the chosen dungeon, and then
    /// fades the black cover away to show the intro panel. The first wait lets the fader finish
    /// covering the screen before the menu objects are switched off underneath it.
    /// </summary>
    private IEnumerator SetBlackFaderOut()
    {
        yield return new WaitForSeconds(0.5f);

        // Bonus points come from dungeons already finished: dungeon 1 gives 2 and dungeons 2 and 3
        // give 1 each. For example, with dungeons 1 and 3 done the bonus is 3, so the budget
        // becomes 5 + 3 = 8.
        int totalValuesToAdd = 0;

        if (hasDungeon1Done)
        {
            totalValuesToAdd += 2;
        }

        if (hasDungeon2Done)
        {
            totalValuesToAdd += 1;
        }

        if (hasDungeon3Done)
        {
            totalValuesToAdd += 1;
        }

        remainingLoadoutPoints = 5 + totalValuesToAdd;
        // maxLoadoutPoints keeps the starting budget, so the loadout screen can later compare what
        // is left against the full amount.
        maxLoadoutPoints = remainingLoadoutPoints;

        // Each language index has its own branch, and a language value other than 0, 1 or 2 leaves
        // the label text unchanged. The same pattern repeats for every localized string in this
        // file.
        if (language == 0)
        {
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Remaining points: <color=#FF7900FF>" + remainingLoadoutPoints + "</color>";
        }
        if (language == 1)
        {
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Pontos restantes: <color=#FF7900FF>" + remainingLoadoutPoints + "</color>";
        }
        if (language == 2)
        {
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Puntos restantes: <color=#FF7900FF>" + remainingLoadoutPoints + "</color>";
        }

        // The two values were just set equal, so this branch runs here: every decrease button is
        // disabled and every increase button is enabled. The loop counts over
        // DecreaseLoadoutButtons, so IncreaseLoadoutButtons needs at least as many entries.
        if (remainingLoadoutPoints >= maxLoadoutPoints)
        {
            for (int i = 0; i < DecreaseLoadoutButtons.Length; i++)
            {
                DecreaseLoadoutButtons[i].GetComponent<Button>().interactable = false;
                IncreaseLoadoutButtons[i].GetComponent<Button>().interactable = true;
            }
        }

        // Pack counts start at zero for each new run, and their labels are refreshed to match
        // before the panel is shown.
        numberOfBoltsLoadout = 0;
        numberOfKniveLoadout = 0;
        numberOfHELoadout = 0;
        numberOfFlashLoadout = 0;

        numberOfBoltsLoadoutShow.GetComponent<Text>().text = "" + numberOfBoltsLoadout;
        numberOfKnivesLoadoutShow.GetComponent<Text>().text = "" + numberOfKniveLoadout;
        numberOfHELoadoutShow.GetComponent<Text>().text = "" + numberOfHELoadout;
        numberOfFlashLoadoutShow.GetComponent<Text>().text = "" + numberOfFlashLoadout;

        LoadoutPanel.SetActive(true);
        // The saved-game flag is written as false through ES2, and the Continue button is disabled
        // and greyed out to match. A run started here therefore cannot be resumed from the menu.
        ES2.Save<bool>(false, "main.txt?tag=hasSavedGame");
        ButtonContinue.GetComponent<Button>().interactable = false;
        ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color(0.7372549f, 0.7372549f, 0.7372549f, 0.5019608f);
        GameNameHolder.SetActive(false);
        // The new-game panel is moved to a fixed anchored position instead of being deactivated.
        NewGamePanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(1781, 0);
        ButtonNewGame.SetActive(false);
        ButtonContinue.SetActive(false);
        ButtonTutorial.SetActive(false);
        ButtonOptionsMenu.SetActive(false);
        ButtonLeaderboard.SetActive(false);
        ButtonAchievements.SetActive(false);
        ButtonFacebook.SetActive(false);
        ButtonTwitter.SetActive(false);
        Boss1HealthHolder.SetActive(false);
        Boss2HealthHolder.SetActive(false);
        Boss3HealthHolder.SetActive(false);
        backgroundImage.SetActive(false);
        CompanyName.SetActive(false);
        // Only the gameplay UI holder is activated here; the bool argument is not read by
        // PutGameStuff.
        PutGameStuff(false);
        ButtonPause.SetActive(true);
        CurrentLevelShow.SetActive(true);
        // The level label shows currentDungeonLevel as it stands, so the caller is expected to
        // have set the starting level before this runs.
        if (language == 0)
        {
            CurrentLevelShow.GetComponent<Text>().text = "Level " + currentDungeonLevel;
        }
        if (language == 1)
        {
            CurrentLevelShow.GetComponent<Text>().text = "Nível " + currentDungeonLevel;
        }
        if (language == 2)
        {
            CurrentLevelShow.GetComponent<Text>().text = "Nivel " + currentDungeonLevel;
        }
        // dungeonChoosen selects the generator for the first level and the goal text on the intro
        // panel. Every dungeon's goal is level 23, and only the named final enemy changes.
        if (dungeonChoosen == 0)
        {
            SetDungeon1Enemies();
            if (language == 0)
            {
                // The intro panel's hierarchy is indexed by position: child 1 holds the goal text
                // and child 2's first child holds the button label. Reordering those children in
                // the scene would write the text into the wrong objects.
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Reach level 23 and defeat Baal.";
                IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Start";
            }
            if (language == 1)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance o nível 23 e vença o Baal.";
                IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Começar";
            }
            if (language == 2)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance el nivel 23 y derrote el Baal.";
                IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Comenzar";
            }
        }
        if (dungeonChoosen == 1)
        {
            SetDungeon2Enemies();
            if (language == 0)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Reach level 23 and defeat Malphas.";
                IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Start";
            }
            if (language == 1)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance o nível 23 e vença a Malphas.";
                IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Começar";
            }
            if (language == 2)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance el nivel 23 y derrote el Malphas.";
                IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Comenzar";
            }
        }
        if (dungeonChoosen == 2)
        {
            SetDungeon3Enemies();
            if (language == 0)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Reach level 23 and defeat The Devil.";
                IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Start";
            }
            if (language == 1)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance o nível 23 e vença ao Diabo.";
                IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Começar";
            }
            if (language == 2)
            {
                IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance el nivel 23 y derrote el Diablo.";
                IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Comenzar";
            }
        }
        // The tutorial objects are hidden, and player movement stays blocked until
        // PressStartOnDungeon turns it back on.
        Tutorial1.SetActive(false);
        Tutorial1Hints.SetActive(false);
        gameGenerator.SetPlayerCanMove(false);

        // The alpha tween and the wait that follows both last 0.5 seconds, so the fader is
        // deactivated only once it is fully transparent. After that the intro panel becomes
        // clickable.
        LeanTween.alpha(BlackFader.GetComponent<RectTransform>(), 0, 0.5f);
        lavaAmbientAudio.Play();
        yield return new WaitForSeconds(0.5f);
        BlackFader.SetActive(false);
        IntroDungeonInfo.SetActive(true);
    }

    /// <summary>
    /// Starts the between-levels coroutine by its string name, so renaming that method without
    /// updating this string leaves nothing running.
    /// </summary>
    public void SetBlackFaderGenerateNewDungeon()
    {
        StartCoroutine("SetBlackFaderToGenerateNewDungeon");
    }

    /// <summary>
    /// Covers the screen, advances to the next level, handles rewards and then opens the skill
    /// panel. The level itself is not rebuilt here; that waits until the player continues from the
    /// skill panel.
    /// </summary>
    private IEnumerator SetBlackFaderToGenerateNewDungeon()
    {
        yield return new WaitForSeconds(0.25f);
        // The fader's alpha is set to zero before it is activated, so the tween always fades in
        // from fully transparent rather than flashing in at its last colour.
        BlackFader.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        BlackFader.SetActive(true);
        LeanTween.alpha(BlackFader.GetComponent<RectTransform>(), 1, 0.5f).setEase(LeanTweenType.easeInOutCirc);
        // The level counter goes up here, before the panel is shown. The checks below and the
        // music changes in ContinuePlayingDungeon therefore see the new level number.
        currentDungeonLevel += 1;

        // The achievement is checked only when the counter reaches exactly 12 and hasNotTakeDamage
        // is still set.
        if (currentDungeonLevel == 12 && hasNotTakeDamage)
        {
            GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID");
        }

        // Level 23 gets a boss suffix on the label, which matches the goal text set in
        // SetBlackFaderOut.
        if (currentDungeonLevel == 23)
        {
            if (language == 0)
            {
                CurrentLevelShow.GetComponent<Text>().text = "Level " + currentDungeonLevel + " - Boss";
            }
            if (language == 1)
            {
                CurrentLevelShow.GetComponent<Text>().text = "Nível " + currentDungeonLevel + " - Chefe";
            }
            if (language == 2)
            {
                CurrentLevelShow.GetComponent<Text>().text = "Nivel " + currentDungeonLevel + " - Jefe";
            }
        }
        else
        {
            if (language == 0)
            {
                CurrentLevelShow.GetComponent<Text>().text = "Level " + currentDungeonLevel;
            }
            if (language == 1)
            {
                CurrentLevelShow.GetComponent<Text>().text = "Nível " + currentDungeonLevel;
            }
            if (language == 2)
            {
                CurrentLevelShow.GetComponent<Text>().text = "Nivel " + currentDungeonLevel;
            }
        }

        // One XP is granted only if gameGenerator reports that no enemies are left. Otherwise a
        // five-second message explains why no XP was given.
        if (gameGenerator.NoEnemiesNPC())
        {
            currentExperiencePoints = currentExperiencePoints + 1;
            experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;
        }
        else
        {
            if (language == 0)
            {
                SetMessageToDisplay("You left enemie(s) to kill, XP not rewarded", 5.0f);
            }
            if (language == 1)
            {
                SetMessageToDisplay("Você deixou inimigos por matar, você não recebeu XP", 5.0f);
            }
            if (language == 2)
            {
                SetMessageToDisplay("Dejastes enemigos para matar, no has recibido XP", 5.0f);
            }
        }

        // The 0.5-second wait matches the fade length, so cooldowns are reset and the skill panel
        // appears only after the screen is fully black.
        yield return new WaitForSeconds(0.5f);
        ResetCooldowns();
        SkillsPanel.SetActive(true);
        HintsForCharge.SetActive(false);
        HintsForDemonKiller.SetActive(false);
        HintsForJumpKiller.SetActive(false);
        HintsForSmashing.SetActive(false);
        RefreshSkillPanel();
    }

    /// <summary>
    /// Redraws the skill panel from the learned-skill flags. The cost labels are filled by index
    /// from skillListPrice, so that array needs at least as many entries as skillCostShows.
    /// </summary>
    private void RefreshSkillPanel()
    {
        string COST = "COST";

        if (language == 0)
        {
            COST = "COST";
        }
        if (language == 1)
        {
            COST = "CUSTO";
        }
        if (language == 2)
        {
            COST = "COSTO";
        }

        for (int i = 0; i < skillCostShows.Length; i++)
        {
            skillCostShows[i].GetComponent<Text>().text = COST + ": " + skillListPrice[i] + " XP";
        }

        // For skill buttons 6 to 18, each flag chooses a sprite pair: index 1 when the skill is
        // learned and index 0 when it is not. Child 3 of each button is hidden once the skill is
        // learned and shown again otherwise.
        if (hasChargeAttack)
        {
            skillListButtons[6].transform.GetChild(0).GetComponent<Image>().sprite = chargeSprites[1];
            skillListButtons[6].transform.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            skillListButtons[6].transform.GetChild(0).GetComponent<Image>().sprite = chargeSprites[0];
            skillListButtons[6].transform.GetChild(3).gameObject.SetActive(true);
        }

        // Button 5 depends on the player's max health, not on a flag. Its child 3 is hidden once
        // maxHealthPoints reaches 10 and is never shown again by this method.
        if (Player1.GetComponent<Character>().maxHealthPoints >= 10)
        {
            skillListButtons[5].transform.GetChild(3).gameObject.SetActive(false);
        }

        if (hasKniveTraining)
        {
            skillListButtons[7].transform.GetChild(0).GetComponent<Image>().sprite = kniveTrainingSprites[1];
            skillListButtons[7].transform.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            skillListButtons[7].transform.GetChild(0).GetComponent<Image>().sprite = kniveTrainingSprites[0];
            skillListButtons[7].transform.GetChild(3).gameObject.SetActive(true);
        }

        if (hasLongJump)
        {
            skillListButtons[8].transform.GetChild(0).GetComponent<Image>().sprite = longJumpSprites[1];
            skillListButtons[8].transform.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            skillListButtons[8].transform.GetChild(0).GetComponent<Image>().sprite = longJumpSprites[0];
            skillListButtons[8].transform.GetChild(3).gameObject.SetActive(true);
        }

        if (hasSmashingJump)
        {
            skillListButtons[9].transform.GetChild(0).GetComponent<Image>().sprite = smashingLandingSprites[1];
            skillListButtons[9].transform.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            skillListButtons[9].transform.GetChild(0).GetComponent<Image>().sprite = smashingLandingSprites[0];
            skillListButtons[9].transform.GetChild(3).gameObject.SetActive(true);
        }

        if (hasUnstoppableBolt)
        {
            skillListButtons[10].transform.GetChild(0).GetComponent<Image>().sprite = unstopableBoltSprite[1];
            skillListButtons[10].transform.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            skillListButtons[10].transform.GetChild(0).GetComponent<Image>().sprite = unstopableBoltSprite[0];
            skillListButtons[10].transform.GetChild(3).gameObject.SetActive(true);
        }

        if (hasShield)
        {
            skillListButtons[11].transform.GetChild(0).GetComponent<Image>().sprite = shieldSprites[1];
            skillListButtons[11].transform.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            skillListButtons[11].transform.GetChild(0).GetComponent<Image>().sprite = shieldSprites[0];
            skillListButtons[11].transform.GetChild(3).gameObject.SetActive(true);
        }

        if (hasEndurance)
        {
            skillListButtons[12].transform.GetChild(0).GetComponent<Image>().sprite = staminaSprites[1];
            skillListButtons[12].transform.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            skillListButtons[12].transform.GetChild(0).GetComponent<Image>().sprite = staminaSprites[0];
            skillListButtons[12].transform.GetChild(3).gameObject.SetActive(true);
        }

        if (hasDemonSlayer)
        {
            skillListButtons[13].transform.GetChild(0).GetComponent<Image>().sprite = demonSlayerSprites[1];
            skillListButtons[13].transform.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            skillListButtons[13].transform.GetChild(0).GetComponent<Image>().sprite = demonSlayerSprites[0];
            skillListButtons[13].transform.GetChild(3).gameObject.SetActive(true);
        }

        if (hasHolyShield)
        {
            skillListButtons[14].transform.GetChild(0).GetComponent<Image>().sprite = holyShieldSprites[1];
            skillListButtons[14].transform.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            skillListButtons[14].transform.GetChild(0).GetComponent<Image>().sprite = holyShieldSprites[0];
            skillListButtons[14].transform.GetChild(3).gameObject.SetActive(true);
        }

        if (hasDemonKiller)
        {
            skillListButtons[15].transform.GetChild(0).GetComponent<Image>().sprite = demonKillerSprites[1];
            skillListButtons[15].transform.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            skillListButtons[15].transform.GetChild(0).GetComponent<Image>().sprite = demonKillerSprites[0];
            skillListButtons[15].transform.GetChild(3).gameObject.SetActive(true);
        }

        if (hasAngelsWings)
        {
            skillListButtons[16].transform.GetChild(0).GetComponent<Image>().sprite = angelWingsSprites[1];
            skillListButtons[16].transform.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            skillListButtons[16].transform.GetChild(0).GetComponent<Image>().sprite = angelWingsSprites[0];
            skillListButtons[16].transform.GetChild(3).gameObject.SetActive(true);
        }

        if (hasJumpKill)
        {
            skillListButtons[17].transform.GetChild(0).GetComponent<Image>().sprite = jumpKillerSprites[1];
            skillListButtons[17].transform.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            skillListButtons[17].transform.GetChild(0).GetComponent<Image>().sprite = jumpKillerSprites[0];
            skillListButtons[17].transform.GetChild(3).gameObject.SetActive(true);
        }

        if (hasAngelShield)
        {
            skillListButtons[18].transform.GetChild(0).GetComponent<Image>().sprite = angelShieldSprites[1];
            skillListButtons[18].transform.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            skillListButtons[18].transform.GetChild(0).GetComponent<Image>().sprite = angelShieldSprites[0];
            skillListButtons[18].transform.GetChild(3).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Closes the skill panel and resumes play. The learn buttons are hidden and every skill
    /// button's tint is set back to opaque white before the coroutine fades the level back in.
    /// </summary>
    public void PressContinuePlayingDungeon()
    {
        clickStartAudio.Play();

        for (int i = 0; i < buttonLearnSkills.Length; i++)
        {
            buttonLearnSkills[i].SetActive(false);
        }

        for (int i = 0; i < skillListButtons.Length; i++)
        {
            skillListButtons[i].GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }

        SkillsPanel.SetActive(false);
        StartCoroutine("ContinuePlayingDungeon");
    }

    /// <summary>
    /// Sets the music for the new level, lets the player move, generates the chosen dungeon's
    /// layout for the current level and fades the black cover away.
    /// </summary>
    private IEnumerator ContinuePlayingDungeon()
    {
        // Music changes happen only at exact levels: level 3 starts the normal track, level 14
        // fades it out and starts the hard track, and level 23 fades the hard track out and starts
        // the boss track. Every other level keeps whatever is playing.
        if (currentDungeonLevel == 3)
        {
            normalLevelsMusic.Play();
        }
        if (currentDungeonLevel == 14)
        {
            StartCoroutine(FadeOut(normalLevelsMusic, 0.5f));
            hardLevelsMusic.Play();
        }
        if (currentDungeonLevel == 23)
        {
            StartCoroutine(FadeOut(hardLevelsMusic, 0.5f));
            bossLevelMusic.Play();
        }
        gameGenerator.SetPlayerCanMove(true);

        // Generation runs while the screen is still black, so the new layout is in place before it
        // becomes visible.
        if (dungeonChoosen == 0)
        {
            SetDungeon1Enemies();
        }
        if (dungeonChoosen == 1)
        {
            SetDungeon2Enemies();
        }
        if (dungeonChoosen == 2)
        {
            SetDungeon3Enemies();
        }

        // This fade-in relies on the fader still being active and opaque from
        // SetBlackFaderToGenerateNewDungeon.
        LeanTween.alpha(BlackFader.GetComponent<RectTransform>(), 0, 0.5f).setEase(LeanTweenType.easeInOutCirc);
        yield return new WaitForSeconds(0.5f);
        BlackFader.SetActive(false);
        // The level timer and the player's score counters start only after the fade ends, so the
        // transition time is not counted.
        gameGenerator.StartCountingDungeonTime();
        Player1.GetComponent<Character>().ResetScoreStuff();
    }

    /// <summary>
    /// These three wrappers map dungeonChoosen 0, 1 and 2 to the generator's level-aware build for
    /// that dungeon.
    /// </summary>
    private void SetDungeon1Enemies()
    {
        gameGenerator.GenerateDungeon1AccordingToLevel();
    }

    private void SetDungeon2Enemies()
    {
        gameGenerator.GenerateDungeon2AccordingToLevel();
    }

    private void SetDungeon3Enemies()
    {
        gameGenerator.GenerateDungeon3AccordingToLevel();
    }

    /// <summary>
    /// Called from the intro panel's start button. It hides the panel, unblocks movement, starts
    /// the dungeon timer and resets both the character's score data and currentScore to zero.
    /// </summary>
    public void PressStartOnDungeon()
    {
        clickStartAudio.Play();
        IntroDungeonInfo.SetActive(false);
        gameGenerator.SetPlayerCanMove(true);
        gameGenerator.StartCountingDungeonTime();
        gameGenerator.StartCountingDungeonTime();
        Player1.GetComponent<Character>().ResetScoreStuff();
        currentScore = 0;
    }


    /// <summary>
    /// Only activates the gameplay UI holder, whatever the argument.
    /// </summary>
    private void PutGameStuff(bool isResumingGame)
    {
        GameplayUIHolder.SetActive(true);
    }

    /// <summary>
    /// Closes the loadout panel. The counts it set are already applied, because PressIncreasePack
    /// writes them into the inventory on every click.
    /// </summary>
    public void PressChooseLoadOutContinue()
    {
        clickStartAudio.Play();
        LoadoutPanel.SetActive(false);
    }

    /// <summary>
    /// Spends one loadout point on pack 0 (bolts), 1 (knives), 2 (HE grenades) or 3 (flash
    /// grenades). It then resets every pack's increase and decrease buttons and rewrites the real
    /// inventory counts from the pack totals.
    /// </summary>
    public void PressIncreasePack(int packNumber)
    {
        clickNormalAudio.Play();
        // No zero check happens here; the method relies on the increase buttons being disabled
        // once remainingLoadoutPoints reaches 0. Any packNumber outside 0 to 3 still spends a
        // point but adds to no count.
        remainingLoadoutPoints -= 1;

        if (language == 0)
        {
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Remaining points: <color=#FF7900FF>" + remainingLoadoutPoints + "</color>";
        }
        if (language == 1)
        {
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Pontos restantes: <color=#FF7900FF>" + remainingLoadoutPoints + "</color>";
        }
        if (language == 2)
        {
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Puntos restantes: <color=#FF7900FF>" + remainingLoadoutPoints + "</color>";
        }

        if (packNumber == 0)
        {
            numberOfBoltsLoadout += 1;
            numberOfBoltsLoadoutShow.GetComponent<Text>().text = "" + numberOfBoltsLoadout;
        }
        if (packNumber == 1)
        {
            numberOfKniveLoadout += 1;
            numberOfKnivesLoadoutShow.GetComponent<Text>().text = "" + numberOfKniveLoadout;
        }
        if (packNumber == 2)
        {
            numberOfHELoadout += 1;
            numberOfHELoadoutShow.GetComponent<Text>().text = "" + numberOfHELoadout;
        }
        if (packNumber == 3)
        {
            numberOfFlashLoadout += 1;
            numberOfFlashLoadoutShow.GetComponent<Text>().text = "" + numberOfFlashLoadout;
        }

        // With no points left, every increase button is disabled, and a decrease button stays
        // enabled only for packs that have at least one point in them.
        if (remainingLoadoutPoints == 0)
        {
            if (numberOfBoltsLoadout == 0)
            {
                IncreaseLoadoutButtons[0].GetComponent<Button>().interactable = false;
                DecreaseLoadoutButtons[0].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[0].GetComponent<Button>().interactable = false;
                DecreaseLoadoutButtons[0].GetComponent<Button>().interactable = true;
            }

            if (numberOfKniveLoadout == 0)
            {
                IncreaseLoadoutButtons[1].GetComponent<Button>().interactable = false;
                DecreaseLoadoutButtons[1].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[1].GetComponent<Button>().interactable = false;
                DecreaseLoadoutButtons[1].GetComponent<Button>().interactable = true;
            }

            if (numberOfHELoadout == 0)
            {
                IncreaseLoadoutButtons[2].GetComponent<Button>().interactable = false;
                DecreaseLoadoutButtons[2].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[2].GetComponent<Button>().interactable = false;
                DecreaseLoadoutButtons[2].GetComponent<Button>().interactable = true;
            }

            if (numberOfFlashLoadout == 0)
            {
                IncreaseLoadoutButtons[3].GetComponent<Button>().interactable = false;
                DecreaseLoadoutButtons[3].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[3].GetComponent<Button>().interactable = false;
                DecreaseLoadoutButtons[3].GetComponent<Button>().interactable = true;
            }
        }
        else
        {
            // While points remain, every increase button is enabled, and decrease buttons follow
            // the same rule: enabled only where that pack's count is above zero.
            if (numberOfBoltsLoadout == 0)
            {
                IncreaseLoadoutButtons[0].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[0].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[0].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[0].GetComponent<Button>().interactable = true;
            }

            if (numberOfKniveLoadout == 0)
            {
                IncreaseLoadoutButtons[1].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[1].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[1].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[1].GetComponent<Button>().interactable = true;
            }

            if (numberOfHELoadout == 0)
            {
                IncreaseLoadoutButtons[2].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[2].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[2].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[2].GetComponent<Button>().interactable = true;
            }

            if (numberOfFlashLoadout == 0)
            {
                IncreaseLoadoutButtons[3].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[3].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[3].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[3].GetComponent<Button>().interactable = true;
            }
        }

        // Bolt and knife packs give 3 items each, while grenade packs give 1. For example, 2 bolt
        // packs and 1 flash pack set numberOfBolts to 6 and numberOfGrenadesStun to 1. Counts are
        // overwritten from the totals, not added to.
        numberOfBolts = numberOfBoltsLoadout * 3;
        numberOfKnives = numberOfKniveLoadout * 3;
        numberOfGrenadesHE = numberOfHELoadout;
        numberOfGrenadesStun = numberOfFlashLoadout;
        // The action buttons are redrawn so they show the new inventory counts straight away.
        RefreshAllActionButton();
    }
}
