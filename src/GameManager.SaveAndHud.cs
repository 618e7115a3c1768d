/*
 * Runs the in-dungeon menus and HUD of the GameManager. It applies volume settings to audio
 * sources, opens and closes the options and skills panels, and saves the run before returning to
 * the main menu. It also redraws the heart rows, the skill selection and the row of active-skill
 * icons. Save-and-quit is a chain: PressSaveAndQuitToMenu fades the screen to black, the
 * SavingAndQuit coroutine waits out that fade, calls SaveGame and swaps the gameplay UI for the
 * main menu. Settings are read from main.txt through ES2, and the run is written across main.txt
 * and game.txt. Player state is always read from the Character component on Player1, and movement
 * is frozen or released through gameGenerator.SetPlayerCanMove.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using Random = UnityEngine.Random;
using System.Collections.Generic;


public partial class GameManager : MonoBehaviour {

    /// <summary>
    /// Sound-effect channel, kept apart from SetAmbientWithValue and SetMusicWithValue. Every
    /// effect source gets the same volume. A new effect AudioSource has to be added here, or to one
    /// of the two arrays below, or it keeps its own volume when the slider moves. Each listed field
    /// and each array element must be assigned, because an unassigned one throws and the
    /// assignments after it never run.
    /// </summary>
    private void SetSoundWithValue(float value){
        clickNormalAudio.volume = value;
        clickStartAudio.volume = value;
        clickBackAudio.volume = value;
        jumpAudio.volume = value;
        getEquipmentSkillAudio.volume = value;
        stairsDownAudio.volume = value;
        grenadeThrow.volume = value;
        grenadeExplosion.volume = value;
        grenadeFlash.volume = value;
        fireballThrowAudio.volume = value;
        fireballExplode1Audio.volume = value;
        fireballExplode2Audio.volume = value;
        demonJavelinAudio.volume = value;
        fireFromGroundAudio.volume = value;
        footstep1Audio.volume = value;
        footstep2Audio.volume = value;
        footstep3Audio.volume = value;
        footstep4Audio.volume = value;
        angelShieldUpAudio.volume = value;
        angelShieldDownAudio.volume = value;
        projectileImpact1Audio.volume = value;
        projectileImpact2Audio.volume = value;
        projectileImpact3Audio.volume = value;
        projectileImpact4Audio.volume = value;
        projectileImpact5Audio.volume = value;
        dummyHitAudio.volume = value;
        boltShotAudio.volume = value;
        projectileHitShield1.volume = value;
        projectileHitShield2.volume = value;
        throwKnive1Audio.volume = value;
        throwKnive2Audio.volume = value;
        charge1Audio.volume = value;
        charge2Audio.volume = value;
        bossDeathAudio.volume = value;
        ChestOpenAudio.volume = value;
        HolyLightShieldAudio.volume = value;
        HolyLightEndingAudio.volume = value;
        
        // Actualizează toate sunetele din arrays
        for(int i = 0; i < demonsMeleeAttackAudio.Length; i++){
            demonsMeleeAttackAudio[i].volume = value;
        }
        
        // The player melee clips get the same value as the demon melee clips, so both attack sets
        // stay at one level.
        for(int i = 0; i < playerMeleeAttackAudio.Length; i++){
            playerMeleeAttackAudio[i].volume = value;
        }
    }
    
    /// <summary>
    /// The ambient channel drives a single source, the lava loop.
    /// </summary>
    private void SetAmbientWithValue(float value){
        lavaAmbientAudio.volume = value;
    }
    
    /// <summary>
    /// All three level tracks get the same volume, so switching between normal, hard and boss music
    /// keeps the chosen level.
    /// </summary>
    private void SetMusicWithValue(float value){
        normalLevelsMusic.volume = value;
        hardLevelsMusic.volume = value;
        bossLevelMusic.volume = value;
    }

    public void PressOptionsButton()
    {
        // The panel opens only while the player has more than zero health, so a dead player cannot
        // pause into options.
        if(Player1.GetComponent<Character>().healthPoints > 0){
            // Stored settings are reloaded from main.txt on every open, so the controls show the
            // saved values rather than the last on-screen state.
            bool isFullscrean = ES2.Load<bool>("main.txt?tag=isFullscreen");
        
            float soundFXValue = ES2.Load<float>("main.txt?tag=soundFX");
            float ambientFXValue = ES2.Load<float>("main.txt?tag=ambientFX");
            float musicValue = ES2.Load<float>("main.txt?tag=musicFX");
        
            // Each setting has three copies of its control, and all three get the same value so
            // they agree. Assigning Toggle.isOn or Slider.value raises the control's
            // onValueChanged event when the value differs, so any listener on these controls also
            // runs during this refresh.
            isFullScreenToogler1.GetComponent<Toggle>().isOn = isFullscrean;
            isFullScreenToogler2.GetComponent<Toggle>().isOn = isFullscrean;
            isFullScreenToogler3.GetComponent<Toggle>().isOn = isFullscrean;
        
            SoundFXSlider1.GetComponent<Slider>().value = soundFXValue;
            SoundFXSlider2.GetComponent<Slider>().value = soundFXValue;
            SoundFXSlider3.GetComponent<Slider>().value = soundFXValue;
        
            AmbientSoundSlider1.GetComponent<Slider>().value = ambientFXValue;
            AmbientSoundSlider2.GetComponent<Slider>().value = ambientFXValue;
            AmbientSoundSlider3.GetComponent<Slider>().value = ambientFXValue;
        
            MusicSlider1.GetComponent<Slider>().value = musicValue;
            MusicSlider2.GetComponent<Slider>().value = musicValue;
            MusicSlider3.GetComponent<Slider>().value = musicValue;
        
            clickNormalAudio.Play();
            // The training flag picks which of the two options panels opens. Movement stays frozen
            // until PressBackToGame releases it.
            if(isTraining){
                OptionsPanelTraining.SetActive(true);
            }
            else{
                OptionsPanel.SetActive(true);
            }
            gameGenerator.SetPlayerCanMove(false);
        }
        
    }
    
    /// <summary>
    /// Closes the end-of-training panel and both options panels in one call, so it works whichever
    /// of them is showing. It then undoes the movement freeze set by PressOptionsButton.
    /// </summary>
    public void PressBackToGame()
    {
        clickBackAudio.Play();
        EndOfTrainingPanel.SetActive(false);
        OptionsPanel.SetActive(false);
        OptionsPanelTraining.SetActive(false);
        gameGenerator.SetPlayerCanMove(true);
    }

    /// <summary>
    /// First half of save-and-quit. It closes the open panels and starts the fade and the coroutine
    /// that does the actual work.
    /// </summary>
    public void PressSaveAndQuitToMenu()
    {
        clickBackAudio.Play();
        OptionsPanel.SetActive(false);
        LoadoutPanel.SetActive(false);
        IntroDungeonInfo.SetActive(false);
        
        // The fader is set to fully transparent black before it is activated, so it does not
        // appear at a leftover alpha. It is then tweened to opaque over 0.5 s.
        RetryFader.GetComponent<Image>().color = new Color(0,0,0,0);
        RetryFader.SetActive(true);
        UnSelectAnyButton();
        LeanTween.alpha(RetryFader.GetComponent<RectTransform>(), 1, 0.5f).setEase(LeanTweenType.easeInOutCirc);
        
        // Started by name, so the string form of StopCoroutine can halt it.
        StartCoroutine("SavingAndQuit");
    }

    /// <summary>
    /// Second half of save-and-quit. It does its work while the screen is black, then fades back in
    /// to the main menu. The two 0.5 s waits match the two 0.5 s fader tweens, so the UI swap is
    /// hidden behind the opaque fader.
    /// </summary>
    IEnumerator SavingAndQuit()
    {
        // This wait has the same length as the fade-to-black started in PressSaveAndQuitToMenu.
        yield return new WaitForSeconds(0.5f);
        lavaAmbientAudio.Stop();
        normalLevelsMusic.Stop();
        hardLevelsMusic.Stop();
        bossLevelMusic.Stop();
        
        // Saving happens before SkillsPanel is hidden on the next line. Because of that order, the
        // isSkillPanelOpen flag records the panel state the player actually left.
        SaveGame();
        
        SkillsPanel.SetActive(false);
        BlackFader.SetActive(false);
        UnSelectAnyButton();
        GameplayUIHolder.SetActive(false);
        CurrentLevelShow.SetActive(false);
        ButtonPause.SetActive(false);
        
        backgroundImage.SetActive(true);
        CompanyName.SetActive(true);
        
        // The fader clears over 0.5 s. The menu buttons are only activated after the wait, once
        // the fader is transparent.
        LeanTween.alpha(RetryFader.GetComponent<RectTransform>(), 0, 0.5f).setEase(LeanTweenType.easeInOutCirc);
        yield return new WaitForSeconds(0.5f);
        ButtonNewGame.SetActive(true);
        ButtonContinue.SetActive(true);
        ButtonTutorial.SetActive(true);
        ButtonOptionsMenu.SetActive(true);
        
        ButtonFacebook.SetActive(true);
        ButtonAchievements.SetActive(true);
        ButtonTwitter.SetActive(true);
        ButtonLeaderboard.SetActive(true);
        
        FadeMainButtonsIn();
        
        // The title is placed at y 1130 and tweened down to 770 over 2 s. The coroutine does not
        // wait for this tween, so the fader is deactivated while the title is still moving.
        GameNameHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 1130);
        GameNameHolder.SetActive(true);
        LeanTween.move(GameNameHolder.GetComponent<RectTransform>(), new Vector3(0, 770, 0), 2);
        RetryFader.SetActive(false);
    }

    /// <summary>
    /// The hasSavedGame flag, the run scores and the dungeon time live in main.txt, while the
    /// dungeon run itself lives in game.txt.
    /// </summary>
    private void SaveGame()
    {
        ES2.Save(true, "main.txt?tag=hasSavedGame");
        ES2.Save(Player1.GetComponent<Character>().GetCurrentBeingHitScore(), "main.txt?tag=currentBeingHitScore");
        ES2.Save(Player1.GetComponent<Character>().GetCurrentNumberOfMovesScore(), "main.txt?tag=currentNumberOfMovesScore");
        ES2.Save(gameGenerator.GetDungeonTimeCounter(), "main.txt?tag=currentDungeonTime");
        ES2.Save(currentScore, "main.txt?tag=currentScore");
        // Marks the menu's Continue button interactable and turns its label grey, with 188/255 on
        // each colour channel.
        ButtonContinue.GetComponent<Button>().interactable=true;
        ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color(188.0f / 255f, 188.0f / 255f, 188.0f / 255f, 1f);
        
        // From here on, data is written to game.txt: the two cooldowns, the four consumable
        // counts, and then one flag per learnable skill.
        ES2.Save(magicShieldCooldown, "game.txt?tag=magicShieldCooldown");
        ES2.Save(jumpCooldown, "game.txt?tag=jumpCooldown");
        ES2.Save(numberOfKnives, "game.txt?tag=numberOfKnives");
        ES2.Save(numberOfBolts, "game.txt?tag=numberOfBolts");
        ES2.Save(numberOfGrenadesHE, "game.txt?tag=numberOfGrenadesHE");
        ES2.Save(numberOfGrenadesStun, "game.txt?tag=numberOfGrenadesStun");
        
        ES2.Save(hasChargeAttack, "game.txt?tag=hasChargeAttack");
        ES2.Save(hasKniveTraining, "game.txt?tag=hasKniveTraining");
        ES2.Save(hasSmashingJump, "game.txt?tag=hasSmashingJump");
        ES2.Save(hasLongJump, "game.txt?tag=hasLongJump");
        ES2.Save(hasUnstoppableBolt, "game.txt?tag=hasUnstoppableBolt");
        ES2.Save(hasShield, "game.txt?tag=hasShield");
        ES2.Save(hasEndurance, "game.txt?tag=hasEndurance");
        ES2.Save(hasDemonSlayer, "game.txt?tag=hasDemonSlayer");
        ES2.Save(hasHolyShield, "game.txt?tag=hasHolyShield");
        ES2.Save(hasDemonKiller, "game.txt?tag=hasDemonKiller");
        ES2.Save(hasAngelsWings, "game.txt?tag=hasAngelsWings");
        ES2.Save(hasJumpKill, "game.txt?tag=hasJumpKill");
        ES2.Save(hasAngelShield, "game.txt?tag=hasAngelShield");
        
        // Health, maximum health, experience, dungeon level and the chosen dungeon come from the
        // Character component and the manager's own fields.
        ES2.Save(Player1.GetComponent<Character>().healthPoints, "game.txt?tag=PlayerHealth");
        ES2.Save(Player1.GetComponent<Character>().maxHealthPoints, "game.txt?tag=PlayerMaxHealth");
        ES2.Save(currentExperiencePoints, "game.txt?tag=PlayerXP");
        ES2.Save(currentDungeonLevel, "game.txt?tag=currentLevel");
        ES2.Save(dungeonChoosen, "game.txt?tag=dungeonChoosen");
        
        // Stores whether SkillsPanel was active at save time.
        if(SkillsPanel.activeSelf){
            ES2.Save(true, "game.txt?tag=isSkillPanelOpen");
        }
        else{
            ES2.Save(false, "game.txt?tag=isSkillPanelOpen");
        }
        
        
        // The level is saved through gameGenerator first. The player's position is then saved, as
        // the numberInGrid field of the WalkableNodeCell found at index currentPositionCell in the
        // generator's grid.
        gameGenerator.SaveGameLevel();
        
        ES2.Save(gameGenerator.GetGrid()[Player1.GetComponent<Character>().currentPositionCell].GetComponent<WalkableNodeCell>().numberInGrid, "game.txt?tag=PlayerPosition");
        
        // NPC state is written last, after the level and the player position.
        gameGenerator.SaveNPC();
        
        ButtonContinue.GetComponent<Button>().interactable=true;
        ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color(188.0f / 255f, 188.0f / 255f, 188.0f / 255f, 1f);
    }
    
    /// <summary>
    /// Redraws the player sprite and the heart row from the Character's healthPoints and
    /// maxHealthPoints. A health of 1 shows heroSprites[2] and a health of 2 shows heroSprites[1].
    /// Every other value, including 0 and anything above 2, shows heroSprites[0].
    /// </summary>
    public void UpdatePlayerHealth()
    {
        int health = Player1.GetComponent<Character>().healthPoints;
        
        if(health == 1) Player1.GetComponent<Character>().characterMainSprite.GetComponent<SpriteRenderer>().sprite = Player1.GetComponent<Character>().heroSprites[2];
        else if(health == 2) Player1.GetComponent<Character>().characterMainSprite.GetComponent<SpriteRenderer>().sprite = Player1.GetComponent<Character>().heroSprites[1];
        else Player1.GetComponent<Character>().characterMainSprite.GetComponent<SpriteRenderer>().sprite = Player1.GetComponent<Character>().heroSprites[0];
       
        // Slots below the current health use spritesHearts[0], and slots from there up to the
        // maximum use spritesHearts[1]. Every other slot is hidden. For example, with health 3,
        // maximum 5 and ten slots, slots 0–2 show the first sprite, slots 3–4 the second, and
        // slots 5–9 are hidden. Hearts beyond the array length are never drawn.
        for (int j = 0; j < playerHealthHearts.Length; j++)
        {
            if (j < Player1.GetComponent<Character>().healthPoints)
            {
                playerHealthHearts[j].SetActive(true);
                playerHealthHearts[j].GetComponent<Image>().sprite = spritesHearts[0];   
            }
            else if (j < Player1.GetComponent<Character>().maxHealthPoints)  
            {
                playerHealthHearts[j].SetActive(true);
                playerHealthHearts[j].GetComponent<Image>().sprite = spritesHearts[1];   
            }
            else
            {
                playerHealthHearts[j].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the first boss's heart row. Each child of the holder is one heart, drawn with the same
    /// two-sprite rule as the player row but with a fixed cap of 10. For example, with
    /// currentHealth 4, children 0–3 use spritesHearts[0], children 4–9 use spritesHearts[1], and
    /// children from 10 up are hidden. A value of 0 or below shows ten spritesHearts[1] hearts.
    /// </summary>
    public void SetBoss1Health(int currentHealth)
    {
        Boss1HealthHolder.SetActive(true);
        int healthToShow = currentHealth;
        for (int j = 0; j < Boss1HealthHolder.transform.childCount; j++)
        {
            if (j < healthToShow)
            {
                Boss1HealthHolder.transform.GetChild(j).gameObject.SetActive(true);
                Boss1HealthHolder.transform.GetChild(j).gameObject.GetComponent<Image>().sprite = spritesHearts[0];
                   
            }
            else if (j < 10)  
            {
                Boss1HealthHolder.transform.GetChild(j).gameObject.SetActive(true);
                Boss1HealthHolder.transform.GetChild(j).gameObject.GetComponent<Image>().sprite = spritesHearts[1];
                  
            }
            else
            {
                Boss1HealthHolder.transform.GetChild(j).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same rule as SetBoss1Health with a cap of 14. For example, currentHealth 10 gives ten
    /// spritesHearts[0] hearts followed by four spritesHearts[1] hearts.
    /// </summary>
    public void SetBoss2Health(int currentHealth)
    {
        Boss2HealthHolder.SetActive(true);
        int healthToShow = currentHealth;
        for (int j = 0; j < Boss2HealthHolder.transform.childCount; j++)
        {
            if (j < healthToShow)
            {
                Boss2HealthHolder.transform.GetChild(j).gameObject.SetActive(true);
                Boss2HealthHolder.transform.GetChild(j).gameObject.GetComponent<Image>().sprite = spritesHearts[0];
            }
            else if (j < 14)
            {
                Boss2HealthHolder.transform.GetChild(j).gameObject.SetActive(true);
                Boss2HealthHolder.transform.GetChild(j).gameObject.GetComponent<Image>().sprite = spritesHearts[1];
            }
            else
            {
                Boss2HealthHolder.transform.GetChild(j).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same rule with a cap of 20. If the holder has fewer than 20 children, only the children it
    /// has are drawn.
    /// </summary>
    public void SetBoss3Health(int currentHealth)
    {
        Boss3HealthHolder.SetActive(true);
        int healthToShow = currentHealth;
        for (int j = 0; j < Boss3HealthHolder.transform.childCount; j++)
        {
            if (j < healthToShow)
            {
                Boss3HealthHolder.transform.GetChild(j).gameObject.SetActive(true);
                Boss3HealthHolder.transform.GetChild(j).gameObject.GetComponent<Image>().sprite = spritesHearts[0];
            }
            else if (j < 20)
            {
                Boss3HealthHolder.transform.GetChild(j).gameObject.SetActive(true);
                Boss3HealthHolder.transform.GetChild(j).gameObject.GetComponent<Image>().sprite = spritesHearts[1];
            }
            else
            {
                Boss3HealthHolder.transform.GetChild(j).gameObject.SetActive(false);
            }
        }
    }

    public void PressSettings()
    {
        
    }

    /// <summary>
    /// Toggles SkillsPanel and keeps hasPanelOpen equal to the panel's new active state. Unlike the
    /// category buttons, it plays no click sound.
    /// </summary>
    public void PressSKills()
    {
        if(SkillsPanel.activeSelf){
            SkillsPanel.SetActive(false);
            hasPanelOpen=false;
        }else{
            SkillsPanel.SetActive(true);
            hasPanelOpen=true;
        }
    }

    /// <summary>
    /// Switches the skills category tab. Every learn button is hidden and every list entry is reset
    /// to white first, so no selection from the previous tab stays visible.
    /// </summary>
    public void PressButtonTypeOfSkill(int numberOfTypeSkill)
    {
        clickNormalAudio.Play();
        
        for(int j=0; j < buttonLearnSkills.Length; j++){
            buttonLearnSkills[j].SetActive(false);
        }
        
        for(int j=0; j < skillListButtons.Length; j++){
            skillListButtons[j].GetComponent<Image>().color = new Color(255.0f / 255f, 255.0f / 255f, 255.0f / 255f);
        }
        
        // 0 opens Recharge, 1 opens Basic with its scroll panel, and 2 opens Special. The chosen
        // category button is tinted (176, 122, 97)/255 and the other two are set to white. Any
        // other number leaves the panels and category tints unchanged after the clearing above.
        if(numberOfTypeSkill == 0){
            RechargePanel.SetActive(true);
            BasicPanel.SetActive(false);
            BasicScrollPanel.SetActive(false);
            SpecialPanel.SetActive(false);
            buttonRecharge.GetComponent<Image>().color = new Color(176.0f / 255f, 122.0f / 255f, 97.0f / 255f);
            buttonBasic.GetComponent<Image>().color = new Color(255.0f / 255f, 255.0f / 255f, 255.0f / 255f);
            buttonSpecial.GetComponent<Image>().color = new Color(255.0f / 255f, 255.0f / 255f, 255.0f / 255f);
        }
        else if(numberOfTypeSkill == 1){
            RechargePanel.SetActive(false);
            BasicPanel.SetActive(true);
            BasicScrollPanel.SetActive(true);
            SpecialPanel.SetActive(false);
            buttonRecharge.GetComponent<Image>().color = new Color(255.0f / 255f, 255.0f / 255f, 255.0f / 255f);
            buttonBasic.GetComponent<Image>().color = new Color(176.0f / 255f, 122.0f / 255f, 97.0f / 255f);
            buttonSpecial.GetComponent<Image>().color = new Color(255.0f / 255f, 255.0f / 255f, 255.0f / 255f);   
        }
        else if(numberOfTypeSkill == 2){
            RechargePanel.SetActive(false);
            BasicPanel.SetActive(false);
            BasicScrollPanel.SetActive(false);
            SpecialPanel.SetActive(true);
            buttonRecharge.GetComponent<Image>().color = new Color(255.0f / 255f, 255.0f / 255f, 255.0f / 255f);
            buttonBasic.GetComponent<Image>().color = new Color(255.0f / 255f, 255.0f / 255f, 255.0f / 255f);
            buttonSpecial.GetComponent<Image>().color = new Color(176.0f / 255f, 122.0f / 255f, 97.0f / 255f);
        }
    }

    /// <summary>
    /// Opens one hint popup for each index from 0 to 3. Other numbers do nothing. Earlier popups
    /// are not closed here; they stay until UnpressSkillInformation or SelectSkill hides all four.
    /// </summary>
    public void PressSkillInformation(int numberOfSkillInfo)
    {
        if(numberOfSkillInfo == 0){
            HintsForCharge.SetActive(true);
        }
        if(numberOfSkillInfo == 1){
            HintsForSmashing.SetActive(true);
        }
        if(numberOfSkillInfo == 2){
            HintsForDemonKiller.SetActive(true);
        }
        if(numberOfSkillInfo == 3){
            HintsForJumpKiller.SetActive(true);
        }
    }
    
    public void UnpressSkillInformation()
    {
        HintsForCharge.SetActive(false);
        HintsForDemonKiller.SetActive(false);
        HintsForJumpKiller.SetActive(false);
        HintsForSmashing.SetActive(false);
    }

    /// <summary>
    /// Selects a skill in the list. It closes every hint, shows only the matching learn button, and
    /// then hides that button again when the skill cannot be learned. skillNumber must be a valid
    /// index into skillListButtons, and also into buttonLearnSkills for the checked values 5–18, or
    /// the indexing throws.
    /// </summary>
    public void SelectSkill(int skillNumber)
    {
        HintsForCharge.SetActive(false);
        HintsForDemonKiller.SetActive(false);
        HintsForJumpKiller.SetActive(false);
        HintsForSmashing.SetActive(false);
        
        clickNormalAudio.Play();
        
        for(int j=0; j < buttonLearnSkills.Length; j++){
            if(skillNumber == j) buttonLearnSkills[j].SetActive(true);
            else buttonLearnSkills[j].SetActive(false);
        }
        
        // Skill 5 is blocked once maximum health reaches 10. Skills 6–18 are each blocked by their
        // own flag. For example, with skillNumber 8 and hasLongJump true, the loop above shows
        // button 8 and this check hides it, leaving no learn button visible.
        if(skillNumber==5 && Player1.GetComponent<Character>().maxHealthPoints >= 10) buttonLearnSkills[skillNumber].SetActive(false);
        if(skillNumber==6 && hasChargeAttack) buttonLearnSkills[skillNumber].SetActive(false);
        if(skillNumber==7 && hasKniveTraining) buttonLearnSkills[skillNumber].SetActive(false);
        if(skillNumber==8 && hasLongJump) buttonLearnSkills[skillNumber].SetActive(false);
        if(skillNumber==9 && hasSmashingJump) buttonLearnSkills[skillNumber].SetActive(false);
        if(skillNumber==10 && hasUnstoppableBolt) buttonLearnSkills[skillNumber].SetActive(false);
        if(skillNumber==11 && hasShield) buttonLearnSkills[skillNumber].SetActive(false);
        if(skillNumber==12 && hasEndurance) buttonLearnSkills[skillNumber].SetActive(false);
        if(skillNumber==13 && hasDemonSlayer) buttonLearnSkills[skillNumber].SetActive(false);
        if(skillNumber==14 && hasHolyShield) buttonLearnSkills[skillNumber].SetActive(false);
        if(skillNumber==15 && hasDemonKiller) buttonLearnSkills[skillNumber].SetActive(false);
        if(skillNumber==16 && hasAngelsWings) buttonLearnSkills[skillNumber].SetActive(false);
        if(skillNumber==17 && hasJumpKill) buttonLearnSkills[skillNumber].SetActive(false);
        if(skillNumber==18 && hasAngelShield) buttonLearnSkills[skillNumber].SetActive(false);
        
        // All list entries are reset to white before the selected one is tinted (171, 133,
        // 133)/255, so only one entry is highlighted at a time.
        for(int j=0; j < skillListButtons.Length; j++){
          skillListButtons[j].GetComponent<Image>().color = new Color(255.0f / 255f, 255.0f / 255f, 255.0f / 255f);
        }
        currentSelectedSkill = skillNumber;
        skillListButtons[skillNumber].GetComponent<Image>().color = new Color(171.0f / 255f, 133.0f / 255f, 133.0f / 255f);
    }
    
    /// <summary>
    /// Adds an active-skill icon to the HUD row. iconsShow holds one icon id per slot, and 0 marks
    /// an empty slot. An id that is already present is ignored; otherwise the first empty slot
    /// takes it. The icon is placed at x = -320 + 80 × slot, y = 148, for slots 0–5. For example,
    /// with iconsShow {1,0,0,0,0,0} and id 2, slot 1 is used and ChargeIconShow goes to (-240,
    /// 148). Ids 1–7 each map to one icon, and other ids take a slot without showing anything.
    /// </summary>
    public void SetNewIconShow(int iconNumber){
        if(!ContainsValue(iconsShow, iconNumber)){
            for (int i = 0; i < iconsShow.Length; i++)
            {
                // Only the first empty slot is used. A slot index above 5 activates the icon
                // without moving it. When no slot is 0, nothing happens.
                if (iconsShow[i] .Equals(0)){
                    iconsShow[i] = iconNumber;
                    if(iconNumber == 1){
                        MagicShieldCooldownShow.SetActive(true);
                        if(i==0) MagicShieldCooldownShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-320, 148);
                        if(i==1) MagicShieldCooldownShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-240, 148);
                        if(i==2) MagicShieldCooldownShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-160, 148);
                        if(i==3) MagicShieldCooldownShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 148);
                        if(i==4) MagicShieldCooldownShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 148);
                        if(i==5) MagicShieldCooldownShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 148);
                    }
                    else if(iconNumber == 2){
                        ChargeIconShow.SetActive(true);
                        if(i==0) ChargeIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-320, 148);
                        if(i==1) ChargeIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-240, 148);
                        if(i==2) ChargeIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-160, 148);
                        if(i==3) ChargeIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 148);
                        if(i==4) ChargeIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 148);
                        if(i==5) ChargeIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 148);
                    }
                    else if(iconNumber == 3){
                        StunOnLandIconShow.SetActive(true);
                        if(i==0) StunOnLandIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-320, 148);
                        if(i==1) StunOnLandIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-240, 148);
                        if(i==2) StunOnLandIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-160, 148);
                        if(i==3) StunOnLandIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 148);
                        if(i==4) StunOnLandIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 148);
                        if(i==5) StunOnLandIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 148);
                    }
                    else if(iconNumber == 4){
                        LifeStealIconShow.SetActive(true);
                        if(i==0) LifeStealIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-320, 148);
                        if(i==1) LifeStealIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-240, 148);
                        if(i==2) LifeStealIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-160, 148);
                        if(i==3) LifeStealIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 148);
                        if(i==4) LifeStealIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 148);
                        if(i==5) LifeStealIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 148);
                    }
                    else if(iconNumber == 5){
                        ArcAttackIconShow.SetActive(true);
                        if(i==0) ArcAttackIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-320, 148);
                        if(i==1) ArcAttackIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-240, 148);
                        if(i==2) ArcAttackIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-160, 148);
                        if(i==3) ArcAttackIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 148);
                        if(i==4) ArcAttackIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 148);
                        if(i==5) ArcAttackIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 148);
                    }
                    else if(iconNumber == 6){
                        JumpKillerIconShow.SetActive(true);
                        if(i==0) JumpKillerIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-320, 148);
                        if(i==1) JumpKillerIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-240, 148);
                        if(i==2) JumpKillerIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-160, 148);
                        if(i==3) JumpKillerIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 148);
                        if(i==4) JumpKillerIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 148);
                        if(i==5) JumpKillerIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 148);
                    }
                    else if(iconNumber == 7){
                        UnstoppableBoltIconShow.SetActive(true);
                        if(i==0) UnstoppableBoltIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-320, 148);
                        if(i==1) UnstoppableBoltIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-240, 148);
                        if(i==2) UnstoppableBoltIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-160, 148);
                        if(i==3) UnstoppableBoltIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 148);
                        if(i==4) UnstoppableBoltIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 148);
                        if(i==5) UnstoppableBoltIconShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 148);
                    }
                    
                    // The break stops the search after the first empty slot, so an id occupies
                    // exactly one slot.
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Linear scan that returns true at the first equal element; an empty array gives false. With a
    /// value of 0 it returns true whenever an empty slot exists, which is why SetNewIconShow never
    /// stores the id 0.
    /// </summary>
    private bool ContainsValue(int[] lista, int value)
    {
        for (int i = 0; i < lista.Length; i++)
        {
            if (lista[i].Equals(value))
            {
                return true;
            }
        }
        return false;
    }
}
