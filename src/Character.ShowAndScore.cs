/*
 * Shows, fades and places the player character's sprites, and handles end-of-run scoring. Loading
 * a saved game turns the sprites on, picks shield and wing visuals from gameManager flags, and
 * puts the character on the grid cell whose child index was saved under PlayerPosition, marking
 * that cell occupied. On a loss, SetLosePanel runs SetScoreStuff, which compares the run's score
 * with the stored best for the chosen dungeon (0 to 2). If the run beat it, the score is saved and
 * submitted to Google Play, and the localized score texts are written. SetLosePanel then clears
 * the saved-game flag and fades in a death tint before showing the lose panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Gamelogic.Grids;

public partial class Character : MonoBehaviour {

	public void ShowCharacterForLoadGame(){
		characterMainSprite.SetActive (true);
		characterShadowSprite.SetActive (true);

		// The shadow gets the same partial alpha that ShowCharacter gives it.
		characterShadowSprite.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 0.3764706f);
		characterWeaponSprite.SetActive (true);


		if (gameManager.HasShield () == true) {
			characterShieldSprite.SetActive (true);
            characterShieldSprite.GetComponent<SpriteRenderer>().sprite = shieldSprites[0];
		} else {
			characterShieldSprite.SetActive (false);
		}

        // This only swaps the sprite and never activates the object, so the holy shield is visible
        // only when HasShield is also true.
        if (gameManager.HasHolyShield() == true) {
            characterShieldSprite.GetComponent<SpriteRenderer>().sprite = shieldSprites[1];
        }


        // Wings are only switched on here and never switched off.
        if (gameManager.HasAngelWings()==true) {
			characterWingLeft.SetActive (true);
			characterWingRight.SetActive (true);
		}



		// PlayerPosition holds a child index under gameGenerator, and each of the three loads
		// reads the same tag. The visual position adds characterVecCompensator to the cell's
		// position, and isOcupied blocks that cell for other units.
		currentPositionCell = gameGenerator.transform.GetChild (ES2.Load<int> ("game.txt?tag=PlayerPosition")).GetComponent<WalkableNodeCell> ().myFlatHexPoint;

		transform.position = gameGenerator.transform.GetChild (ES2.Load<int> ("game.txt?tag=PlayerPosition")).position + gameGenerator.characterVecCompensator;

		gameGenerator.transform.GetChild (ES2.Load<int> ("game.txt?tag=PlayerPosition")).GetComponent<WalkableNodeCell> ().isOcupied = true;

		gameManager.UpdatePlayerHealth ();
		
	}

	public void ShowCharacter(){
		characterMainSprite.SetActive (true);
		characterShadowSprite.SetActive (true);

		// This resets every part's alpha, which undoes FadeAwayPlayer. It does not change whether
		// the weapon, shield or wings are active.
		characterMainSprite.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1f);
		characterShadowSprite.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 0.3764706f);
		characterWeaponSprite.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1f);
		characterShieldSprite.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1f);
		characterMagicShieldSprite.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 0.7450981f);
		characterWingLeft.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1f);
		characterWingRight.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1f);
	}


	public void FadeAwayPlayer(){

		// All seven parts tween to alpha 0 over half a second while staying active, so
		// ShowCharacter must restore their colors afterwards.
		LeanTween.alpha (characterMainSprite, 0f, .5f); 
		LeanTween.alpha (characterShadowSprite, 0f, .5f); 
		LeanTween.alpha (characterWeaponSprite, 0f, .5f); 
		LeanTween.alpha (characterShieldSprite, 0f, .5f); 
		LeanTween.alpha (characterMagicShieldSprite, 0f, .5f); 
		LeanTween.alpha (characterWingLeft, 0f, .5f); 
		LeanTween.alpha (characterWingRight, 0f, .5f);

	}

	private void SetScoreStuff(){

		int theLanguage = gameManager.GetLanguage ();
		int score = 0;

		// The dungeon index selects the score1, score2 or score3 key. Any other index leaves the
		// stored best at 0.
		if (gameManager.GetDungeonChoosen () == 0) {
			score = ES2.Load<int> ("main.txt?tag=score1");
		}
		if (gameManager.GetDungeonChoosen () == 1) {
			score = ES2.Load<int> ("main.txt?tag=score2");
		}
		if (gameManager.GetDungeonChoosen () == 2) {
			score = ES2.Load<int> ("main.txt?tag=score3");
		}

		// For example, with a stored best of 120, a score of 150 is saved and shown as the best. A
		// score of 90 leaves 120 as the shown best.
		if (gameManager.GetCurrentScore () > score) {
			if (gameManager.GetDungeonChoosen () == 0) {
				ES2.Save<int> (gameManager.GetCurrentScore(), "main.txt?tag=score1");
			}
			if (gameManager.GetDungeonChoosen () == 1) {
				ES2.Save<int> (gameManager.GetCurrentScore(), "main.txt?tag=score2");
			}
			if (gameManager.GetDungeonChoosen () == 2) {
				ES2.Save<int> (gameManager.GetCurrentScore(), "main.txt?tag=score3");
			}

			score = gameManager.GetCurrentScore();

            //Submit score if logged in

            if (gameManager.GetDungeonChoosen() == 0)
            {
                // A score is submitted only when it is a new best and the player is connected at
                // this moment. Nothing here retries a submission later.
                if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
                    GooglePlayManager.Instance.SubmitScoreById("LEADERBOARD_ID_DUNGEON_1", gameManager.GetCurrentScore(), string.Empty);
                }
            }

            if (gameManager.GetDungeonChoosen() == 1)
            {
                if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
                {
                    GooglePlayManager.Instance.SubmitScoreById("LEADERBOARD_ID_DUNGEON_2", gameManager.GetCurrentScore(), string.Empty);
                }
            }

            if (gameManager.GetDungeonChoosen() == 2)
            {
                if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
                {
                    GooglePlayManager.Instance.SubmitScoreById("LEADERBOARD_ID_DUNGEON_3", gameManager.GetCurrentScore(), string.Empty);

                }
            }
        }
			


		// Languages 0, 1 and 2 give English, Portuguese and Spanish. Any other value leaves the
		// texts unchanged. Both pairs of score fields receive identical text.
		if (theLanguage == 0) {
			gameManager.newScoreShow1.GetComponent<Text> ().text = "Score: " + gameManager.GetCurrentScore ();
			gameManager.bestScoreShow1.GetComponent<Text> ().text = "Your best: " + score;

			gameManager.newScoreShow2.GetComponent<Text> ().text = "Score: " + gameManager.GetCurrentScore();
			gameManager.bestScoreShow2.GetComponent<Text> ().text = "Your best: " + score;
		}

		if (theLanguage == 1) {
			gameManager.newScoreShow1.GetComponent<Text> ().text = "Pontuação: " + gameManager.GetCurrentScore ();
			gameManager.bestScoreShow1.GetComponent<Text> ().text = "O seu melhor: " + score;

			gameManager.newScoreShow2.GetComponent<Text> ().text = "Pontuação: " + gameManager.GetCurrentScore();
			gameManager.bestScoreShow2.GetComponent<Text> ().text = "O seu melhor: " + score;
		}

		if (theLanguage == 2) {
			gameManager.newScoreShow1.GetComponent<Text> ().text = "Puntuación: " + gameManager.GetCurrentScore ();
			gameManager.bestScoreShow1.GetComponent<Text> ().text = "Tu mejor: " + score;

			gameManager.newScoreShow2.GetComponent<Text> ().text = "Puntuación: " + gameManager.GetCurrentScore();
			gameManager.bestScoreShow2.GetComponent<Text> ().text = "Tu mejor: " + score;
		}
			
	}

	IEnumerator SetLosePanel(){
		SetScoreStuff ();
		// Clearing the flag means the run that just ended cannot be continued from the save.
		ES2.Save<bool> (false, "main.txt?tag=hasSavedGame");
		// The tint starts as fully transparent dark red and tweens to alpha 0.25 over one second.
		gameManager.LoseImageDeath.GetComponent<Image> ().color = new Color (.5f,0f,0f,0f);
		gameManager.LoseImageDeath.SetActive (true);
		gameManager.DiedInTheSession ();
		gameManager.dungeonWhereItDied = gameManager.GetCurrentDungeonLevel ();
		LeanTween.alpha (gameManager.LoseImageDeath.GetComponent<RectTransform> (), .25f, 1f);

		// The Continue button is disabled and its label dimmed to about half alpha.
		gameManager.ButtonContinue.GetComponent<Button> ().interactable = false;
		gameManager.ButtonContinue.transform.GetChild (0).GetComponent<Text> ().color = new Color (.94117647f, .94117647f, .94117647f, .5019608f);
		// The 1.3-second wait outlasts the one-second tint tween before the panel appears.
		yield return new WaitForSeconds (1.3f);
		gameManager.LosePanel.SetActive (true);

	}


	public void StopMoving(){
		// This halts every coroutine on this component, including movement and a running
		// SetLosePanel.
		StopAllCoroutines ();
		StopCoroutine ("MoveCharacter");
	}

	/// <summary>
	/// Each call starts a new MoveCharacter coroutine over the given hex path. Calling it again
	/// without StopMoving leaves two movements running at once.
	/// </summary>
	public void SetMoveCharacter(IEnumerable<FlatHexPoint> path){
		StartCoroutine (MoveCharacter(path));
	}
}
