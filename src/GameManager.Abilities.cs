/*
 * Drives the end-of-run screens and the ability bar of the gameplay UI. Each Press method toggles
 * one of five abilities: it clears any other selection, checks the ammo count or cooldown, moves
 * the shared highlight and asks gameGenerator to mark the reachable targets. The matching SetUse
 * method then spends the charge and clears those marks. RefreshCooldowns counts down the jump and
 * magic shield cooldowns, while the loading variant only redraws them. The other members play the
 * win sequence and return to the menu, show floating player messages, fade audio, pick random
 * sound variants and save when the app is paused mid-run.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public partial class GameManager : MonoBehaviour 
{
    /// <summary>
    /// Waits 3 seconds, fills the win panel for the finished dungeon and language, then shows it.
    /// Child 0 of WinPanel holds the message and child 1 the title. dungeonChoosen and language are
    /// each expected in 0..2, with languages 0, 1 and 2 being English, Portuguese and Spanish going
    /// by the strings. Any other value leaves whatever text the panel already had.
    /// </summary>
    IEnumerator Ending()
	{
        yield return new WaitForSeconds(3);

        if (dungeonChoosen == 0)
        {
            if (language == 0)
            {
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I C T O R Y";
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "Baal is dead, you returned home as a hero.";
            }
            if (language == 1)
            {
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "Baal está morto, você voltou para casa como um herói.";
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I T Ó R I A";
            }
            if (language == 2)
            {
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "Baal está muerto, regresaste a casa como un héroe.";
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I C T O R I A";
            }
        }

        if (dungeonChoosen == 1)
        {
            if (language == 0)
            {
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I C T O R Y";
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "Malphas is dead, you returned home as a hero.";
            }
            if (language == 1)
            {
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "Malphas está morto, você voltou para casa como um herói.";
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I T Ó R I A";
            }
            if (language == 2)
            {
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "Malphas está muerto, regresaste a casa como un héroe.";
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I C T O R I A";
            }
        }

        if (dungeonChoosen == 2) // Map 3
        {
            if (language == 0)
            {
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I C T O R Y";
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "The Devil is dead, you returned home as a hero.";
            }
            if (language == 1)
            {
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "O Diablo está morto, você voltou para casa como um herói.";
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I T Ó R I A";
            }
            if (language == 2)
            {
                WinPanel.transform.GetChild(0).GetComponent<Text>().text = "El Diablo está muerto, regresaste a casa como un héroe.";
                WinPanel.transform.GetChild(1).GetComponent<Text>().text = "V I C T O R I A";
            }
        }

        // The panel is activated only after its texts are written, so it first appears with the
        // new wording.
        WinPanel.SetActive(true);
    }

    /// <summary>
    /// Leaves the win screen. It hides every tutorial, options and result panel and fades a black
    /// fader in over 0.5 s. It then hands the return to the menu to SetEndingBackToCampaignMenu,
    /// which swaps the screens once the fader is opaque.
    /// </summary>
    public void ContinueAfterWin()
    {
        // Cleared so OnApplicationPause is no longer held back by training mode.
        isTraining = false;
        clickNormalAudio.Play();
        Tutorial1.SetActive(false);
        Tutorial2Weapons.SetActive(false);
        Tutorial1Hints.SetActive(false);
        Tutorial2WeaponsHints.SetActive(false);
        OptionsPanel.SetActive(false);
        OptionsPanelTraining.SetActive(false);
        EndOfTrainingPanel.SetActive(false);
        WinPanel.SetActive(false);
        LosePanel.SetActive(false);
        // The fader starts as fully transparent black, so activating it shows nothing until the
        // alpha tween below runs.
        RetryFader.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        RetryFader.SetActive(true);
        // Starts the highlight fade-out so no ability highlight stays visible over the menu.
        UnSelectAnyButton();
        LeanTween.alpha(RetryFader.GetComponent<RectTransform>(), 1, 0.5f).setEase(LeanTweenType.easeOutSine);
        // Started by name; its first 0.5 s wait matches the length of the fade-in above.
        StartCoroutine("SetEndingBackToCampaignMenu");
    }

	/// <summary>
	/// Runs in two 0.5 s stages. With the screen black, it stops the music and ambient sources,
	/// resets NPCs, swaps the gameplay UI for the menu background and starts fading the fader out.
	/// Once that fade ends, it shows the menu buttons, slides the title in and deactivates the
	/// fader.
	/// </summary>
	IEnumerator SetEndingBackToCampaignMenu()
	{
        yield return new WaitForSeconds(0.5f);

        LoseImageDeath.SetActive(false);
        lavaAmbientAudio.Stop();
        normalLevelsMusic.Stop();
        hardLevelsMusic.Stop();
        bossLevelMusic.Stop();
        gameGenerator.ResetAllNPC();
        UnSelectAnyButton();
        GameplayUIHolder.SetActive(false);
        CurrentLevelShow.SetActive(false);
        ButtonPause.SetActive(false);
        backgroundImage.SetActive(true);
        CompanyName.SetActive(true);
        LeanTween.alpha(RetryFader.GetComponent<RectTransform>(), 0, 0.5f).setEase(LeanTweenType.easeOutSine);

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
        // The title is placed at y 1130 and moved to y 770 over 2 s, so it slides down into place
        // on each return.
        GameNameHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 1130f);
        GameNameHolder.SetActive(true);
        LeanTween.move(GameNameHolder.GetComponent<RectTransform>(), new Vector3(0, 770, 0), 2f);
        // Deactivated only after the 0.5 s fade-out has finished, so the fade is seen in full.
        RetryFader.SetActive(false);
    }

    /// <summary>
    /// buttonNumber is the ability number minus one (0 jump to 4 stun grenade). Any other value
    /// leaves the highlight at its previous position. A fade-out and hiding still pending from
    /// UnSelectAnyButton are stopped first. Alpha is set to 0 before activation so the 0.2 s tween
    /// fades in from clear.
    /// </summary>
    private void ButtonSelectedOn(int buttonNumber)
    {
        // UnSelectAnyButton starts this coroutine by name, and only a coroutine started by name
        // can be stopped by name, so both sides must keep the string form. Without this stop, a
        // pending deactivation would hide the highlight 0.2 s after it was shown.
        StopCoroutine("SetInactiveButtonSelection");
        // Cancels the running fade-out tween so it cannot fight the fade-in set up below.
        LeanTween.cancel(ButtonSelected);
        ButtonSelected.GetComponent<Image>().color = new Color(1, 1, 1, 0f);
        ButtonSelected.SetActive(true);

        if(buttonNumber == 0)
            ButtonSelected.GetComponent<RectTransform>().anchoredPosition = ButtonJump.GetComponent<RectTransform>().anchoredPosition;
        if (buttonNumber == 1)
            ButtonSelected.GetComponent<RectTransform>().anchoredPosition = ButtonExplosiveGrenade.GetComponent<RectTransform>().anchoredPosition;
        if (buttonNumber == 2)
            ButtonSelected.GetComponent<RectTransform>().anchoredPosition = ButtonKnives.GetComponent<RectTransform>().anchoredPosition;
        if (buttonNumber == 3)
            ButtonSelected.GetComponent<RectTransform>().anchoredPosition = ButtonCrossbow.GetComponent<RectTransform>().anchoredPosition;
        if (buttonNumber == 4)
            ButtonSelected.GetComponent<RectTransform>().anchoredPosition = ButtonStunGrenade.GetComponent<RectTransform>().anchoredPosition;

        LeanTween.alpha(ButtonSelected.GetComponent<RectTransform>(), 1, 0.2f);
    }

    /// <summary>
    /// Fades the highlight to clear over 0.2 s and deactivates it after the same delay. A
    /// ButtonSelectedOn call inside that window cancels both.
    /// </summary>
    private void UnSelectAnyButton()
    {
        LeanTween.alpha(ButtonSelected.GetComponent<RectTransform>(), 0, 0.2f);
        StartCoroutine("SetInactiveButtonSelection");
    }

    IEnumerator SetInactiveButtonSelection()
    {
        yield return new WaitForSeconds(0.2f);
        ButtonSelected.SetActive(false);
    }

    /// <summary>
    /// Toggles jump targeting. Pressing while jump (ability 1) is selected cancels it with the back
    /// sound. Otherwise any other selection is cleared first, and jump is selected only when
    /// jumpCooldown is zero or less; on cooldown the press leaves nothing selected and plays no
    /// sound. The range is 2, or 3 with hasLongJump, or 4 with hasAngelsWings. Wings is checked
    /// last, so with both upgrades the range is 4.
    /// </summary>
    public void PressJump()
    {
        if (hasAbilitySelected && abilityNumberSelected == 1)
        {
            hasAbilitySelected = false;
            abilityNumberSelected = 0;
            UnSelectAnyButton();
            // Jump's selected marker is child 3, while the other buttons use child 2, because
            // jump's children 1 and 2 are the cooldown overlay and its number.
            ButtonJump.transform.GetChild(3).gameObject.SetActive(false);
            clickBackAudio.Play();
            // Clears the target marks that SetPossiblePointsOfJump put up on selection.
            gameGenerator.SetPossiblePointsAbilityOff();
        } else
        {
            if(hasAbilitySelected)
                ResetAllButtons();

            if (jumpCooldown <= 0)
            {
                hasAbilitySelected = true;
                abilityNumberSelected = 1;
                ButtonSelectedOn(0);
                ButtonJump.transform.GetChild(3).gameObject.SetActive(true);
                jumpRange = 2;
                if (hasLongJump)
                    jumpRange = 3;
                if (hasAngelsWings)
                    jumpRange = 4;
                clickNormalAudio.Play();

                gameGenerator.SetPossiblePointsOfJump(jumpRange);
            }
        }
    }

    /// <summary>
    /// Spends the jump. It clears the selection, starts the cooldown at 4 with hasEndurance or 5
    /// otherwise, and shows the full overlay with its number. isFirstTimeJump makes the next
    /// RefreshCooldowns call skip its decrement. Traced from 5: that call only clears the flag, the
    /// next calls show 4 (fill 0.8), 3, 2 and 1, and the fifth decrement hides the overlay, so six
    /// calls pass before jump is ready again.
    /// </summary>
    public void SetUseJump()
    {
        UnSelectAnyButton();
        float defaultTimeInCooldown = 0;
        hasAbilitySelected = false;
        abilityNumberSelected = 0;
        if (hasEndurance)
        {
            jumpCooldown = 4;
            defaultTimeInCooldown = 4;
        }
        else
        {
            jumpCooldown = 5;
            defaultTimeInCooldown = 5;
        }
        isFirstTimeJump = true;
        ButtonJump.GetComponent<Image>().color = new Color(1, 1, 1);

        ButtonJump.transform.GetChild(3).gameObject.SetActive(false);

        ButtonJump.transform.GetChild(1).gameObject.SetActive(true);
        // defaultTimeInCooldown is a float, so this divides in floating point; right after use it
        // is 5/5 = 1, a full overlay.
        ButtonJump.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = jumpCooldown / defaultTimeInCooldown;
        ButtonJump.transform.GetChild(2).gameObject.SetActive(true);
        ButtonJump.transform.GetChild(2).gameObject.GetComponent<Text>().text = string.Empty + jumpCooldown;

        gameGenerator.SetPossiblePointsAbilityOff();
    }

    /// <summary>
    /// Same toggle as PressJump, here for ability 2. It is gated by numberOfGrenadesHE instead of a
    /// cooldown and uses a fixed target range of 4.
    /// </summary>
    public void PressHolyGrenade()
    {
        if (hasAbilitySelected && abilityNumberSelected == 2)
        {
            hasAbilitySelected = false;
            abilityNumberSelected = 0;
            UnSelectAnyButton();
            ButtonExplosiveGrenade.transform.GetChild(2).gameObject.SetActive(false);
            clickBackAudio.Play();
            gameGenerator.SetPossiblePointsAbilityOff();
        }
        else
        {
            if(hasAbilitySelected)
                ResetAllButtons();

            if (numberOfGrenadesHE > 0)
            {
                hasAbilitySelected = true;
                abilityNumberSelected = 2;
                ButtonSelectedOn(1);
                ButtonExplosiveGrenade.transform.GetChild(2).gameObject.SetActive(true);
                clickNormalAudio.Play();

                gameGenerator.SetPossiblePointsOfHE(4);
            }
        }
    }

    /// <summary>
    /// Spends one explosive grenade and refreshes the count labels. The count was checked in
    /// PressHolyGrenade before selecting; this method only decrements it.
    /// </summary>
    public void SetUseHE()
    {
        UnSelectAnyButton();
        numberOfGrenadesHE--;
        hasAbilitySelected = false;
        abilityNumberSelected = 0;
        ButtonExplosiveGrenade.GetComponent<Image>().color = new Color(1, 1, 1);
        ButtonExplosiveGrenade.transform.GetChild(2).gameObject.SetActive(false);

        gameGenerator.SetPossiblePointsAbilityOff();
        RefreshAllActionButton();
    }

    /// <summary>
    /// Toggle for ability 3, gated by numberOfKnives. The range is 3 with hasKniveTraining and 2
    /// otherwise, and it is recomputed on each selection.
    /// </summary>
    public void PressKnives()
    {
        if (hasAbilitySelected && abilityNumberSelected == 3)
        {
            hasAbilitySelected = false;
            abilityNumberSelected = 0;
            UnSelectAnyButton();            
            ButtonKnives.transform.GetChild(2).gameObject.SetActive(false);
            clickBackAudio.Play();
            gameGenerator.SetPossiblePointsAbilityOff();
        }
        else
        {
            if (hasAbilitySelected)
                ResetAllButtons();

            if (numberOfKnives > 0)
            {
                hasAbilitySelected = true;
                abilityNumberSelected = 3;
                ButtonSelectedOn(2);
                ButtonKnives.transform.GetChild(2).gameObject.SetActive(true);
                if (hasKniveTraining)
                    kniveThrowingRange = 3;
                else
                    kniveThrowingRange = 2;
                clickNormalAudio.Play();

                gameGenerator.SetPossiblePointsOfKnive(kniveThrowingRange);
            }
        }
    }

    /// <summary>
    /// Spends one knife, clears the target marks and updates the four count labels.
    /// </summary>
    public void SetUseKnives()
    {
        UnSelectAnyButton();
        numberOfKnives--;
        hasAbilitySelected = false;
        abilityNumberSelected = 0;
        ButtonKnives.GetComponent<Image>().color = new Color(1, 1, 1);
        ButtonKnives.transform.GetChild(2).gameObject.SetActive(false);

        gameGenerator.SetPossiblePointsAbilityOff();
        RefreshAllActionButton();
    }

    /// <summary>
    /// Toggle for ability 4, gated by numberOfBolts. The range comes from crossbowRange, which this
    /// method reads but does not change.
    /// </summary>
    public void PressCrossbow()
    {
        if (hasAbilitySelected && abilityNumberSelected == 4)
        {
            hasAbilitySelected = false;
            abilityNumberSelected = 0;
            UnSelectAnyButton();
            ButtonCrossbow.transform.GetChild(2).gameObject.SetActive(false);
            clickBackAudio.Play();
            gameGenerator.SetPossiblePointsAbilityOff();
        }
        else
        {
            if (hasAbilitySelected)
                ResetAllButtons();

            if (numberOfBolts > 0)
            {
                hasAbilitySelected = true;
                abilityNumberSelected = 4;
                ButtonSelectedOn(3);
                ButtonCrossbow.transform.GetChild(2).gameObject.SetActive(true);
                clickNormalAudio.Play();

                gameGenerator.SetPossiblePointsOfCrossbow(crossbowRange);
            }
        }
    }

    /// <summary>
    /// Spends one bolt and refreshes the labels, in the same order as the other SetUse methods.
    /// </summary>
    public void SetUseCrossbow()
    {
        UnSelectAnyButton();
        numberOfBolts--;
        hasAbilitySelected = false;
        abilityNumberSelected = 0;
        ButtonCrossbow.GetComponent<Image>().color = new Color(1, 1, 1);
        ButtonCrossbow.transform.GetChild(2).gameObject.SetActive(false);

        gameGenerator.SetPossiblePointsAbilityOff();
        RefreshAllActionButton();
    }

    /// <summary>
    /// Toggle for ability 5, gated by numberOfGrenadesStun.
    /// </summary>
    public void PressStunGrenade()
    {
        if (hasAbilitySelected && abilityNumberSelected == 5)
        {
            hasAbilitySelected = false;
            abilityNumberSelected = 0;
            UnSelectAnyButton();
            ButtonStunGrenade.transform.GetChild(2).gameObject.SetActive(false);
            clickBackAudio.Play();
            gameGenerator.SetPossiblePointsAbilityOff();
        }
        else
        {
            if (hasAbilitySelected)
                ResetAllButtons();

            if (numberOfGrenadesStun > 0)
            {
                hasAbilitySelected = true;
                abilityNumberSelected = 5;
                ButtonSelectedOn(4);
                ButtonStunGrenade.transform.GetChild(2).gameObject.SetActive(true);
                clickNormalAudio.Play();

                // Uses the explosive grenade's target marking with the same range of 4, so both
                // grenades can reach the same tiles.
                gameGenerator.SetPossiblePointsOfHE(4);
            }
        }
    }

    /// <summary>
    /// Spends one stun grenade; it mirrors SetUseHE for the other count.
    /// </summary>
    public void SetUseStunGrenade()
    {
        UnSelectAnyButton();
        numberOfGrenadesStun--;
        hasAbilitySelected = false;
        abilityNumberSelected = 0;
        ButtonStunGrenade.GetComponent<Image>().color = new Color(1, 1, 1);
        ButtonStunGrenade.transform.GetChild(2).gameObject.SetActive(false);

        gameGenerator.SetPossiblePointsAbilityOff();
        RefreshAllActionButton();
    }

    /// <summary>
    /// Clears the selection state, every button's marker and the highlight without playing a
    /// sound. A calling Press method that selects its own ability shows the highlight again.
    /// </summary>
    private void ResetAllButtons()
    {
        UnSelectAnyButton();
        hasAbilitySelected = false;
        abilityNumberSelected = 0;
        gameGenerator.SetPossiblePointsAbilityOff();

        // Every button is reset to a white tint with its marker hidden, including buttons that
        // were not selected.
        ButtonJump.GetComponent<Image>().color = new Color(1, 1, 1);
        ButtonJump.transform.GetChild(3).gameObject.SetActive(false);

        ButtonExplosiveGrenade.GetComponent<Image>().color = new Color(1, 1, 1);
        ButtonExplosiveGrenade.transform.GetChild(2).gameObject.SetActive(false);

        ButtonCrossbow.GetComponent<Image>().color = new Color(1, 1, 1);
        ButtonCrossbow.transform.GetChild(2).gameObject.SetActive(false);

        ButtonKnives.GetComponent<Image>().color = new Color(1, 1, 1);
        ButtonKnives.transform.GetChild(2).gameObject.SetActive(false);

        ButtonStunGrenade.GetComponent<Image>().color = new Color(1, 1, 1);
        ButtonStunGrenade.transform.GetChild(2).gameObject.SetActive(false);
    }

    /// <summary>
    /// Redraws the jump and magic shield cooldown displays from the stored values without
    /// decrementing them, for use after stored state is restored. A positive jumpCooldown with
    /// isFirstTimeJump set only clears the flag, as in RefreshCooldowns, and leaves the display as
    /// it was. A zero shield cooldown with hasAngelShield activates the shield.
    /// </summary>
    private void RefreshCoolsDownsForLoading()
    {
        float defaultTimeInCooldown = 0;
        if (hasEndurance)
        {
            defaultTimeInCooldown = 4;
        }
        else
        {
            defaultTimeInCooldown = 5;
        }
        if (jumpCooldown > 0)
        {
            if (!isFirstTimeJump)
            {
                if (jumpCooldown <= 0)
                {
                    ButtonJump.transform.GetChild(1).gameObject.SetActive(false);
                    ButtonJump.transform.GetChild(2).gameObject.SetActive(false);
                    jumpCooldown = 0;
                }
                else
                {
                    ButtonJump.transform.GetChild(1).gameObject.SetActive(true);
                    ButtonJump.transform.GetChild(2).gameObject.SetActive(true);
                    // Fill is the remaining cooldown over the full cooldown; for example, 2 left
                    // of 5 gives 0.4.
                    ButtonJump.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = jumpCooldown / defaultTimeInCooldown;
                    ButtonJump.transform.GetChild(2).gameObject.GetComponent<Text>().text = string.Empty + jumpCooldown;
                }
            }
            else
            {
                isFirstTimeJump = false;
            }
        }
        else
        {
            ButtonJump.transform.GetChild(1).gameObject.SetActive(false);
            ButtonJump.transform.GetChild(2).gameObject.SetActive(false);
            jumpCooldown = 0;
        }

        if (magicShieldCooldown > 0)
        {
            if (magicShieldCooldown <= 0)
            {
                Player1.GetComponent<Character>().ActivateShield();
                magicShieldCooldown = 0;
                MagicShieldCooldownShow.transform.GetChild(0).gameObject.SetActive(false);
                MagicShieldCooldownShow.transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                MagicShieldCooldownShow.transform.GetChild(0).gameObject.SetActive(true);
                MagicShieldCooldownShow.transform.GetChild(1).gameObject.SetActive(true);
                // The shield cooldown starts at 6 in SetMagicShieldDepleted, so 3 remaining gives
                // a fill of 0.5.
                MagicShieldCooldownShow.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = (float)magicShieldCooldown / 6;
                MagicShieldCooldownShow.transform.GetChild(1).gameObject.GetComponent<Text>().text = string.Empty + magicShieldCooldown;
            }
        }
        else
        {
            if (hasAngelShield)
            {
                Player1.GetComponent<Character>().ActivateShield();
                magicShieldCooldown = 0;
                MagicShieldCooldownShow.transform.GetChild(0).gameObject.SetActive(false);
                MagicShieldCooldownShow.transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Advances both cooldowns by one step per call. Jump counts down unless the flag set at use is
    /// still on, and hides its overlay on reaching zero. The shield counts down from 6 and calls
    /// ActivateShield on the step that reaches zero. With hasAngelShield, ActivateShield is also
    /// called on every call while the shield cooldown is already zero.
    /// </summary>
    public void RefreshCooldowns()
    {
        float defaultTimeInCooldown = 0;
        if (hasEndurance)
        {
            defaultTimeInCooldown = 4;
        }
        else
        {
            defaultTimeInCooldown = 5;
        }
        if (jumpCooldown > 0)
        {
            if (!isFirstTimeJump)
            {
                jumpCooldown--;
                if (jumpCooldown <= 0)
                {
                    ButtonJump.transform.GetChild(1).gameObject.SetActive(false);
                    ButtonJump.transform.GetChild(2).gameObject.SetActive(false);
                    jumpCooldown = 0;
                }
                else
                {
                    ButtonJump.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = jumpCooldown / defaultTimeInCooldown;
                    ButtonJump.transform.GetChild(2).gameObject.GetComponent<Text>().text = string.Empty + jumpCooldown;
                }
            }
            else
            {
                isFirstTimeJump = false;
            }
        }
        else
        {
            // Reached when jump is not counting down; hiding the overlay again keeps it hidden
            // after ResetCooldowns.
            ButtonJump.transform.GetChild(1).gameObject.SetActive(false);
            ButtonJump.transform.GetChild(2).gameObject.SetActive(false);
            jumpCooldown = 0;
        }

        if (magicShieldCooldown > 0)
        {
            // Traced from 6: calls show 5, 4, 3, 2 and 1, and the sixth call reaches 0,
            // reactivates the shield and hides the display.
            magicShieldCooldown--;
            if (magicShieldCooldown <= 0)
            {
                Player1.GetComponent<Character>().ActivateShield();
                magicShieldCooldown = 0;
                MagicShieldCooldownShow.transform.GetChild(0).gameObject.SetActive(false);
                MagicShieldCooldownShow.transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                MagicShieldCooldownShow.transform.GetChild(0).gameObject.SetActive(true);
                MagicShieldCooldownShow.transform.GetChild(1).gameObject.SetActive(true);
                MagicShieldCooldownShow.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = (float)magicShieldCooldown / 6;
                MagicShieldCooldownShow.transform.GetChild(1).gameObject.GetComponent<Text>().text = string.Empty + magicShieldCooldown;
            }
        } else
        {
            if(hasAngelShield)
            {
                Player1.GetComponent<Character>().ActivateShield();
                magicShieldCooldown = 0;
                MagicShieldCooldownShow.transform.GetChild(0).gameObject.SetActive(false);
                MagicShieldCooldownShow.transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Zeroes both cooldowns and runs RefreshCooldowns so both displays hide at once; with
    /// hasAngelShield this also activates the shield.
    /// </summary>
    public void ResetCooldowns()
    {
        jumpCooldown = 0;
        magicShieldCooldown = 0;
        RefreshCooldowns();
    }

    /// <summary>
    /// Starts the 6-step shield cooldown and shows it full, reading fill and number back through
    /// GetMagicShieldCooldown. RefreshCooldowns then counts it down and reactivates the shield at
    /// zero.
    /// </summary>
    public void SetMagicShieldDepleted()
    {
        magicShieldCooldown = 6;
        MagicShieldCooldownShow.transform.GetChild(0).gameObject.SetActive(true);
        MagicShieldCooldownShow.transform.GetChild(1).gameObject.SetActive(true);
        MagicShieldCooldownShow.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = (float)GetMagicShieldCooldown()/6;
        MagicShieldCooldownShow.transform.GetChild(1).gameObject.GetComponent<Text>().text = string.Empty + GetMagicShieldCooldown();

    }

    /// <summary>
    /// Writes the four consumable counts into child 1 of their buttons. Jump is left out because
    /// its child 1 is the cooldown overlay.
    /// </summary>
    public void RefreshAllActionButton()
    {
        ButtonKnives.transform.GetChild(1).gameObject.GetComponent<Text>().text = string.Empty + numberOfKnives;
        ButtonCrossbow.transform.GetChild(1).gameObject.GetComponent<Text>().text = string.Empty + numberOfBolts;
        ButtonExplosiveGrenade.transform.GetChild(1).gameObject.GetComponent<Text>().text = string.Empty + numberOfGrenadesHE;
        ButtonStunGrenade.transform.GetChild(1).gameObject.GetComponent<Text>().text = string.Empty + numberOfGrenadesStun;
    }

    /// <summary>
    /// Shows a message over the player using the first inactive object in the PlayerMessageTexts
    /// pool; if every entry is active, the message is dropped. The text starts 20 units above the
    /// player and rises 45 more over 1 s while fading. It is deactivated after 1 s, which returns
    /// it to the pool.
    /// </summary>
    public void SetPlayerMessage(string message)
    {
        for (int i = 0; i < PlayerMessageTexts.Length; i++)
        {
            if (!PlayerMessageTexts[i].activeSelf)
            {
                PlayerMessageTexts[i].transform.position = Player1.transform.position + new Vector3(0, 20, 0);
                PlayerMessageTexts[i].GetComponent<TextMeshPro>().text = message;
                PlayerMessageTexts[i].GetComponent<MeshRenderer>().sortingLayerName = "upground";
                PlayerMessageTexts[i].GetComponent<TextMeshPro>().color = new Color(1, 1, 1, 1f);
                PlayerMessageTexts[i].SetActive(true);
                LeanTween.move(PlayerMessageTexts[i], PlayerMessageTexts[i].transform.position + new Vector3(0, 45, 0), 1f);
                StartCoroutine(FadeOutPlayerText(PlayerMessageTexts[i], 1f));
                StartCoroutine(DisablePlayerText(PlayerMessageTexts[i]));
                // Stops at the first free entry so each message takes exactly one object.
                break;
            }
        }
    }

    /// <summary>
    /// Lerp(0, 1, x) equals x for x in 0..1, so alpha falls linearly; at t = 0.25 of a 1 s fade it
    /// is 0.75. The loop ends once t reaches fadeTime, and DisablePlayerText hides the object at
    /// the same 1 s mark.
    /// </summary>
    IEnumerator FadeOutPlayerText(GameObject textToFade, float fadeTime)
    {
        float t = 0f;
        while (t < fadeTime)
        {
            textToFade.GetComponent<TextMeshPro>().color = new Color(1, 1, 1, 1f - Mathf.Lerp(0f, 1f, t / fadeTime));
            yield return null;
            t += Time.deltaTime;
        }
    }

    IEnumerator DisablePlayerText(GameObject thisText)
    {
        yield return new WaitForSeconds(1f);
        thisText.SetActive(false);
    }

    /// <summary>
    /// Lowers the volume by startVolume * deltaTime / FadeTime each frame, so it reaches zero after
    /// about FadeTime seconds; from 0.8 over 2 s with 0.02 s frames, the step is 0.008. It then
    /// stops the source and restores the starting volume so the next Play starts at full level. A
    /// source already at volume 0 is stopped at once.
    /// </summary>
    public IEnumerator FadeOut(AudioSource audioSource, float FadeTime)
    {
        float startVolume = audioSource.volume;

        while (audioSource.volume > 0)
        {
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;

            yield return null;
        }

        audioSource.Stop();
        audioSource.volume = startVolume;
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so 0 to 3 pick the four footsteps
    /// with equal chance. The last return is only a fallback.
    /// </summary>
    public AudioSource GetFootStepAudio()
    {
        int random = UnityEngine.Random.Range(0, 4);

        if (random == 0)
            return footstep1Audio;
        if (random == 1)
            return footstep2Audio;
        if (random == 2)
            return footstep3Audio;
        if (random == 3)
            return footstep4Audio;
        return footstep1Audio;
    }

    /// <summary>
    /// Same pattern over five impact sounds, using values 0 to 4.
    /// </summary>
    public AudioSource GetProjectileImpact()
    {
        int random = UnityEngine.Random.Range(0, 5);

        if (random == 0)
            return projectileImpact1Audio;
        if (random == 1)
            return projectileImpact2Audio;
        if (random == 2)
            return projectileImpact3Audio;
        if (random == 3)
            return projectileImpact4Audio;
        if (random == 4)
            return projectileImpact5Audio;
        return projectileImpact1Audio;
    }

    /// <summary>
    /// Picks among impacts 2 to 5 only; impact 1 is never returned here.
    /// </summary>
    public AudioSource GetProjectileImpactForKnive()
    {
        int random = UnityEngine.Random.Range(0, 4);

        if (random == 0)
            return projectileImpact2Audio;
        if (random == 1)
            return projectileImpact3Audio;
        if (random == 2)
            return projectileImpact4Audio;
        if (random == 3)
            return projectileImpact5Audio;
        return projectileImpact2Audio;
    }

    /// <summary>
    /// Two-way pick; 0 and 1 are equally likely.
    /// </summary>
    public AudioSource GetHitShieldProjectile()
    {
        int random = UnityEngine.Random.Range(0, 2);

        if (random == 0)
            return projectileHitShield1;
        if (random == 1)
            return projectileHitShield2;
        return projectileHitShield1;
    }

    /// <summary>
    /// Same two-way pick as GetHitShieldProjectile, over the two throw sounds.
    /// </summary>
    public AudioSource KniveThrowAudio()
    {
        int random = UnityEngine.Random.Range(0, 2);

        if (random == 0)
            return throwKnive1Audio;
        if (random == 1)
            return throwKnive2Audio;
        return throwKnive1Audio;
    }

    /// <summary>
    /// Same two-way pick, over the two charge sounds.
    /// </summary>
    public AudioSource ChargeAudio()
    {
        int random = UnityEngine.Random.Range(0, 2);

        if (random == 0)
            return charge1Audio;
        if (random == 1)
            return charge2Audio;
        return charge1Audio;
    }

    /// <summary>
    /// Saves when the app goes to the background (pauseStatus true) during a non-training run. It
    /// saves only while the gameplay UI is shown and the player has health above 0. Resuming
    /// (pauseStatus false) does nothing.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus)
        {
            if(!isTraining)
            {
                if(GameplayUIHolder.activeSelf)
                {
                    if(Player1.GetComponent<Character>().healthPoints>0)
                    {
                        SaveGame();
                    }
                }
            }
        }
    }
}
