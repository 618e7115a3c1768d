/*
 * Drives the main menu of the game: title animation, the options panel, Google Play leaderboards
 * and achievements, social links, the exit prompt, and the new game flow up to the fade into play.
 * Most handlers play a click sound, show or hide a panel, and pair with FadeMainButtonsOut or
 * FadeMainButtonsIn. Those fades start coroutines that switch button interactivity after 0.1
 * seconds. Settings, best scores and flags for the first run and for a saved game are read from
 * tags in the Easy Save file "main.txt". dungeonChoosen is shared by PressNewGame,
 * PressRecommendTrainingNo and SelectDungeon, and all three use it to decide which dungeon panel
 * is greyed as selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class GameManager : MonoBehaviour 
{
	// Use this for initialization
	private void Start () 
	{
		//gets the game name to the desired position
		LeanTween.move(GameNameHolder.GetComponent<RectTransform>(),
			new Vector3(0f, 770f, 0f),
			2f
		);
	}

	/// <summary>
	/// Prices come in three tiers: indices 0 to 8 cost 1, 9 to 13 cost 2, and 14 to 18 cost 3. The
	/// writes go up to index 18, so skillListPrice must hold at least 19 entries or the last write
	/// throws IndexOutOfRangeException.
	/// </summary>
	private void SetSkillPrices()
	{
		//0 = jump
		//1 = knive
		//2 = bolt
		//3 = he grenade
		//4 = stun grenade
		//5 = charge attack
		//6 = endurance
		//7 = unstoppable bolt
		//8 = long jump
		//9 = shield
		//10 = smashing jump
		//11 = knive training
		//12 = demon slayer
		//13 = holy shield
		//14 = demon killer
		//15 = jump kill
		//16 = angels wings
		//17 = angel shield
		//[0,1,2,3,4  5,6,7,8, 9,10,11,12,13  14,15,16,17]
		skillListPrice[0] = 1;
		skillListPrice[1] = 1;
		skillListPrice[2] = 1;
		skillListPrice[3] = 1;
		skillListPrice[4] = 1;
		skillListPrice[5] = 1;
		skillListPrice[6] = 1;
		skillListPrice[7] = 1;
		skillListPrice[8] = 1;
		skillListPrice[9] = 2;
		skillListPrice[10] = 2;
		skillListPrice[11] = 2;
		skillListPrice[12] = 2;
		skillListPrice[13] = 2;
		skillListPrice[14] = 3;
		skillListPrice[15] = 3;
		skillListPrice[16] = 3;
		skillListPrice[17] = 3;
		skillListPrice[18] = 3;
	}

	public void OpenOptionsFromMenu()
	{
		clickNormalAudio.Play();

		OptionsGameMenu.SetActive(true);

		FadeMainButtonsOut();
		
		// Each setting is read from its own tag in main.txt. The three copies of each control
		// below then get the same value so that every options screen agrees.
		bool loadFullscreen = ES2.Load<bool>("main.txt?tag=isFullscreen");
		float loadSoundFX = ES2.Load<float>("main.txt?tag=soundFX");
		float loadAmbientFX = ES2.Load<float>("main.txt?tag=ambientFX");
		float loadMusicFX = ES2.Load<float>("main.txt?tag=musicFX");

		// Setting Toggle.isOn or Slider.value fires that control's onValueChanged listeners, so
		// any handlers wired to these controls run as the saved values are applied.
		isFullScreenToogler1.GetComponent<Toggle>().isOn = loadFullscreen;
		isFullScreenToogler2.GetComponent<Toggle>().isOn = loadFullscreen;
		isFullScreenToogler3.GetComponent<Toggle>().isOn = loadFullscreen;

		SoundFXSlider1.GetComponent<Slider>().value = loadSoundFX;
		SoundFXSlider2.GetComponent<Slider>().value = loadSoundFX;
		SoundFXSlider3.GetComponent<Slider>().value = loadSoundFX;

		AmbientSoundSlider1.GetComponent<Slider>().value = loadAmbientFX;
		AmbientSoundSlider2.GetComponent<Slider>().value = loadAmbientFX;
		AmbientSoundSlider3.GetComponent<Slider>().value = loadAmbientFX;

		MusicSlider1.GetComponent<Slider>().value = loadMusicFX;
		MusicSlider2.GetComponent<Slider>().value = loadMusicFX;
		MusicSlider3.GetComponent<Slider>().value = loadMusicFX;
	}

	/// <summary>
	/// Undoes OpenOptionsFromMenu. Nothing is saved here, so any changes to the controls must be
	/// stored by their own handlers.
	/// </summary>
	public void CloseOptionsFromMenu()
	{
		clickBackAudio.Play();
		OptionsGameMenu.SetActive(false);
		FadeMainButtonsIn();
	}

	/// <summary>
	/// Any number other than 0, 1 or 2 only plays the click sound and opens no leaderboard.
	/// </summary>
	public void PressLeaderboard(int number)
	{
		clickNormalAudio.Play();
		//0 = jump kill
		//1 = victories
		//2 = score
		if(number == 0)
		{
			GooglePlayManager.Instance.ShowLeaderBoardById ("LEADERBOARD_ID_JUMP_KILL"); 
		}
		if(number == 1)
		{
			GooglePlayManager.Instance.ShowLeaderBoardById ("LEADERBOARD_ID_VICTORIES"); 
		}
		if(number == 2)
		{
			GooglePlayManager.Instance.ShowLeaderBoardById ("LEADERBOARD_ID_SCORE"); 
		}
	}

	public void PressOpenLeaderboardsAll()
	{
		clickNormalAudio.Play();
        GooglePlayManager.Instance.ShowLeaderBoardsUI();
	}

	public void PressAchievements()
	{
		clickNormalAudio.Play();
        GooglePlayManager.Instance.ShowAchievementsUI();
	}

    /// <summary>
    /// Uses the Android Java bridge to get the current activity's PackageManager. It then walks the
    /// list from getInstalledPackages(0) and compares each packageName with the requested one. It
    /// returns true on the first match and false once the list runs out, so an empty list gives
    /// false. The bridge calls need the Android player to work.
    /// </summary>
    private bool checkPackageAppIsPresent(string package)  
        {  
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
            AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");  
            AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");  
        
            AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);  
            int packageCount = appList.Call<int>("size");  
            for (int i = 0; i < packageCount; i++)  
            {  
                AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get", i);  
                string packageNew = appInfo.Get<string>("packageName");  
                if (packageNew.CompareTo(package) == 0)  
                {  
                    return true;  
                }  
            }  
            return false;  
        }  

	public void PressOpenFacebook()
	{
		clickNormalAudio.Play();

		string FacebookUrl = "https://www.facebook.com/examplestudio";

		if(checkPackageAppIsPresent("com.facebook.katana"))
        {
            Application.OpenURL("fb://facewebmodal/f?href="+FacebookUrl);
        }
        else
        {
        	Application.OpenURL(FacebookUrl);
        }
	}

	public void PressOpenTwitter()
	{
		clickNormalAudio.Play();

		// Despite the method's name, this checks for the Instagram package. It opens the app's
		// user link if the package is found and the web profile if not.
		if(checkPackageAppIsPresent("com.instagram.android"))
        {
            Application.OpenURL("instagram://user?username=examplestudio");
        }
        else
        {
			Application.OpenURL("https://www.instagram.com/examplestudio");
        }
	}

	public void PressExitButton()
	{
		clickNormalAudio.Play();

		// The main buttons fade out while the confirmation panel is up. PressNoExit fades them
		// back in.
		ExitPanel.SetActive(true);
		FadeMainButtonsOut();
	}

	public void PressYesExit()
	{
		clickNormalAudio.Play();
		Application.Quit();
	}

	public void PressNoExit()
	{
		clickBackAudio.Play();
		ExitPanel.SetActive(false);
		FadeMainButtonsIn();
	}

	public void PressNewGame()
	{
		// On the very first press, the alreadyPlayed tag is saved and the training suggestion is
		// shown instead of the dungeon picker. This branch plays no click sound and does not open
		// NewGamePanel.
		if(!ES2.Exists("main.txt?tag=alreadyPlayed"))
		{
			ES2.Save(true, "main.txt?tag=alreadyPlayed");

			FadeMainButtonsOut();
			RecommendTrainingPanel.SetActive(true);
		}
		else
		{
			clickNormalAudio.Play();

			FadeMainButtonsOut();

			NewGamePanel.SetActive(true);
			// The best scores and victory markers are refreshed before the slide starts, so the
			// panel shows current data as it moves in.
			RefreshNewGamePanel();

		 	// Slides the panel to (0,0) over 0.5 seconds. PressBackFromNewGame slides it back out
		 	// to x = 1781.
		 	LeanTween.move(NewGamePanel,
				new Vector2(0f, 0f),
				0.5f
			);

		 	// The chosen dungeon's panel is tinted grey (90/255 on each channel) and the other two
		 	// are set to white. If dungeonChoosen is outside 0 to 2, all three colours stay as
		 	// they were.
		 	if(dungeonChoosen == 0)
		 	{
				Dungeon1Panel.GetComponent<Image>().color = new Color(90f/255f, 90f/255f, 90f/255f);
				Dungeon2Panel.GetComponent<Image>().color = new Color(255f/255f, 255f/255f, 255f/255f);
				Dungeon3Panel.GetComponent<Image>().color = new Color(255f/255f, 255f/255f, 255f/255f);
			}
			if(dungeonChoosen == 1)
			{
				Dungeon2Panel.GetComponent<Image>().color = new Color(90f/255f, 90f/255f, 90f/255f);
				Dungeon1Panel.GetComponent<Image>().color = new Color(255f/255f, 255f/255f, 255f/255f);
				Dungeon3Panel.GetComponent<Image>().color = new Color(255f/255f, 255f/255f, 255f/255f);
			}
			if(dungeonChoosen == 2)
			{
				Dungeon3Panel.GetComponent<Image>().color = new Color(90f/255f, 90f/255f, 90f/255f);
				Dungeon1Panel.GetComponent<Image>().color = new Color(255f/255f, 255f/255f, 255f/255f);
				Dungeon2Panel.GetComponent<Image>().color = new Color(255f/255f, 255f/255f, 255f/255f);
			}	
		}
	}
	
	public void PressRecommendTrainingYes()
	{
		// Follows the "yes" path, which hands control to the training mode instead of the dungeon
		// picker.
		RecommendTrainingPanel.SetActive(false);
		PressPlayTraining();
	}

	public void PressRecommendTrainingNo()
	{
		// The main buttons were already faded out by the first-run branch of PressNewGame, so this
		// path opens the picker without fading them again.
		RecommendTrainingPanel.SetActive(false);

		//starts the new game

		clickNormalAudio.Play();

		NewGamePanel.SetActive(true);
		RefreshNewGamePanel();

		LeanTween.move(NewGamePanel,
			new Vector2(0f, 0f),
			0.5f
		);

		// Same highlight rule as in PressNewGame: the selected dungeon is grey and the other two
		// are white.
		if(dungeonChoosen == 0)
		{
			Dungeon1Panel.GetComponent<Image>().color = new Color(90f/255f, 90f/255f, 90f/255f);
			Dungeon2Panel.GetComponent<Image>().color = new Color(255f/255f, 255f/255f, 255f/255f);
			Dungeon3Panel.GetComponent<Image>().color = new Color(255f/255f, 255f/255f, 255f/255f);
		}
		if(dungeonChoosen == 1)
		{
			Dungeon2Panel.GetComponent<Image>().color = new Color(90f/255f, 90f/255f, 90f/255f);
			Dungeon1Panel.GetComponent<Image>().color = new Color(255f/255f, 255f/255f, 255f/255f);
			Dungeon3Panel.GetComponent<Image>().color = new Color(255f/255f, 255f/255f, 255f/255f);
		}
		if(dungeonChoosen == 2)
		{
			Dungeon3Panel.GetComponent<Image>().color = new Color(90f/255f, 90f/255f, 90f/255f);
			Dungeon1Panel.GetComponent<Image>().color = new Color(255f/255f, 255f/255f, 255f/255f);
			Dungeon2Panel.GetComponent<Image>().color = new Color(255f/255f, 255f/255f, 255f/255f);
		}	
	}

	/// <summary>
	/// Fills the three best-score labels and victory markers on the new game panel from saved data.
	/// </summary>
	private void RefreshNewGamePanel()
	{

		// The label prefix depends on language: 0 gives English, 1 gives Portuguese and 2 gives
		// Spanish. Any other value keeps the English default. For example, language 1 with a saved
		// score1 of 120 gives "Pontuação: 120".
		string scoreText = "Score: ";

		if(language == 0)
		{
			scoreText = "Score: ";
		}
		if(language == 1)
		{
			scoreText = "Pontuação: ";	
		}
		if(language == 2)
		{
			scoreText = "Puntuación: ";
		}

		int score1 = ES2.Load<int>("main.txt?tag=score1");
		Dungeon1BestScore.GetComponent<Text>().text = scoreText + score1;

		int score2 = ES2.Load<int>("main.txt?tag=score2");
		Dungeon2BestScore.GetComponent<Text>().text = scoreText + score2;

		int score3 = ES2.Load<int>("main.txt?tag=score3");
		Dungeon3BestScore.GetComponent<Text>().text = scoreText + score3;

		//first dungeon victory
		if(hasDungeon1Done)
		{
			Dungeon1Victory.GetComponent<Image>().sprite = victorySprites[1];
		}

		//second dungeon victory
		if(hasDungeon2Done)
		{
			Dungeon2Victory.GetComponent<Image>().sprite = victorySprites[1];
		}

		//third dungeon victory
		if(hasDungeon3Done)
		{
			Dungeon3Victory.GetComponent<Image>().sprite = victorySprites[1];
		}
	}

	/// <summary>
	/// Called with 0, 1 or 2. The value is stored in dungeonChoosen, so the highlight is the same
	/// the next time the panel opens.
	/// </summary>
	public void SelectDungeon(int numberOfDungeon)
	{
		clickNormalAudio.Play();

		dungeonChoosen = numberOfDungeon;

		if(dungeonChoosen == 0)
		{
			Dungeon1Panel.GetComponent<Image>().color = new Color(90f/255f, 90f/255f, 90f/255f);
			Dungeon2Panel.GetComponent<Image>().color = new Color(255f/255f, 255f/255f, 255f/255f);
			Dungeon3Panel.GetComponent<Image>().color = new Color(255f/255f, 255f/255f, 255f/255f);
		}
		if(dungeonChoosen == 1)
		{
			Dungeon2Panel.GetComponent<Image>().color = new Color(90f/255f, 90f/255f, 90f/255f);
			Dungeon1Panel.GetComponent<Image>().color = new Color(255f/255f, 255f/255f, 255f/255f);
			Dungeon3Panel.GetComponent<Image>().color = new Color(255f/255f, 255f/255f, 255f/255f);
		}
		if(dungeonChoosen == 2)
		{
			Dungeon3Panel.GetComponent<Image>().color = new Color(90f/255f, 90f/255f, 90f/255f);
			Dungeon1Panel.GetComponent<Image>().color = new Color(255f/255f, 255f/255f, 255f/255f);
			Dungeon2Panel.GetComponent<Image>().color = new Color(255f/255f, 255f/255f, 255f/255f);
		}	
	}

	public void PressBackFromNewGame()
	{
		clickBackAudio.Play();

		FadeMainButtonsIn();

		// The slide out takes 0.5 seconds, and DeactivateThisPanel waits the same 0.5 seconds.
		// This way the panel is hidden only after it has left the screen.
		LeanTween.move(NewGamePanel,
			new Vector2(1781f, 0f),
			0.5f
		);

		StartCoroutine(DeactivateThisPanel(NewGamePanel));
	}

	/// <summary>
	/// If the wait is changed, keep it at least as long as the slide tween that runs with it, or
	/// the panel will vanish mid-move.
	/// </summary>
	private IEnumerator DeactivateThisPanel(GameObject thisPanel)
	{
		yield return new WaitForSeconds(0.5f);
		thisPanel.SetActive(false);
	}

	/// <summary>
	/// For each main button, this fades the button itself and its first child to alpha 0 over
	/// fadeButtonsTime. The first five buttons fade their child with alphaText. Achievements,
	/// Leaderboard, Facebook and Twitter fade their child with alpha, so those children need a
	/// component that alpha can tween.
	/// </summary>
	private void FadeMainButtonsOut()
	{
		LeanTween.alpha(ButtonNewGame.GetComponent<RectTransform>(), 0f, fadeButtonsTime);
		LeanTween.alphaText(ButtonNewGame.transform.GetChild(0).GetComponent<RectTransform>(), 0f, fadeButtonsTime);
		
		LeanTween.alpha(ButtonContinue.GetComponent<RectTransform>(), 0f, fadeButtonsTime);
		LeanTween.alphaText(ButtonContinue.transform.GetChild(0).GetComponent<RectTransform>(), 0f, fadeButtonsTime);
		
		LeanTween.alpha(ButtonTutorial.GetComponent<RectTransform>(), 0f, fadeButtonsTime);
		LeanTween.alphaText(ButtonTutorial.transform.GetChild(0).GetComponent<RectTransform>(), 0f, fadeButtonsTime);
		
		LeanTween.alpha(ButtonOptionsMenu.GetComponent<RectTransform>(), 0f, fadeButtonsTime);
		LeanTween.alphaText(ButtonOptionsMenu.transform.GetChild(0).GetComponent<RectTransform>(), 0f, fadeButtonsTime);
		
		LeanTween.alpha(ButtonExit.GetComponent<RectTransform>(), 0f, fadeButtonsTime);
		LeanTween.alphaText(ButtonExit.transform.GetChild(0).GetComponent<RectTransform>(), 0f, fadeButtonsTime);

		LeanTween.alpha(ButtonAchievements.GetComponent<RectTransform>(), 0f, fadeButtonsTime);
		LeanTween.alpha(ButtonAchievements.transform.GetChild(0).GetComponent<RectTransform>(), 0f, fadeButtonsTime);

		LeanTween.alpha(ButtonLeaderboard.GetComponent<RectTransform>(), 0f, fadeButtonsTime);
		LeanTween.alpha(ButtonLeaderboard.transform.GetChild(0).GetComponent<RectTransform>(), 0f, fadeButtonsTime);

		LeanTween.alpha(ButtonFacebook.GetComponent<RectTransform>(), 0f, fadeButtonsTime);
		LeanTween.alpha(ButtonFacebook.transform.GetChild(0).GetComponent<RectTransform>(), 0f, fadeButtonsTime);

		LeanTween.alpha(ButtonTwitter.GetComponent<RectTransform>(), 0f, fadeButtonsTime);
		LeanTween.alpha(ButtonTwitter.transform.GetChild(0).GetComponent<RectTransform>(), 0f, fadeButtonsTime);

		// The coroutine is started by name, which means StopCoroutine("DisableMenuBtton") can
		// cancel it.
		StartCoroutine("DisableMenuBtton");

	}

	/// <summary>
	/// Waits 0.1 seconds and then makes the main buttons non-interactive. ButtonExit is faded but
	/// its interactable flag is not changed here.
	/// </summary>
	private IEnumerator DisableMenuBtton()
	{
		yield return new WaitForSeconds(0.1f);
		ButtonNewGame.GetComponent<Button>().interactable = false;

		ButtonContinue.GetComponent<Button>().interactable = false;

		ButtonTutorial.GetComponent<Button>().interactable = false;

		ButtonOptionsMenu.GetComponent<Button>().interactable = false;
		
		ButtonAchievements.GetComponent<Button>().interactable = false;

		ButtonTwitter.GetComponent<Button>().interactable = false;

		ButtonFacebook.GetComponent<Button>().interactable = false;

		ButtonLeaderboard.GetComponent<Button>().interactable = false;
	}

	private void FadeMainButtonsIn()
	{
		LeanTween.alpha(ButtonNewGame.GetComponent<RectTransform>(), 1f, fadeButtonsTime);
		LeanTween.alphaText(ButtonNewGame.transform.GetChild(0).GetComponent<RectTransform>(), 1f, fadeButtonsTime);
		
		LeanTween.alpha(ButtonContinue.GetComponent<RectTransform>(), 1f, fadeButtonsTime);

		// With no saved game, the Continue label fades only to 0.5 alpha. This dimmed look matches
		// EnableMenuBtton, which leaves that button non-interactive when there is no save.
		bool hasSave= ES2.Load<bool>("main.txt?tag=hasSavedGame");
		if(hasSave)
		{
			LeanTween.alphaText(ButtonContinue.transform.GetChild(0).GetComponent<RectTransform>(), 1f, fadeButtonsTime);
		}
		else
		{
			LeanTween.alphaText(ButtonContinue.transform.GetChild(0).GetComponent<RectTransform>(), 0.5f, fadeButtonsTime);	
		}

		LeanTween.alpha(ButtonTutorial.GetComponent<RectTransform>(), 1f, fadeButtonsTime);
		LeanTween.alphaText(ButtonTutorial.transform.GetChild(0).GetComponent<RectTransform>(), 1f, fadeButtonsTime);
		
		LeanTween.alpha(ButtonOptionsMenu.GetComponent<RectTransform>(), 1f, fadeButtonsTime);
		LeanTween.alphaText(ButtonOptionsMenu.transform.GetChild(0).GetComponent<RectTransform>(), 1f, fadeButtonsTime);
		
		LeanTween.alpha(ButtonExit.GetComponent<RectTransform>(), 1f, fadeButtonsTime);
		LeanTween.alphaText(ButtonExit.transform.GetChild(0).GetComponent<RectTransform>(), 1f, fadeButtonsTime);

		LeanTween.alpha(ButtonAchievements.GetComponent<RectTransform>(), 1f, fadeButtonsTime);
		LeanTween.alpha(ButtonAchievements.transform.GetChild(0).GetComponent<RectTransform>(), 1f, fadeButtonsTime);

		LeanTween.alpha(ButtonLeaderboard.GetComponent<RectTransform>(), 1f, fadeButtonsTime);
		LeanTween.alpha(ButtonLeaderboard.transform.GetChild(0).GetComponent<RectTransform>(), 1f, fadeButtonsTime);

		LeanTween.alpha(ButtonFacebook.GetComponent<RectTransform>(), 1f, fadeButtonsTime);
		LeanTween.alpha(ButtonFacebook.transform.GetChild(0).GetComponent<RectTransform>(), 1f, fadeButtonsTime);

		LeanTween.alpha(ButtonTwitter.GetComponent<RectTransform>(), 1f, fadeButtonsTime);
		LeanTween.alpha(ButtonTwitter.transform.GetChild(0).GetComponent<RectTransform>(), 1f, fadeButtonsTime);

		StartCoroutine("EnableMenuBtton");

	}
	/// <summary>
	/// Reverses DisableMenuBtton after 0.1 seconds. Continue becomes interactive only when the
	/// hasSavedGame tag is true.
	/// </summary>
	private IEnumerator EnableMenuBtton()
	{
		yield return new WaitForSeconds(0.1f);
		ButtonNewGame.GetComponent<Button>().interactable = true;

		bool hasSave= ES2.Load<bool>("main.txt?tag=hasSavedGame");
		if(hasSave)
		{
			ButtonContinue.GetComponent<Button>().interactable = true;
		}
		else
		{
			ButtonContinue.GetComponent<Button>().interactable = false;
		}

		ButtonTutorial.GetComponent<Button>().interactable = true;

		ButtonOptionsMenu.GetComponent<Button>().interactable = true;

		ButtonAchievements.GetComponent<Button>().interactable = true;

		ButtonFacebook.GetComponent<Button>().interactable = true;

		ButtonTwitter.GetComponent<Button>().interactable = true;

		ButtonLeaderboard.GetComponent<Button>().interactable = true;
	}

    public void PressPlayNewGame()
	{
		clickStartAudio.Play();

		// Clears the training flag, every bought skill and all item counts and the jump cooldown,
		// so nothing carries over from an earlier run.
		isTraining = false;

		hasChargeAttack   = false;
		hasKniveTraining  = false;
		hasSmashingJump   = false;
		hasLongJump       = false;
		hasUnstoppableBolt= false;
		hasShield         = false;
		hasEndurance      = false;
		hasDemonSlayer    = false;
		hasHolyShield     = false;
		hasDemonKiller    = false;
		hasAngelsWings    = false;
		hasJumpKill       = false;
		hasAngelShield    = false;
		
		jumpCooldown         = 0;
		numberOfKnives       = 0;
		numberOfBolts        = 0;
		numberOfGrenadesHE   = 0;
		numberOfGrenadesStun = 0;

		// Finishing dungeon 2 raises starting health from 3 to 4. Both the maximum and the current
		// value are set so the player starts at full health.
		if(hasDungeon2Done)
		{
			//+1 HP for beating the dungeon 2
			Player1.GetComponent<Character>().maxHealthPoints = 4;
			Player1.GetComponent<Character>().healthPoints = 4;

		}
		else
		{
			//3 hp is standart
			Player1.GetComponent<Character>().maxHealthPoints = 3;
			Player1.GetComponent<Character>().healthPoints = 3;
		}

		// Finishing dungeon 3 grants 1 starting XP instead of 0. The XP label below shows the
		// result, for example "XP: 1".
		if(hasDungeon3Done)
		{
			currentExperiencePoints = 1;
		}
		else
		{
			currentExperiencePoints = 0;
		}


		currentDungeonLevel = 1;

		Player1.GetComponent<Character>().ShowCharacterForNewGame();

		experiencePointsShow.GetComponent<Text>().text = "XP: "+currentExperiencePoints;

		ResetCooldowns();
		RefreshAllActionButton();

		// The fader is set to fully transparent black before it is activated. This makes the tween
		// always start from alpha 0, even if an earlier fade left it opaque.
		BlackFader.GetComponent<Image>().color = new Color(0f/255f, 0f/255f, 0f/255f, 0f/255f);
		BlackFader.SetActive(true);

		// Fades to black over 0.5 seconds with easeInOutCirc. SetBlackFaderOut, started by name
		// just after, runs alongside this tween.
		LeanTween.alpha(BlackFader.GetComponent<RectTransform>(), 1f, 0.5f).setEase(LeanTweenType.easeInOutCirc);

		StartCoroutine("SetBlackFaderOut");
	}
}
