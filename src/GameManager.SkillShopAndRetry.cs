/*
 * Runs the skill shop, the tooltips for owned power icons, the short red warning messages in the
 * skill panel, the retry flow after a loss, and the trigger for a dungeon's ending on the shared
 * GameManager state. PressLearnSkill checks the XP cost in skillListPrice, deducts it, applies the
 * effect and then refreshes the panel. When a purchase fails it calls one of the message methods.
 * Every message method cancels the previous fade and hide timer, shows red text, fades it out and
 * hides it with the DisableInfoText coroutine. Retry fades a black overlay in, and
 * SetRetryFaderOut resets the run behind it before fading back out. SetEnding saves the finished
 * dungeon with ES2 and clears the saved-game flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class GameManager : MonoBehaviour {
	
	/// <summary>
	/// Activates the tooltip, then writes into its first child's Text the string for this icon
	/// number and the current language (0, 1 or 2). The numbers match the ones PressLearnSkill
	/// passes to SetNewIconShow. For a number outside 1 to 7, or an unknown language, the tooltip
	/// still shows but keeps whatever text it had before.
	/// </summary>
	public void MouseOverIconShowPower(int numberOfIcon){
		IconTooltipShow.SetActive(true);
		if(numberOfIcon==1){
			if(language==0){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Magic Shield available";
			}
			if(language==1){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Escudo Mágico disponível";
			}
			if(language==2){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Escudo Mágico disponible";
			}
		}
		if(numberOfIcon==2){
			if(language==0){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Charge Attack available";
			}
			if(language==1){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Ataque Carga disponível";	
			}
			if(language==2){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Ataque Carga disponible";
			}
		}
		if(numberOfIcon==3){
			if(language==0){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Stun Jump available";
			}
			if(language==1){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Pulo Atordoador disponível";
			}
			if(language==2){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Salto Aturdidor disponible";
			}
		}
		if(numberOfIcon==4){
			if(language==0){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Demon Killer";
			}
			if(language==1){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Mata Demónios";
			}
			if(language==2){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Mata Demonios";
			}
		}
		if(numberOfIcon==5){
			if(language==0){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Arc Attack Available";
			}
			if(language==1){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Ataque em Arco disponível";
			}
			if(language==2){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Ataque en Arco disponible";
			}
		}
		if(numberOfIcon==6){
			if(language==0){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Jump Killer Available";
			}
			if(language==1){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Pulo Assassino disponível";
			}
			if(language==2){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Salto Asesino disponible";
			}
		}
		if(numberOfIcon==7){
			if(language==0){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Unstoppable Bolts Available";
			}
			if(language==1){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Setas Imparáveis disponiveis";
			}
			if(language==2){
				IconTooltipShow.transform.GetChild(0).GetComponent<Text>().text = "Flechas Imparables disponibles";
			}
		}
	}
	
	/// <summary>
	/// Counterpart of MouseOverIconShowPower: hides the tooltip without clearing its text, so the
	/// next hover overwrites the text.
	/// </summary>
	public void MouseStopIconShowPower(){
		IconTooltipShow.SetActive(false);
	}
	
	/// <summary>
	/// Zeroes every slot of iconsShow in place. The array keeps its length.
	/// </summary>
	public void ClearIconShows(){
		for(int a=0;a<iconsShow.Length;a++){
			iconsShow[a] = 0;
		}
	}
	
	/// <summary>
	/// Uses currentSelectedSkill as the case label and also as the index into skillListPrice and
	/// buttonLearnSkills, so those arrays must follow the same order as the cases. An index with no
	/// case changes nothing except the final panel refresh.
	/// </summary>
	public void PressLearnSkill(){
		switch(currentSelectedSkill){
			case 0:
			// Heal: it needs enough XP and health below maximum. For example, with XP 5, price 3
			// and health 2 of 3, XP drops to 2 and RestoreHealth(10) is asked to restore 10.
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill] && Player1.GetComponent<Character>().healthPoints!=Player1.GetComponent<Character>().maxHealthPoints){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			Player1.GetComponent<Character>().RestoreHealth(10);
			getEquipmentSkillAudio.Play();
			}
			else
			if(Player1.GetComponent<Character>().healthPoints==Player1.GetComponent<Character>().maxHealthPoints){
				if(language==0){
					SetMessageToDisplay("Health already full");
				}
				if(language==1){
					SetMessageToDisplay("Saúde já está no máximo");
				}
				if(language==2){
					SetMessageToDisplay("Salud ya llena");
				}
			}
			else
			NotEnoughExperiencePoints();
			break;
			case 1:
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill]){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			// Consumables have no ownership flag or cap, and their button stays active, so they
			// can be bought repeatedly. RefreshAllActionButton redraws the counts after each
			// purchase.
			numberOfBolts+=3;
			RefreshAllActionButton();
			getEquipmentSkillAudio.Play();
			}
			else
			NotEnoughExperiencePoints();
			break;
			case 2:
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill]){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			numberOfKnives+=3;
			RefreshAllActionButton();
			getEquipmentSkillAudio.Play();
			}
			else
			NotEnoughExperiencePoints();
			break;
			case 3:
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill]){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			numberOfGrenadesHE+=1;
			RefreshAllActionButton();
			getEquipmentSkillAudio.Play();
			}
			else
			NotEnoughExperiencePoints();
			break;
			case 4:
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill]){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			numberOfGrenadesStun+=1;
			RefreshAllActionButton();
			getEquipmentSkillAudio.Play();
			}
			else
			NotEnoughExperiencePoints();
			break;
			case 5:
			// Max-health upgrade, allowed only while the maximum is below 10. After
			// IncreaseMaxHealth, reaching 10 or more hides this skill's button. For example, a
			// maximum of 9 that rises to 10 hides the button in the same purchase.
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill] && Player1.GetComponent<Character>().maxHealthPoints<10){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			Player1.GetComponent<Character>().IncreaseMaxHealth();
			if(Player1.GetComponent<Character>().maxHealthPoints >= 10){
				buttonLearnSkills[currentSelectedSkill].SetActive(false);
			}
			getEquipmentSkillAudio.Play();
			}
			else
			if(Player1.GetComponent<Character>().maxHealthPoints<10)
			NotEnoughExperiencePoints();
			break;
			case 6:
			// From here on, each skill is a one-time purchase. Its has... flag guards it, and its
			// button is hidden as soon as it is bought. If the guard fails for any reason, the
			// branch ends in the XP message.
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill] && hasChargeAttack==false){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			hasChargeAttack=true;
			buttonLearnSkills[currentSelectedSkill].SetActive(false);
			// Adds icon 2, whose tooltip text comes from MouseOverIconShowPower case 2.
			SetNewIconShow(2);
			getEquipmentSkillAudio.Play();
			}
			else
			NotEnoughExperiencePoints();
			break;
			case 7:
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill] && hasKniveTraining==false){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			hasKniveTraining = true;
			buttonLearnSkills[currentSelectedSkill].SetActive(false);
			getEquipmentSkillAudio.Play();
			}
			else
			NotEnoughExperiencePoints();
			break;
			case 8:
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill] && hasLongJump==false){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			hasLongJump=true;
			buttonLearnSkills[currentSelectedSkill].SetActive(false);
			getEquipmentSkillAudio.Play();
			}
			else
			NotEnoughExperiencePoints();
			break;
			case 9:
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill] && hasSmashingJump==false){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			hasSmashingJump=true;
			buttonLearnSkills[currentSelectedSkill].SetActive(false);
			SetNewIconShow(3);
			getEquipmentSkillAudio.Play();
			}
			else
			NotEnoughExperiencePoints();
			break;
			case 10:
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill] && hasUnstoppableBolt==false){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			hasUnstoppableBolt=true;
			buttonLearnSkills[currentSelectedSkill].SetActive(false);
			getEquipmentSkillAudio.Play();
			SetNewIconShow(7);
			}
			else
			NotEnoughExperiencePoints();
			break;
			case 11:
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill] && hasShield==false){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			hasShield=true;
			buttonLearnSkills[currentSelectedSkill].SetActive(false);
			// The basic shield uses sprite 0 of shieldSprites, and Holy Shield later swaps the
			// same renderer to sprite 1.
			Player1.GetComponent<Character>().characterShieldSprite.GetComponent<SpriteRenderer>().sprite = Player1.GetComponent<Character>().shieldSprites[0];
			Player1.GetComponent<Character>().characterShieldSprite.SetActive(true);
			getEquipmentSkillAudio.Play();
			}
			else
			NotEnoughExperiencePoints();
			break;
			case 12:
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill] && hasEndurance==false){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			hasEndurance=true;
			buttonLearnSkills[currentSelectedSkill].SetActive(false);
			getEquipmentSkillAudio.Play();
			}
			else
			NotEnoughExperiencePoints();
			break;
			case 13:
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill] && hasDemonSlayer==false){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			hasDemonSlayer=true;
			buttonLearnSkills[currentSelectedSkill].SetActive(false);
			SetNewIconShow(4);
			getEquipmentSkillAudio.Play();
			}
			else
			NotEnoughExperiencePoints();
			break;
			case 14:
			// Needs the basic shield first. When the purchase fails, a missing shield is reported
			// before a lack of XP. For example, with enough XP but hasShield false, the player
			// sees NoShieldMessage.
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill] && hasHolyShield==false && hasShield==true){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			hasHolyShield=true;
			// Only the sprite changes here, because the shield object was already activated when
			// the basic shield was bought.
			Player1.GetComponent<Character>().characterShieldSprite.GetComponent<SpriteRenderer>().sprite = Player1.GetComponent<Character>().shieldSprites[1];
			buttonLearnSkills[currentSelectedSkill].SetActive(false);
			getEquipmentSkillAudio.Play();
			}
			else
			if(hasShield==false)
			NoShieldMessage();
			else
			NotEnoughExperiencePoints();
			break;
			case 15:
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill] && hasDemonKiller==false){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			hasDemonKiller=true;
			buttonLearnSkills[currentSelectedSkill].SetActive(false);
			SetNewIconShow(5);
			getEquipmentSkillAudio.Play();
			}
			else
			NotEnoughExperiencePoints();
			break;
			case 16:
			// Needs Long Jump (case 8). A missing Long Jump is reported before a lack of XP. A
			// successful purchase turns on both wing objects of the character.
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill] && hasAngelsWings==false && hasLongJump==true){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			hasAngelsWings=true;
			buttonLearnSkills[currentSelectedSkill].SetActive(false);
			Player1.GetComponent<Character>().characterWingLeft.SetActive(true);
			Player1.GetComponent<Character>().characterWingRight.SetActive(true);
			getEquipmentSkillAudio.Play();
			}
			else
			if(hasLongJump==false)
			NotLongJumpMessage();
			else
			NotEnoughExperiencePoints();
			break;
			case 17:
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill] && hasJumpKill==false){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			hasJumpKill=true;
			buttonLearnSkills[currentSelectedSkill].SetActive(false);
			SetNewIconShow(6);
			getEquipmentSkillAudio.Play();
			}
			else
			NotEnoughExperiencePoints();
			break;
			case 18:
			if(currentExperiencePoints>=skillListPrice[currentSelectedSkill] && hasAngelShield==false){
			currentExperiencePoints-= skillListPrice[currentSelectedSkill];
			experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
			hasAngelShield=true;
			buttonLearnSkills[currentSelectedSkill].SetActive(false);
			// Unlike the other shield cases, this one calls ActivateShield on the character rather
			// than setting a sprite.
			Player1.GetComponent<Character>().ActivateShield();
			getEquipmentSkillAudio.Play();
			}
			else
			NotEnoughExperiencePoints();
			break;
		}
		// Runs after every case, successful or not, so the panel always reflects the current XP
		// and button states.
		RefreshSkillPanel();
	}

	/// <summary>
	/// Same as the one-argument overload except for the fade's start delay. The hide coroutine
	/// still fires at a fixed 2.5 s. With a delay of 1, the text fades from 1 s to 1.5 s and is
	/// hidden at 2.5 s. With a delay of 3, it is hidden at 2.5 s before any fade starts.
	/// </summary>
	void SetMessageToDisplay(string message, float delay){
		// Cancelling the tween and stopping the coroutine first restarts the timing for each new
		// message. Otherwise an older fade would keep running, or an older timer would hide the
		// new text early. The string form of StopCoroutine only works because DisableInfoText is
		// started by name.
		LeanTween.cancel(SkillPanelInfoText);
		StopCoroutine("DisableInfoText");
		SkillPanelInfoText.GetComponent<Text>().text = message;
		// Resets the colour to a fully opaque red, because the previous fade left the text's alpha
		// at 0.
		SkillPanelInfoText.GetComponent<Text>().color = new Color(193f/255f,0f/255f,0f/255f,1);
		SkillPanelInfoText.SetActive(true);
		LeanTween.alphaText(SkillPanelInfoText.GetComponent<RectTransform>(),0,0.5f).setDelay(delay);
		StartCoroutine("DisableInfoText");
	}
	
	/// <summary>
	/// Uses a 2 s delay and a 0.5 s fade, so the fade ends exactly when DisableInfoText hides the
	/// object at 2.5 s.
	/// </summary>
	void SetMessageToDisplay(string message){
		LeanTween.cancel(SkillPanelInfoText);
		StopCoroutine("DisableInfoText");
		SkillPanelInfoText.GetComponent<Text>().text = message;
		SkillPanelInfoText.GetComponent<Text>().color = new Color(193f/255f,0f/255f,0f/255f,1);
		SkillPanelInfoText.SetActive(true);
		LeanTween.alphaText(SkillPanelInfoText.GetComponent<RectTransform>(),0,0.5f).setDelay(2f);
		StartCoroutine("DisableInfoText");
	}
	
	/// <summary>
	/// Shown when Holy Shield is pressed without the basic shield. It follows the same cancel,
	/// show, fade and hide sequence as the other messages.
	/// </summary>
	void NoShieldMessage(){
		LeanTween.cancel(SkillPanelInfoText);
		StopCoroutine("DisableInfoText");
		if(language==0){
			SkillPanelInfoText.GetComponent<Text>().text = "Requires Shield";
		}
		if(language==1){
			SkillPanelInfoText.GetComponent<Text>().text = "Requer o Escudo";
		}
		if(language==2){
			SkillPanelInfoText.GetComponent<Text>().text = "Requiere el Escudo";
		}
		SkillPanelInfoText.GetComponent<Text>().color = new Color(193f/255f,0f/255f,0f/255f,1);
		SkillPanelInfoText.SetActive(true);
		LeanTween.alphaText(SkillPanelInfoText.GetComponent<RectTransform>(),0,0.5f).setDelay(2f);
		StartCoroutine("DisableInfoText");
	}
	
	/// <summary>
	/// Shown when Angel's Wings is pressed without Long Jump. The timing is the same as
	/// NoShieldMessage.
	/// </summary>
	void NotLongJumpMessage(){
		LeanTween.cancel(SkillPanelInfoText);
		StopCoroutine("DisableInfoText");
		if(language==0){
			SkillPanelInfoText.GetComponent<Text>().text = "Requires Long Jump skill";
		}
		if(language==1){
			SkillPanelInfoText.GetComponent<Text>().text = "Requer habilidade de Salto Longo";
		}
		if(language==2){
			SkillPanelInfoText.GetComponent<Text>().text = "Requiere habilidad de Salto Largo";
		}
		SkillPanelInfoText.GetComponent<Text>().color = new Color(193f/255f,0f/255f,0f/255f,1);
		SkillPanelInfoText.SetActive(true);
		LeanTween.alphaText(SkillPanelInfoText.GetComponent<RectTransform>(),0,0.5f).setDelay(2f);
		StartCoroutine("DisableInfoText");
	}

	/// <summary>
	/// 2.5 s matches the 2 s delay plus the 0.5 s fade that the message methods use. It deactivates
	/// the object but leaves its alpha at 0, which the next message resets.
	/// </summary>
	IEnumerator DisableInfoText(){
		yield return new WaitForSeconds(2.5f);
		SkillPanelInfoText.SetActive(false);
	}
	
	/// <summary>
	/// The generic failure message for PressLearnSkill. It is also the fallback when a one-time
	/// skill's guard fails.
	/// </summary>
	void NotEnoughExperiencePoints(){
		LeanTween.cancel(SkillPanelInfoText);
		StopCoroutine("DisableInfoText");
		if(language==0){
			SkillPanelInfoText.GetComponent<Text>().text = "Not enough Experience Points (XP)";
		}
		if(language==1){
			SkillPanelInfoText.GetComponent<Text>().text = "Pontos de Experiência insuficientes (XP)";
		}
		if(language==2){
			SkillPanelInfoText.GetComponent<Text>().text = "No hay suficientes Puntos de Experiencia (XP)";
		}
		SkillPanelInfoText.GetComponent<Text>().color = new Color(193f/255f,0f/255f,0f/255f,1);
		SkillPanelInfoText.SetActive(true);
		LeanTween.alphaText(SkillPanelInfoText.GetComponent<RectTransform>(),0,0.5f).setDelay(2f);
		StartCoroutine("DisableInfoText");
	}

	/// <summary>
	/// Heals without spending XP and without the full-health check that case 0 of PressLearnSkill
	/// applies.
	/// </summary>
	public void CheatHealthButton(){
		Player1.GetComponent<Character>().RestoreHealth(10);
	}
	
	/// <summary>
	/// Adds 100 HE grenades with no cost or cap, then refreshes the action buttons so the count
	/// shows.
	/// </summary>
	public void CheatHEButton(){
		numberOfGrenadesHE+=100;
		RefreshAllActionButton();
	}

	/// <summary>
	/// Sets the fader to transparent black and fades it to opaque over 0.5 s. SetRetryFaderOut
	/// waits the same 0.5 s, so the reset happens while the screen is fully black.
	/// </summary>
	public void Retry(){
		clickStartAudio.Play();
		LosePanel.SetActive(false);
		RetryFader.GetComponent<Image>().color = new Color(0/255f,0/255f,0/255f,0);
		RetryFader.SetActive(true);
		UnSelectAnyButton();
		LeanTween.alpha(RetryFader.GetComponent<RectTransform>(),1,0.5f).setEase(LeanTweenType.easeInOutCirc);
		StartCoroutine("SetRetryFaderOut");
	}
	
	/// <summary>
	/// Resets the whole run behind the black fader, then fades the fader out and shows the dungeon
	/// intro. The dungeon-completion flags are not touched, so they carry over into the new
	/// attempt.
	/// </summary>
	IEnumerator SetRetryFaderOut(){
		yield return new WaitForSeconds(0.5f);
		LoseImageDeath.SetActive(false);
		normalLevelsMusic.Stop();
		hardLevelsMusic.Stop();
		bossLevelMusic.Stop();
		ResetAllButtons();
		UnSelectAnyButton();
		// Clears every purchased skill flag that PressLearnSkill sets. The item counts below are
		// also zeroed, so a retry starts with nothing bought.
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
		numberOfGrenadesStun = 0;
		LoadoutPanel.SetActive(true);
		RefreshLoadoutPanel();
		// Starting health depends on earlier completions: 4 of 4 if dungeon 2 is done, otherwise 3
		// of 3. A finished dungeon 3 likewise starts the run with 1 XP instead of 0.
		if(hasDungeon2Done==true){
		Player1.GetComponent<Character>().maxHealthPoints = 4;
		Player1.GetComponent<Character>().healthPoints = 4;
		}
		else{
		Player1.GetComponent<Character>().maxHealthPoints = 3;
		Player1.GetComponent<Character>().healthPoints = 3;
		}
		if(hasDungeon3Done==true){
		currentExperiencePoints = 1;
		}
		else{
		currentExperiencePoints = 0;
		}
		// The XP label is rewritten here because the value was set directly rather than through a
		// purchase.
		experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;
		RefreshAllActionButton();
		GameNameHolder.SetActive(false);
		ResetCooldowns();
		NewGamePanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(1781,0);
		ButtonNewGame.SetActive(false);
		ButtonContinue.SetActive(false);
		ButtonTutorial.SetActive(false);
		ButtonOptionsMenu.SetActive(false);
		ButtonLeaderboard.SetActive(false);
		ButtonTwitter.SetActive(false);
		ButtonFacebook.SetActive(false);
		ButtonAchievements.SetActive(false);
		Boss1HealthHolder.SetActive(false);
		Boss2HealthHolder.SetActive(false);
		Boss3HealthHolder.SetActive(false);
		
		backgroundImage.SetActive(false);
		CompanyName.SetActive(false);
		PutGameStuff(false);
		ButtonPause.SetActive(true);
		CurrentLevelShow.SetActive(true);
		// Every retry restarts at level 1, and the label uses the wording for the current
		// language.
		currentDungeonLevel = 1;
		if(language==0){
			CurrentLevelShow.GetComponent<Text>().text = "Level "+currentDungeonLevel;
		}
		if(language==1){
			CurrentLevelShow.GetComponent<Text>().text = "Nível "+currentDungeonLevel;
		}
		if(language==2){
			CurrentLevelShow.GetComponent<Text>().text = "Nivel "+currentDungeonLevel;
		}
		Player1.GetComponent<Character>().ShowCharacterForNewGame();
		// dungeonChoosen 0, 1 and 2 choose the enemy set and the goal text of the intro. For
		// language 0 only the goal line is written, and the button label under child 2 keeps its
		// current text.
		if(dungeonChoosen==0){
		SetDungeon1Enemies();
			if(language==0){
		IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Reach level 23 and defeat Baal.";
			}
			if(language==1){
		IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance o nível 23 e vença o Baal.";
		IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Começar";
			}
			if(language==2){
		IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance el nivel 23 y derrote el Baal.";
		IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Comenzar";
			}		
		}
		if(dungeonChoosen==1){
		SetDungeon2Enemies();
			if(language==0){
		IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Reach level 23 and defeat Malphas.";
			}
			if(language==1){
		IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance o nível 23 e vença a Malphas.";
		IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Começar";
			}
			if(language==2){
		IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance el nivel 23 y derrote el Malphas.";
		IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Comenzar";
			}		
		}
		if(dungeonChoosen==2){
		SetDungeon3Enemies();
			if(language==0){
		IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Reach level 23 and defeat The Devil.";
			}
			if(language==1){
		IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance o nível 23 e vença ao Diabo.";
		IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Começar";
			}
			if(language==2){
		IntroDungeonInfo.transform.GetChild(1).GetComponent<Text>().text = "Alcance el nivel 23 y derrote el Diablo.";
		IntroDungeonInfo.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = "Comenzar";
			}		
		}
		// Movement is disabled before the intro panel is revealed.
		gameGenerator.SetPlayerCanMove(false);
		// Fades the overlay back out over 0.5 s and waits for the fade to finish before
		// deactivating the fader.
		LeanTween.alpha(RetryFader.GetComponent<RectTransform>(),0,0.5f);
		yield return new WaitForSeconds(0.5f);
		RetryFader.SetActive(false);
		IntroDungeonInfo.SetActive(true);
		// Score is reset last, after the intro panel is already visible.
		Player1.GetComponent<Character>().ResetScoreStuff();
		currentScore = 0;
	}

	public void ReturnToMenu(){
		
	}
	
	/// <summary>
	/// Records the finished dungeon (dungeonChoosen 0, 1 or 2) in memory and in main.txt under its
	/// ES2 tag. It also saves hasSavedGame as false, disables Continue and greys its label to
	/// 188/255 at half alpha.
	/// </summary>
	public void SetEnding(){
		if(dungeonChoosen == 0){
			hasDungeon1Done = true;
			ES2.Save(true,"main.txt?tag=hasDungeon1Done");
			ES2.Save(false,"main.txt?tag=hasSavedGame");
			ButtonContinue.GetComponent<Button>().interactable = false;
			ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color(188f/255f,188f/255f,188f/255f,128f/255f);
		}
		if(dungeonChoosen == 1){
			hasDungeon2Done = true;
			ES2.Save(true,"main.txt?tag=hasDungeon2Done");
			ES2.Save(false,"main.txt?tag=hasSavedGame");
			ButtonContinue.GetComponent<Button>().interactable = false;
			ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color(188f/255f,188f/255f,188f/255f,128f/255f);
		}
		if(dungeonChoosen == 2){
			hasDungeon3Done = true;
			ES2.Save(true,"main.txt?tag=hasDungeon3Done");
			ES2.Save(false,"main.txt?tag=hasSavedGame");
			ButtonContinue.GetComponent<Button>().interactable = false;
			ButtonContinue.transform.GetChild(0).GetComponent<Text>().color = new Color(188f/255f,188f/255f,188f/255f,128f/255f);
		}
		// Hides the shadow, then moves the player straight up to y 520 over 8 s while the Ending
		// coroutine, started by name, runs alongside.
		Player1.GetComponent<Character>().characterShadowSprite.SetActive(false);
		LeanTween.move(Player1, new Vector3(Player1.transform.position.x, 520, Player1.transform.position.z), 8);
		StartCoroutine("Ending");
	}
	
}
