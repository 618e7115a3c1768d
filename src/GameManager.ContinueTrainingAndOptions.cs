/*
 * Runs the main-menu Continue and Training entry points, the loadout pack counters, the
 * start-boost tooltips and the options controls for GameManager. The Continue and Training
 * buttons, and the step into the second training dungeon, share one sequence: set game state, fade
 * BlackFader to opaque over 0.5 s, then start a coroutine by its string name. That coroutine waits
 * the same 0.5 s so the menu can be swapped for the game view behind a black screen, then fades
 * back. Loadout packs become usable ammo through a fixed conversion: bolt and knife packs give 3
 * each, grenade packs give 1. The options handlers send each slider or toggle value to ES2 under a
 * main.txt tag and then apply it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class GameManager : MonoBehaviour
{

    /// <summary>
    /// Takes one pack of type packNumber (0 bolts, 1 knives, 2 HE grenades, 3 flash grenades) off
    /// the loadout and gives its point back. The pack counter has no floor here; a counter is kept
    /// from going below zero by this method disabling that pack's decrease button once its count is
    /// 0. A packNumber outside 0..3 still refunds a point and redraws the buttons.
    /// </summary>
    public void PressDecreasePack(int packNumber)
    {
        clickBackAudio.Play();
        // The point is refunded before the label is rebuilt, so the text always shows the new
        // total.
        remainingLoadoutPoints++;

        // language picks the label text: 0 English, 1 Portuguese, 2 Spanish. Any other value
        // leaves the label as it was. The number is wrapped in a rich-text color tag.
        if (language == 0)
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Remaining points: " + "<color=#FF7900FF>" + remainingLoadoutPoints + "</color>";

        if (language == 1)
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Pontos restantes: " + "<color=#FF7900FF>" + remainingLoadoutPoints + "</color>";

        if (language == 2)
            RemainingLoadoutPointsShow.GetComponent<Text>().text = "Puntos restantes: " + "<color=#FF7900FF>" + remainingLoadoutPoints + "</color>";


        if (packNumber == 0)
        {
            numberOfBoltsLoadout--;
            numberOfBoltsLoadoutShow.GetComponent<Text>().text = "" + numberOfBoltsLoadout;
        }

        if (packNumber == 1)
        {
            numberOfKniveLoadout--;
            numberOfKnivesLoadoutShow.GetComponent<Text>().text = "" + numberOfKniveLoadout;
        }

        if (packNumber == 2)
        {
            numberOfHELoadout--;
            numberOfHELoadoutShow.GetComponent<Text>().text = "" + numberOfHELoadout;

        }

        if (packNumber == 3)
        {
            numberOfFlashLoadout--;
            numberOfFlashLoadoutShow.GetComponent<Text>().text = "" + numberOfFlashLoadout;
        }



        // Button states are recomputed for all four packs, not just the one pressed. When
        // remaining points equal maxLoadoutPoints, a pack with count 0 gets increase on and
        // decrease off. A pack with a nonzero count gets increase off and decrease on.
        if (remainingLoadoutPoints == maxLoadoutPoints)
        {
            if (numberOfBoltsLoadout == 0)
            {
                IncreaseLoadoutButtons[0].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[0].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[0].GetComponent<Button>().interactable = false;
                DecreaseLoadoutButtons[0].GetComponent<Button>().interactable = true;
            }

            if (numberOfKniveLoadout == 0)
            {
                IncreaseLoadoutButtons[1].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[1].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[1].GetComponent<Button>().interactable = false;
                DecreaseLoadoutButtons[1].GetComponent<Button>().interactable = true;
            }

            if (numberOfHELoadout == 0)
            {
                IncreaseLoadoutButtons[2].GetComponent<Button>().interactable = true;
                DecreaseLoadoutButtons[2].GetComponent<Button>().interactable = false;
            }
            else
            {
                IncreaseLoadoutButtons[2].GetComponent<Button>().interactable = false;
                DecreaseLoadoutButtons[2].GetComponent<Button>().interactable = true;
            }

            if (numberOfFlashLoadout == 0)
            {
                IncreaseLoadoutButtons[3].GetComponent<Button>().interactable = true;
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
            // Points are left to spend, so every increase button stays on and decrease is on only
            // where the count is above zero. Example: bolts 2, knives 0 gives bolt decrease on and
            // knife decrease off.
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

        // Turns pack counts into usable amounts. Bolt and knife packs are worth 3 each, grenade
        // packs 1 each. Example: 2 bolt packs and 1 HE pack give 6 bolts and 1 HE grenade.
        // Anything gained in play is overwritten.
        numberOfBolts = numberOfBoltsLoadout * 3;
        numberOfKnives = numberOfKniveLoadout * 3;
        numberOfGrenadesHE = numberOfHELoadout;
        numberOfGrenadesStun = numberOfFlashLoadout;

        // Called last so the action buttons read the freshly derived amounts.
        RefreshAllActionButton();

    }

    /// <summary>
    /// Uses the same pack-to-amount conversion as PressDecreasePack without touching points or
    /// loadout buttons, then refreshes the action buttons.
    /// </summary>
    void RefreshLoadoutPanel()
    {
        numberOfBolts = numberOfBoltsLoadout * 3;
        numberOfKnives = numberOfKniveLoadout * 3;
        numberOfGrenadesHE = numberOfHELoadout;
        numberOfGrenadesStun = numberOfFlashLoadout;
        RefreshAllActionButton();
    }

    /// <summary>
    /// Adds one pack's worth straight to the usable amounts, using the same units as the loadout:
    /// +3 bolts or knives, +1 grenade. Loadout counters and points are left alone. An
    /// equipmentNumber outside 0..3 only refreshes the action buttons.
    /// </summary>
    public void IncreaseNumberOfGivenEquipmentNumber(int equipmentNumber)
    {

        if (equipmentNumber == 0)
        {
            numberOfBolts = numberOfBolts + 3;
        }

        if (equipmentNumber == 1)
        {
            numberOfKnives = numberOfKnives + 3;
        }

        if (equipmentNumber == 2)
        {
            numberOfGrenadesHE += 1;

        }

        if (equipmentNumber == 3)
        {
            numberOfGrenadesStun += 1;
        }

        RefreshAllActionButton();
    }

    /// <summary>
    /// Does nothing beyond the click sound unless ES2 reports hasSavedGame as true for main.txt.
    /// Otherwise it restores skills, counters and player health from the game.txt tags. It then
    /// starts the fade whose coroutine finishes the switch into the dungeon.
    /// </summary>
    public void PressContinueButton()
    {
        clickNormalAudio.Play();

        if (ES2.Load<bool>("main.txt?tag=hasSavedGame"))
        {
            // Thirteen skill flags are restored. Only seven of them (jump kill, unstoppable bolt,
            // demon slayer, charge attack, demon killer, angel shield, smashing jump) get an icon
            // through SetNewIconShow below.
            hasChargeAttack = ES2.Load<bool>("game.txt?tag=hasChargeAttack");
            hasKniveTraining = ES2.Load<bool>("game.txt?tag=hasKniveTraining");
            hasSmashingJump = ES2.Load<bool>("game.txt?tag=hasSmashingJump");
            hasLongJump = ES2.Load<bool>("game.txt?tag=hasLongJump");
            hasUnstoppableBolt = ES2.Load<bool>("game.txt?tag=hasUnstoppableBolt");
            hasShield = ES2.Load<bool>("game.txt?tag=hasShield");
            hasEndurance = ES2.Load<bool>("game.txt?tag=hasEndurance");
            hasDemonSlayer = ES2.Load<bool>("game.txt?tag=hasDemonSlayer");
            hasHolyShield = ES2.Load<bool>("game.txt?tag=hasHolyShield");
            hasDemonKiller = ES2.Load<bool>("game.txt?tag=hasDemonKiller");
            hasAngelsWings = ES2.Load<bool>("game.txt?tag=hasAngelsWings");
            hasJumpKill = ES2.Load<bool>("game.txt?tag=hasJumpKill");
            hasAngelShield = ES2.Load<bool>("game.txt?tag=hasAngelShield");

            // SetNewIconShow is called once for each restored skill, with a fixed index per skill:
            // 6, 7, 4, 2, 5, 1, 3 in the order tested.
            if (hasJumpKill)
                SetNewIconShow(6);

            if (hasUnstoppableBolt)
                SetNewIconShow(7);

            if (hasDemonSlayer)
                SetNewIconShow(4);

            if (hasChargeAttack)
                SetNewIconShow(2);

            if (hasDemonKiller)
                SetNewIconShow(5);

            if (hasAngelShield)
                SetNewIconShow(1);

            if (hasSmashingJump)
                SetNewIconShow(3);

            // These values must be in place before SetBlackForLoadGame runs. It uses
            // dungeonChoosen, currentDungeonLevel and currentExperiencePoints to rebuild the
            // scene.
            jumpCooldown = ES2.Load<int>("game.txt?tag=jumpCooldown");
            numberOfKnives = ES2.Load<int>("game.txt?tag=numberOfKnives");
            numberOfBolts = ES2.Load<int>("game.txt?tag=numberOfBolts");
            numberOfGrenadesHE = ES2.Load<int>("game.txt?tag=numberOfGrenadesHE");
            numberOfGrenadesStun = ES2.Load<int>("game.txt?tag=numberOfGrenadesStun");
            magicShieldCooldown = ES2.Load<int>("game.txt?tag=magicShieldCooldown");
            dungeonChoosen = ES2.Load<int>("game.txt?tag=dungeonChoosen");
            currentExperiencePoints = ES2.Load<int>("game.txt?tag=PlayerXP");
            currentDungeonLevel = ES2.Load<int>("game.txt?tag=currentLevel");

            // Both health values are written directly onto the player's Character component.
            Player1.GetComponent<Character>().healthPoints = ES2.Load<int>("game.txt?tag=PlayerHealth");
            Player1.GetComponent<Character>().maxHealthPoints = ES2.Load<int>("game.txt?tag=PlayerMaxHealth");

            // The fader starts fully transparent and is tweened to alpha 1 over 0.5 s. The
            // coroutine's first wait matches that length, so the UI swap happens under full black.
            BlackFader.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            BlackFader.SetActive(true);
            LeanTween.alpha(BlackFader.GetComponent<RectTransform>(), 1, 0.5f).setEase(LeanTweenType.easeInOutCirc);
            // The coroutine is started by name, so renaming SetBlackForLoadGame without changing
            // this string stops the load from ever finishing.
            StartCoroutine("SetBlackForLoadGame");
        }
    }

    /// <summary>
    /// Second half of Continue: after the fade-in it hides the menu, shows the in-game HUD, picks
    /// music by level, rebuilds the saved dungeon and NPCs, and lets the player move. After a
    /// second 0.5 s wait it restores the dungeon timer and the score values.
    /// </summary>
    IEnumerator SetBlackForLoadGame()
    {
        yield return new WaitForSeconds(0.5f);

        // Set when the save was made with the skill panel open. In that case the fader is neither
        // faded out nor deactivated below, so the black screen stays under the skill panel.
        bool hasSkillMenu = false;

        // The skill panel is reopened with its four hint panels hidden and its contents refreshed.
        // ResetCooldowns runs first.
        if (ES2.Load<bool>("game.txt?tag=isSkillPanelOpen"))
        {
            ResetCooldowns();
            SkillsPanel.SetActive(true);
            HintsForCharge.SetActive(false);
            HintsForDemonKiller.SetActive(false);
            HintsForJumpKiller.SetActive(false);
            HintsForSmashing.SetActive(false);
            RefreshSkillPanel();
            hasSkillMenu = true;
        }

        lavaAmbientAudio.Play();
        GameNameHolder.SetActive(false);
        // The new-game panel is moved to anchored x 1781 rather than deactivated.
        NewGamePanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(1781, 0);
        ButtonNewGame.SetActive(false);
        ButtonContinue.SetActive(false);
        ButtonTutorial.SetActive(false);
        ButtonOptionsMenu.SetActive(false);
        ButtonLeaderboard.SetActive(false);
        ButtonFacebook.SetActive(false);
        ButtonAchievements.SetActive(false);
        ButtonTwitter.SetActive(false);
        Boss1HealthHolder.SetActive(false);
        Boss2HealthHolder.SetActive(false);
        Boss3HealthHolder.SetActive(false);
        backgroundImage.SetActive(false);
        CompanyName.SetActive(false);
        PutGameStuff(false);
        ButtonPause.SetActive(true);
        CurrentLevelShow.SetActive(true);
        experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;


        if (language == 0)
            CurrentLevelShow.GetComponent<Text>().text = "Level " + currentDungeonLevel;

        if (language == 1)
            CurrentLevelShow.GetComponent<Text>().text = "Nível " + currentDungeonLevel;

        if (language == 2)
            CurrentLevelShow.GetComponent<Text>().text = "Nivel " + currentDungeonLevel;


        // Music is chosen by level: 3 to 13 normal, 14 to 22 hard, 23 and up boss. Example: level
        // 14 plays the hard track. Levels below 3 start no music here; only the lava ambient
        // plays.
        if (currentDungeonLevel >= 3 && currentDungeonLevel < 14)
        {
            normalLevelsMusic.Play();
        }

        if (currentDungeonLevel >= 14 && currentDungeonLevel < 23)
        {
            hardLevelsMusic.Play();
        }

        if (currentDungeonLevel >= 23)
        {
            bossLevelMusic.Play();
        }

        // Order matters here. Cooldowns and action buttons are refreshed from the restored values,
        // then the saved dungeon is generated before NPCs are loaded and the character is shown.
        // Movement is enabled last.
        RefreshCoolsDownsForLoading();
        RefreshAllActionButton();
        gameGenerator.GenerateLoadedDungeon(dungeonChoosen);
        gameGenerator.LoadNPC();
        Player1.GetComponent<Character>().ShowCharacterForLoadGame();
        gameGenerator.SetPlayerCanMove(true);

        if (!hasSkillMenu)
            LeanTween.alpha(BlackFader.GetComponent<RectTransform>(), 0, 0.5f);

        // Waits for the 0.5 s fade-out so that the dungeon timer below starts once the screen is
        // visible.
        yield return new WaitForSeconds(0.5f);

        if (!hasSkillMenu)
            BlackFader.SetActive(false);

        // The timer resumes from the saved dungeon time. The three score counters are set on the
        // player and currentScore is restored.
        gameGenerator.StartCountingDungeonTime(ES2.Load<int>("main.txt?tag=currentDungeonTime"));
        Player1.GetComponent<Character>().SetCurrentBeingHitScore(ES2.Load<int>("main.txt?tag=currentBeingHitScore"));
        Player1.GetComponent<Character>().SetCurrentNumberOfMoveScore(ES2.Load<int>("main.txt?tag=currentNumberOfMovesScore"));
        currentScore = ES2.Load<int>("main.txt?tag=currentScore");
        // These log lines read the same four tags again only to print them.
        Debug.Log(ES2.Load<int>("main.txt?tag=currentDungeonTime"));
        Debug.Log(ES2.Load<int>("main.txt?tag=currentBeingHitScore"));
        Debug.Log(ES2.Load<int>("main.txt?tag=currentNumberOfMovesScore"));
        Debug.Log(ES2.Load<int>("main.txt?tag=currentScore"));

    }

    /// <summary>
    /// Starts the tutorial as a fresh character. It marks alreadyPlayed, clears every skill flag
    /// and ammo count, sets health to 3 of 3 and XP to 0, and resets cooldowns. It then fades to
    /// black and hands off to SetBlackFaderToTutorial.
    /// </summary>
    public void PressPlayTraining()
    {

        ES2.Save<bool>(true, "main.txt?tag=alreadyPlayed");

        clickStartAudio.Play();
        isTraining = true; //player has started game by clicking tutorial
        hasChargeAttack = false;
        hasKniveTraining = false;
        hasSmashingJump = false;
        hasLongJump = false;
        hasUnstoppableBolt = false;
        hasShield = false;
        hasEndurance = false;
        hasDemonSlayer = false;
        hasHolyShield = false;
        hasDemonKiller = false;
        hasAngelsWings = false;
        hasJumpKill = false;
        hasAngelShield = false;
        jumpCooldown = 0;
        numberOfKnives = 0;
        numberOfBolts = 0;
        numberOfGrenadesHE = 0;
        numberOfGrenadesStun = 0; ;
        // Selects the training dungeon used by GoToDungeonTraining2. This method sets it to 0.
        trainingDungeonNumber = 0;
        // maxHealthPoints is set before healthPoints, so the current value never exceeds a stale
        // maximum.
        Player1.GetComponent<Character>().maxHealthPoints = 3;
        Player1.GetComponent<Character>().healthPoints = 3;
        Player1.GetComponent<Character>().ShowCharacterForNewGame();

        currentExperiencePoints = 0;
        experiencePointsShow.GetComponent<Text>().text = "XP: " + currentExperiencePoints;

        ResetCooldowns();

        RefreshAllActionButton();

        BlackFader.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        BlackFader.SetActive(true);
        LeanTween.alpha(BlackFader.GetComponent<RectTransform>(), 1, 0.5f).setEase(LeanTweenType.easeInOutCirc);
        StartCoroutine("SetBlackFaderToTutorial");
    }

    /// <summary>
    /// Builds the first training dungeon behind the black fader, resets the first tutorial's
    /// progress, then fades in and shows the Tutorial1 panel.
    /// </summary>
    IEnumerator SetBlackFaderToTutorial()
    {
        // These run before the wait, so any second-tutorial panels left from an earlier run vanish
        // while the screen is still fading.
        Tutorial2Weapons.SetActive(false);
        Tutorial2WeaponsHints.SetActive(false);


        yield return new WaitForSeconds(0.5f);

        GameNameHolder.SetActive(false);
        ButtonNewGame.SetActive(false);
        ButtonContinue.SetActive(false);
        ButtonTutorial.SetActive(false);
        ButtonOptionsMenu.SetActive(false);
        ButtonLeaderboard.SetActive(false);
        ButtonFacebook.SetActive(false);
        ButtonAchievements.SetActive(false);
        ButtonTwitter.SetActive(false);
        Boss1HealthHolder.SetActive(false);
        Boss2HealthHolder.SetActive(false);
        Boss3HealthHolder.SetActive(false);
        backgroundImage.SetActive(false);
        CompanyName.SetActive(false);
        PutGameStuff(false);
        ButtonPause.SetActive(true);
        CurrentLevelShow.SetActive(true);

        if (language == 0)
            CurrentLevelShow.GetComponent<Text>().text = "Training 1";

        if (language == 1)
            CurrentLevelShow.GetComponent<Text>().text = "Treinamento 1";

        if (language == 2)
            CurrentLevelShow.GetComponent<Text>().text = "Entrenamiento 1";

        // Training dungeon 0 is generated before the player is allowed to move.
        SetTrainingDungeon(0);
        gameGenerator.SetPlayerCanMove(true);

        // These counters track the first tutorial's attack goals. Zeroing them and setting every
        // check mark back to CheckMarkSprites[0] restarts that checklist.
        dummyFrontalHit = 0;
        dummySideHit = 0;
        dummyDoubleAttack = 0;

        Tutorial2Crossbow.transform.GetChild(0).GetComponent<Image>().sprite = CheckMarkSprites[0];
        Tutorial2Knives.transform.GetChild(0).GetComponent<Image>().sprite = CheckMarkSprites[0];
        Tutorial2HolyGrenade.transform.GetChild(0).GetComponent<Image>().sprite = CheckMarkSprites[0];
        Tutorial2StunGrenade.transform.GetChild(0).GetComponent<Image>().sprite = CheckMarkSprites[0];
        Tutorial2Jump.transform.GetChild(0).GetComponent<Image>().sprite = CheckMarkSprites[0];

        LeanTween.alpha(BlackFader.GetComponent<RectTransform>(), 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        BlackFader.SetActive(false);

        // Tutorial1 is shown only after the fader is fully gone, so the panel never appears under
        // the black overlay.
        Tutorial1.SetActive(true);
    }


    /// <summary>
    /// Thin wrapper that hands the index to gameGenerator.GenerateTrainingDungeon.
    /// </summary>
    void SetTrainingDungeon(int trainingDungeonChoosen)
    {
        gameGenerator.GenerateTrainingDungeon(trainingDungeonChoosen);
    }

    /// <summary>
    /// Leaves the first tutorial. It starts the lava ambient, hides the Tutorial1 panel and its
    /// hints, then runs the usual 0.5 s fade to black before the coroutine rebuilds the dungeon.
    /// </summary>
    public void GoToDungeonTraining2()
    {
        lavaAmbientAudio.Play();
        Tutorial1.SetActive(false);
        Tutorial1Hints.SetActive(false);


        BlackFader.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        BlackFader.SetActive(true);
        LeanTween.alpha(BlackFader.GetComponent<RectTransform>(), 1, 0.5f).setEase(LeanTweenType.easeInOutCirc);
        StartCoroutine("SetBlackFaderToGenerateTrainingDungeon");
    }

    /// <summary>
    /// Sets up the second tutorial behind the black screen. The player gets a fixed kit of 3
    /// knives, 3 bolts, 2 HE and 2 stun grenades, and the weapon-goal counters and Tutorial1 check
    /// marks are reset. Then it regenerates the training dungeon, fades in and shows
    /// Tutorial2Weapons.
    /// </summary>
    IEnumerator SetBlackFaderToGenerateTrainingDungeon()
    {

        yield return new WaitForSeconds(0.5f);

        if (language == 0)
            CurrentLevelShow.GetComponent<Text>().text = "Training 2";

        if (language == 1)
            CurrentLevelShow.GetComponent<Text>().text = "Treinamento 2";

        if (language == 2)
            CurrentLevelShow.GetComponent<Text>().text = "Entrenamiento 2";



        // These are set directly as usable amounts, not as loadout packs, so the 3-per-pack
        // conversion does not apply.
        numberOfKnives = 3;
        numberOfBolts = 3;
        numberOfGrenadesHE = 2;
        numberOfGrenadesStun = 2;

        tutcrossbowHits = 0;
        tutknivesHits = 0;
        tutholyGrenadesUse = 0;
        tutstunGrenadesUse = 0;
        tutjump = 0;

        Tutorial1FrontalAttacksLeft.transform.GetChild(0).GetComponent<Image>().sprite = CheckMarkSprites[0];
        Tutorial1SideAttackLeft.transform.GetChild(0).GetComponent<Image>().sprite = CheckMarkSprites[0];
        Tutorial1DoubleAttackLeft.transform.GetChild(0).GetComponent<Image>().sprite = CheckMarkSprites[0];

        // RefreshAllActionButton runs here so the action buttons reflect the new kit.
        RefreshAllActionButton();
        ResetCooldowns();

        gameGenerator.SetPlayerCanMove(true);

        // Uses trainingDungeonNumber, which PressPlayTraining sets to 0; nothing in this method
        // changes it.
        SetTrainingDungeon(trainingDungeonNumber);
        LeanTween.alpha(BlackFader.GetComponent<RectTransform>(), 0, 0.5f).setEase(LeanTweenType.easeInOutCirc);
        yield return new WaitForSeconds(0.5f);
        BlackFader.SetActive(false);
        Tutorial2Weapons.SetActive(true);

    }

    /// <summary>
    /// Shows the first tutorial's hints; UnpressTutorial1Hints hides them again, so the pair gives
    /// press-and-release behaviour.
    /// </summary>
    public void PressTutorial1Hints()
    {
        Tutorial1Hints.SetActive(true);
    }

    public void UnpressTutorial1Hints()
    {
        Tutorial1Hints.SetActive(false);
    }

    /// <summary>
    /// Same press-and-release pairing for the second tutorial's weapon hints.
    /// </summary>
    public void PressTutorial2Hints()
    {
        Tutorial2WeaponsHints.SetActive(true);
    }

    public void UnpressTutorial2Hints()
    {
        Tutorial2WeaponsHints.SetActive(false);
    }



    /// <summary>
    /// Shows one shared tooltip panel for start boost 0, 1 or 2, placed at anchored y 260, 50 or
    /// -160 to sit beside that boost. The text describes the boost if its dungeon flag is set, and
    /// otherwise tells which boss unlocks it. Any other boostNumber leaves the panel untouched.
    /// </summary>
    public void MouseHoverBoost(int boostNumber)
    {
        if (boostNumber == 0)
        {
            StartBoostTooltipPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 260);
            StartBoostTooltipPanel.SetActive(true);

            // hasDungeon1Done, hasDungeon2Done and hasDungeon3Done gate boosts 0, 1 and 2
            // respectively.
            if (hasDungeon1Done)
            {

                // The text goes into the panel's first child. A language outside 0..2 shows the
                // panel with whatever text it last held.
                if (language == 0)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "+2 Loadout point";

                if (language == 1)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "+2 pontos de Equipamento";

                if (language == 2)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "+2 puntos de equipo";

            }
            else
            {
                if (language == 0)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Defeat Baal to unlock a Starting Boost";

                if (language == 1)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Derrota Baal para desbloquear um Booster inicial";

                if (language == 2)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Derrota Baal para desbloquear un Booster inicial";
            }
        }

        if (boostNumber == 1)
        {
            StartBoostTooltipPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 50);
            StartBoostTooltipPanel.SetActive(true);

            if (hasDungeon2Done)
            {
                if (language == 0)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "+1 Loadout point" + "\n" + "Starts with +1 HP";

                if (language == 1)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "+1 ponto de Equipamento" + "\n" + "Começa com +1 HP";

                if (language == 2)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "+1 punto de equipo" + "\n" + "Comenza con +1 HP";

            }
            else
            {

                if (language == 0)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Defeat Malphas to unlock a Starting Boost";

                if (language == 1)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Derrota Malphas para desbloquear um Booster inicial";

                if (language == 2)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Derrota Malphas para desbloquear un Booster inicial";
            }
        }

        if (boostNumber == 2)
        {
            StartBoostTooltipPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -160);
            StartBoostTooltipPanel.SetActive(true);

            if (hasDungeon3Done)
            {
                if (language == 0)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "+1 Loadout points" + "\n" + "Starts with 1 extra XP";

                if (language == 1)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "+1 ponto de Equipamento" + "\n" + "Começa com 1 extra XP";

                if (language == 2)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "+1 punto de equipo" + "\n" + "Comenza con 1 extra XP";

            }
            else
            {

                if (language == 0)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Defeat the Devil to unlock a Starting Boost";

                if (language == 1)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Derrota o Diablo para desbloquear um Booster inicial";

                if (language == 2)
                    StartBoostTooltipPanel.transform.GetChild(0).GetComponent<Text>().text = "Derrota El Diablo para desbloquear un Booster inicial";
            }
        }
    }

    /// <summary>
    /// Hides the shared tooltip; one call covers all three boosts because they use the same panel.
    /// </summary>
    public void MouseStopHoverBoost()
    {
        StartBoostTooltipPanel.SetActive(false);
    }



    /// <summary>
    /// Three toggles, presumably one per options screen, share the isFullscreen tag. Each handler
    /// saves its own toggle's value and applies it. The other two toggles are not synced here, so
    /// the last one changed decides the saved value.
    /// </summary>
    public void FullScreenChange1()
    {
        bool isOn = isFullScreenToogler1.GetComponent<Toggle>().isOn;
        ES2.Save<bool>(isOn, "main.txt?tag=isFullscreen");
        SetIsFullScreen(isOn);
    }

    public void FullScreenChange2()
    {
        bool isOn = isFullScreenToogler2.GetComponent<Toggle>().isOn;
        ES2.Save<bool>(isOn, "main.txt?tag=isFullscreen");
        SetIsFullScreen(isOn);
    }

    public void FullScreenChange3()
    {
        bool isOn = isFullScreenToogler3.GetComponent<Toggle>().isOn;
        ES2.Save<bool>(isOn, "main.txt?tag=isFullscreen");
        SetIsFullScreen(isOn);
    }

    /// <summary>
    /// The three sound-effect sliders all write the soundFX tag and then call SetSoundWithValue
    /// with that slider's value. The slider changed last wins.
    /// </summary>
    public void SoundFXSlider1Change()
    {
        float value = SoundFXSlider1.GetComponent<Slider>().value;
        ES2.Save<float>(value, "main.txt?tag=soundFX");
        SetSoundWithValue(value);
    }

    public void SoundFXSlider2Change()
    {
        float value = SoundFXSlider2.GetComponent<Slider>().value;
        ES2.Save<float>(value, "main.txt?tag=soundFX");
        SetSoundWithValue(value);
    }

    public void SoundFXSlider3Change()
    {
        float value = SoundFXSlider3.GetComponent<Slider>().value;
        ES2.Save<float>(value, "main.txt?tag=soundFX");
        SetSoundWithValue(value);
    }

    /// <summary>
    /// The ambient sliders follow the same pattern: each one writes the ambientFX tag and calls
    /// SetAmbientWithValue.
    /// </summary>
    public void AmbientFXSlider1Change()
    {
        float value = AmbientSoundSlider1.GetComponent<Slider>().value;
        ES2.Save<float>(value, "main.txt?tag=ambientFX");
        SetAmbientWithValue(value);
    }

    public void AmbientFXSlider2Change()
    {
        float value = AmbientSoundSlider2.GetComponent<Slider>().value;
        ES2.Save<float>(value, "main.txt?tag=ambientFX");
        SetAmbientWithValue(value);
    }

    public void AmbientFXSlider3Change()
    {
        float value = AmbientSoundSlider3.GetComponent<Slider>().value;
        ES2.Save<float>(value, "main.txt?tag=ambientFX");
        SetAmbientWithValue(value);
    }

    /// <summary>
    /// The music sliders follow the same pattern: each one writes the musicFX tag and calls
    /// SetMusicWithValue.
    /// </summary>
    public void MusicFXSlider1Change()
    {
        float value = MusicSlider1.GetComponent<Slider>().value;
        ES2.Save<float>(value, "main.txt?tag=musicFX");
        SetMusicWithValue(value);
    }

    public void MusicFXSlider2Change()
    {
        float value = MusicSlider2.GetComponent<Slider>().value;
        ES2.Save<float>(value, "main.txt?tag=musicFX");
        SetMusicWithValue(value);
    }

    public void MusicFXSlide3Change()
    {
        float value = MusicSlider3.GetComponent<Slider>().value;
        ES2.Save<float>(value, "main.txt?tag=musicFX");
        SetMusicWithValue(value);
    }

    /// <summary>
    /// Applies the flag through Unity's Screen.fullScreen.
    /// </summary>
    void SetIsFullScreen(bool value)
    {
        Screen.fullScreen = value;
    }




}
