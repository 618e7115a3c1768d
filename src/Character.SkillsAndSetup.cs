/*
 * Implements a character's skills, per-turn upkeep, health changes, type setup and hex-direction
 * helpers. A flashbang throw runs as a coroutine: it flies a grenade along a curve to the target
 * cell, stuns enemies on that cell and its neighbours, then either passes the turn to the NPCs or
 * gives control back to the player. Stuns are stored in isStunned and stunTimer on the stunned
 * Character, and RefreshState counts them down once per call. BuildNPC re-applies
 * SetTypeOfCharacter with the character's current health and spawn timer, so a rebuilt NPC keeps
 * its state. Most effects go through the shared gameManager and gameGenerator objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Gamelogic;
using Gamelogic.Grids;
using UnityEngine;
using Random = UnityEngine.Random;
using SA.Common.Pattern;
using UnityEngine.UI;
using TMPro;

public partial class Character : MonoBehaviour
{
    #region SKILLS

    /// <summary>
    /// Plays the throw sound, then aims 25 units above the target cell's position so the grenade
    /// lands above the tile, not on it.
    /// </summary>
    public void SendFlashbang(FlatHexPoint thisPoint)
    {
        gameManager.grenadeThrow.Play();
        Vector3 newTarget = gameGenerator.GetGrid()[thisPoint].transform.position + new Vector3(0, 25, 0);
        StartCoroutine(ThrowFlashbang(newTarget, thisPoint));
    }

    /// <summary>
    /// Coroutine that does the throw in steps: bookkeeping first, then the flight, then the stuns
    /// once the grenade lands, then the turn handoff after a short pause.
    /// </summary>
    IEnumerator ThrowFlashbang(Vector3 targetLocation, FlatHexPoint thisPoint)
    {
        // Each throw costs one point of the move score, which ResetScoreStuff sets to 100.
        currentNumberOfMovesScore -= 1;

        gameManager.flashbangUsed += 1;
        // The running count is saved under a tagged key, so it carries over between sessions.
        ES2.Save<int>(gameManager.flashbangUsed, "main.txt" + "?" + "tag=" + "flashbangUsed");
        // The check uses >= 10, so the unlock call is made again on every throw once the count
        // reaches ten.
        if (gameManager.flashbangUsed >= 10)
            Singleton<GooglePlayManager>.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID");

        // Player input stays blocked for the whole throw. This method turns it back on only when
        // no enemies are left.
        if (isPlayer)
            gameGenerator.SetPlayerCanMove(false);
      
        characterGrenadeStun.transform.localPosition = new Vector2(0, 0);
        // Flight time scales with hex distance at 0.09 seconds per cell. For example, a target 4
        // cells away gives a 0.36 second flight and the same wait below.
        int timeFactor = gameGenerator.RealDistanceFromPoints(currentPositionCell, thisPoint);
        Vector3 vectorToTarget = targetLocation - transform.position;

        // Turns the thrower to face the target by setting the Y rotation to 0 for targets on the
        // right and 180 for targets on the left.
        if (vectorToTarget.x >= 0)
            transform.SetLocalRotationY(0);
        else
            transform.SetLocalRotationY(180);

        // Places the flash effect 10 units below the aim point, which is 15 units above the cell.
        characterGrenadeStun_Effect.transform.position = targetLocation - new Vector3(0, 10, 0);
        characterGrenadeStun.SetActive(true);
        // Builds a cubic Bezier path: start, two control points from the helper methods, and the
        // target.
        LTBezierPath ltPath = new LTBezierPath( new Vector3[] {characterGrenadeStun.transform.position, GetFirstBezierPoint(characterGrenadeStun.transform.position, targetLocation, 3),
            GetSecondBezierPoint(characterGrenadeStun.transform.position, targetLocation, 3), targetLocation});
        LeanTween.move(characterGrenadeStun, ltPath.pts, 0.09f*timeFactor).setOrientToPath2d(false);
        // Waits exactly as long as the tween runs, so the flash and the stuns happen when the
        // grenade arrives.
        yield return new WaitForSeconds(0.09f* timeFactor);
        characterGrenadeStun_Effect.SetActive(true);
        gameManager.grenadeFlash.Play();
        //TUTORIAL PROGRESS
        if (gameManager.tutstunGrenadesUse < 2 && gameManager.IsTrainingDungeon())
        {
            // Tutorial counting only applies in the training dungeon and stops at two uses. On the
            // second use the stun-grenade checkmark switches to the completed sprite.
            gameManager.tutstunGrenadesUse ++ ;
            if (gameManager.tutstunGrenadesUse >= 2)
            {
                 gameManager.Tutorial2StunGrenade.transform.GetChild(0).GetComponent<Image>().sprite = gameManager.CheckMarkSprites[1];
                // When all five tutorial goals are met, their counters are cleared and the
                // entrance point is set. Resetting them here means this branch runs only once per
                // completion.
                if (gameManager.tutcrossbowHits >= 3 && gameManager.tutknivesHits >= 3 && gameManager.tutholyGrenadesUse >= 2 && gameManager.tutstunGrenadesUse >= 2 && gameManager.tutjump >= 1)
                {
                    gameManager.tutcrossbowHits = 0;
                    gameManager.tutknivesHits = 0;
                    gameManager.tutholyGrenadesUse = 0;
                    gameManager.tutstunGrenadesUse = 0;
                    gameManager.tutjump = 0;
                    gameGenerator.SetEntrancePoint();
                }
            } 
        }
        // Marks the target cell with the explosion shadow, whether or not an enemy is standing
        // there.
        gameGenerator.GetGrid()[thisPoint].GetComponent<WalkableNodeCell>().SetExplosinoShadow();

        // The three listed boss types are stunned for 2 turns and every other enemy for 4.
        // Assigning the timer replaces any stun already in progress instead of adding to it.
        if (gameGenerator.HasEnemyInPointAndSpawned(thisPoint))
            if (gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().typeOfCharacter != Enemies.HarpyBoss && gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().typeOfCharacter != Enemies.DemonMastersInvoked && gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().typeOfCharacter != Enemies.DemonMasterTheSpeller)
            {
                gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().isStunned = true;
                gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().stunTimer = 4;
                gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().characterStunEffect.SetActive(true);
            }
            else
            {
                gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().isStunned = true;
                gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().stunTimer = 2;
                gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().characterStunEffect.SetActive(true);
            }
        
        // Applies the same stun rules to every enemy on the cells next to the target, so the blast
        // hits the target cell plus its ring of neighbours.
        foreach (var item in gameGenerator.GetGrid().GetNeighbors(thisPoint))
        {
            if (gameGenerator.HasEnemyInPointAndSpawned(item)) {
                if(gameGenerator.ReturnEnemyNPCinPoint(item).GetComponent<Character>().typeOfCharacter != Enemies.HarpyBoss && gameGenerator.ReturnEnemyNPCinPoint(item).GetComponent<Character>().typeOfCharacter != Enemies.DemonMastersInvoked && gameGenerator.ReturnEnemyNPCinPoint(item).GetComponent<Character>().typeOfCharacter != Enemies.DemonMasterTheSpeller)
                { 
                    gameGenerator.ReturnEnemyNPCinPoint(item).GetComponent<Character>().isStunned = true;
                    gameGenerator.ReturnEnemyNPCinPoint(item).GetComponent<Character>().stunTimer = 4;
                    gameGenerator.ReturnEnemyNPCinPoint(item).GetComponent<Character>().characterStunEffect.SetActive(true);
                }
                else
                {
                    gameGenerator.ReturnEnemyNPCinPoint(item).GetComponent<Character>().isStunned = true;
                    gameGenerator.ReturnEnemyNPCinPoint(item).GetComponent<Character>().stunTimer = 2;
                    gameGenerator.ReturnEnemyNPCinPoint(item).GetComponent<Character>().characterStunEffect.SetActive(true);
                }
            }
        }
        
        // Hides the grenade after the stuns are applied. The flash effect stays active.
        characterGrenadeStun.SetActive(false);

        // Half-second pause before the turn moves on, so the flash can be seen.
        yield return new WaitForSeconds(.5f);

        // A player throw with enemies left hands the turn to the NPCs. If no enemies remain,
        // movement and cooldowns are restored right away. A non-player throw with enemies left
        // does neither.
        if (!gameGenerator.NoEnemiesNPC() && isPlayer)
            DoNPCTurn();
        else if (gameGenerator.NoEnemiesNPC())
        {
            gameGenerator.SetPlayerCanMove(true);
            gameManager.RefreshCooldowns();
        }
    }

    /// <summary>
    /// Updates the shield icon every time it is called. The pop-in animation only runs when the
    /// shield is not already showing and the character is still alive.
    /// </summary>
    public void ActivateShield()
    {
        gameManager.SetNewIconShow(1);
        if (!characterMagicShieldSprite.activeSelf && healthPoints > 0)
        {
            gameManager.angelShieldUpAudio.Play();
            // Starts at one tenth scale so the 0.25 second tween grows it to full size.
            characterMagicShieldSprite.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            characterMagicShieldSprite.SetActive(true);
            LeanTween.scale(characterMagicShieldSprite, new Vector3(1, 1, 1), 0.25f);
        }

        // The cooldown indicator is shown even when the shield was already up.
        gameManager.MagicShieldCooldownShow.SetActive(true);
    }

    /// <summary>
    /// Shrinks the shield over 0.25 seconds and then turns it off through ShieldDown, whose delay
    /// matches the tween length so the object stays visible until the shrink ends.
    /// </summary>
    public void DesactivateShield()
    {
        gameManager.angelShieldDownAudio.Play();
        gameManager.SetMagicShieldDepleted();
        LeanTween.scale(characterMagicShieldSprite, new Vector3(0.1f, 0.1f, 0.1f), 0.25f);
        // Started by name, so it can also be stopped by name.
        StartCoroutine("ShieldDown");
    }

    IEnumerator ShieldDown()
    {
        yield return new WaitForSeconds(0.25f);
        characterMagicShieldSprite.SetActive(false);
    }

    #endregion

    /// <summary>
    /// Per-turn upkeep. A stun set to 4 stays active through three calls and is cleared on the
    /// fourth, when the timer reaches 0.
    /// </summary>
    public void RefreshState()
    {
        if (isStunned)
        {
            stunTimer--;
            if (stunTimer <= 0)
            {
                isStunned           = false;
                // Pins the timer at 0 so a stun that was already at or below zero does not go
                // further negative.
                stunTimer           = 0;
                characterStunEffect.SetActive(false);
            }
        }

        // NPCs get their action back on every refresh. The player's canAction is not touched here.
        if (!isPlayer)
            canAction = true;
    }

    /// <summary>
    /// Clears any stun and its visual right away, without waiting for the timer to run out.
    /// </summary>
    public void ResetCharacter()
    {
        isStunned = false;
        stunTimer = 0;
        characterStunEffect.SetActive(false);
    }

    /// <summary>
    /// Caps healing at the maximum. For example, 3 health plus 4 with a maximum of 5 gives 5, not
    /// 7.
    /// </summary>
    public void RestoreHealth(int healthToRestore)
    {
        if(healthPoints + healthToRestore > maxHealthPoints)
        {
            healthPoints = maxHealthPoints;
        } else
        {
            healthPoints = healthPoints + healthToRestore;
        }
        gameManager.UpdatePlayerHealth();
    }

    /// <summary>
    /// Raises the maximum and the current health together, so the gap between them stays the same.
    /// </summary>
    public void IncreaseMaxHealth()
    {
        maxHealthPoints = maxHealthPoints + 1;
        healthPoints = healthPoints + 1;
        gameManager.UpdatePlayerHealth();
    }

    /// <summary>
    /// Resets demonSlayerCounter before the generator runs the NPC turn.
    /// </summary>
    private void DoNPCTurn()
    {
        demonSlayerCounter = 0;
        gameGenerator.DoNPCTurn();
    }

    #region SetOfCharacter
    ////////////////////////// SET THE TYPE OF THE CHARACTER
    public void SetTypeOfCharacter(int typeOfCharacter)
    {
        // Makes the main sprite fully opaque and the shadow partly transparent again, undoing any
        // earlier fade.
        characterMainSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f,1f,1f); ;
        characterMainSprite.SetActive(true);
        characterShadowSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.3764706f) ;
        characterShadowSprite.SetActive(true);
        this.typeOfCharacter = typeOfCharacter;
        // Types 1 to 9 map to characterSprites[type - 1] with preset health. Any other value sets
        // only the colours and the stored type, leaving the sprite and health as they were.
        switch (typeOfCharacter)
        {
            //SKELETON CHAMPION
            case 1:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[0];
                characterWeaponSprite.SetActive(false);
                healthPoints = 1;
                break;
            //DEMON KNIGHT
            case 2:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[1];
                characterWeaponSprite.SetActive(false);
                healthPoints = 1;
                break;
            //ZOMBIE QUEEN
            case 3:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[2];
                characterWeaponSprite.SetActive(false);
                healthPoints = 1;
                break;
            //SKELETON MAGE
            case 4:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[3];
                characterWeaponSprite.SetActive(false);
                healthPoints = 1;
                // The spawn timer is reset for types 4, 5, 8 and 9 only.
                spawnDemonTimer = 0;
                break;
            //HELLION CLERIC
            case 5:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[4];
                characterWeaponSprite.SetActive(false);
                healthPoints = 1;
                spawnDemonTimer =0;
                break;
            //ZOMBIE NOMAD
            case 6:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[5];
                characterWeaponSprite.SetActive(false);
                // Only this boss turns on its health bar holder here. The other two bosses only
                // push their health to their bars.
                gameManager.Boss1HealthHolder.SetActive(true);
                healthPoints = 10;
                gameManager.SetBoss1Health(healthPoints);
                break;
            //PIRATE
            case 7:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[6];
                characterWeaponSprite.SetActive(false);
                healthPoints = 14;
                gameManager.SetBoss2Health(healthPoints);
                break;
            //DEMON MASTER
            case 8:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[7];
                characterWeaponSprite.SetActive(false);
                healthPoints = 20;
                gameManager.SetBoss3Health(healthPoints);
                spawnDemonTimer = 0;
                break;
            //------------------------CHARACTERS FOR THE TRAINING ONLY  ----------------------
            //TRAINING SKELETON
            case 9:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[8];
                characterWeaponSprite.SetActive(false);
                healthPoints = 1000;
                spawnDemonTimer = 0;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Same mapping as the one-argument overload, but takes health and spawn timer from the caller
    /// so a saved or rebuilt character keeps its values.
    /// </summary>
    public void SetTypeOfCharacter(int typeOfCharacter, int hp, int spawnTimer)
    {
        characterMainSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f); ;
        characterMainSprite.SetActive(true);
        characterShadowSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.3764706f);
        characterShadowSprite.SetActive(true);
        this.typeOfCharacter = typeOfCharacter;
        switch (typeOfCharacter)
        {
            //SKELETON CHAMPION
            case 1:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[0];
                characterWeaponSprite.SetActive(false);
                healthPoints = hp;
                break;
            //DEMON KNIGHT
            case 2:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[1];
                characterWeaponSprite.SetActive(false);
                healthPoints = hp;
                break;
            //ZOMBIE QUEEN
            case 3:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[2];
                characterWeaponSprite.SetActive(false);
                healthPoints = hp;
                break;
            //SKELETON MAGE
            case 4:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[3];
                characterWeaponSprite.SetActive(false);
                healthPoints = hp;
                // The supplied spawn timer only applies to types 4, 5 and 8, and type 9 resets it
                // to 0. For other types the argument is ignored.
                spawnDemonTimer = spawnTimer;
                break;
            //HELLION CLERIC
            case 5:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[4];
                characterWeaponSprite.SetActive(false);
                healthPoints = hp;
                spawnDemonTimer = spawnTimer;
                break;
            //ZOMBIE NOMAD
            case 6:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[5];
                characterWeaponSprite.SetActive(false);
                gameManager.Boss1HealthHolder.SetActive(true);
                healthPoints = hp;
                gameManager.SetBoss1Health(healthPoints);
                break;
            //PIRATE
            case 7:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[6];
                characterWeaponSprite.SetActive(false);
                healthPoints = hp;
                gameManager.SetBoss2Health(healthPoints);
                break;
            //DEMON MASTER
            case 8:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[7];
                characterWeaponSprite.SetActive(false);
                healthPoints = hp;
                gameManager.SetBoss3Health(healthPoints);
                spawnDemonTimer = spawnTimer;
                break;
            //------------------------CHARACTERS FOR THE TRAINING ONLY  ----------------------
            //TRAINING SKELETON
            case 9:
                characterMainSprite.GetComponent<SpriteRenderer>().sprite = characterSprites[8];
                characterWeaponSprite.SetActive(false);
                // The training skeleton always gets 1000 health and ignores the hp argument.
                healthPoints = 1000;
                spawnDemonTimer = 0;
                break;
            default:
                break;
        }
    }
    #endregion

    #region SETTERS
    /// <summary>
    /// Does nothing unless the character has spawned. Otherwise it re-occupies its cell, snaps onto
    /// it, and rebuilds visuals from its own current fields.
    /// </summary>
    public void BuildNPC()
    {
        if (hasSpawn)
        {
            gameGenerator.GetGrid()[currentPositionCell]
                .GetComponent<WalkableNodeCell>().isOcupied = true;
            // The compensator offset is added so the sprite sits correctly on the cell rather than
            // at the cell's exact position.
            transform.position = gameGenerator.GetGrid()[currentPositionCell].transform.position +
                                 gameGenerator.characterVecCompensator;
            // Passes the character's own health and spawn timer back in, so the rebuild keeps them
            // instead of applying the presets.
            SetTypeOfCharacter(typeOfCharacter, healthPoints, spawnDemonTimer);
            // Stun fields are not changed by SetTypeOfCharacter, so the stun visual is turned back
            // on here to match them.
            if (isStunned)
                characterStunEffect.SetActive(true);
        }
    }
    #endregion

    #region AuxiliaryFunctions

    /// <summary>
    /// Returns 0 to 5 for the adjacent directions N, NE, SE, S, SW, NW. A point that is not
    /// adjacent also returns 0, the same as North.
    /// </summary>
    private int GetDirectionOfTheMovementBetweenTwoPoins(FlatHexPoint pointA, FlatHexPoint pointB)
    {
        if ((pointA + FlatHexPoint.North).Equals(pointB))
            return 0;
        if ((pointA + FlatHexPoint.NorthEast).Equals(pointB))
            return 1;
        if ((pointA + FlatHexPoint.SouthEast).Equals(pointB))
            return 2;
        if ((pointA + FlatHexPoint.South).Equals(pointB))
            return 3;
        if ((pointA + FlatHexPoint.SouthWest).Equals(pointB))
            return 4;
        return (pointA + FlatHexPoint.NorthWest).Equals(pointB)? 5:0;
    }

    /// <summary>
    /// Checks each direction in the same order, walking up to five steps along it. For example,
    /// pointB = pointA plus 3 steps SouthEast returns 2.
    /// </summary>
    private int GetDirectionOfTheMovementBetweenTwoPoinsMaxRange5(FlatHexPoint pointA, FlatHexPoint pointB)
    {
        FlatHexPoint aux = pointA;

        for (int i = 0; i < 5; i++)
        {
            if ((aux + FlatHexPoint.North).Equals(pointB))
                return 0;

            // Moves the probe one step further so the next check looks one cell further out.
            aux += FlatHexPoint.North;
        }

        aux = pointA;
        for (int i = 0; i < 5; i++)
        {
            if ((aux + FlatHexPoint.NorthEast).Equals(pointB))
                return 1;
            aux += FlatHexPoint.NorthEast;
        }


        aux = pointA;
        for (int i = 0; i < 5; i++)
        {
            if ((aux + FlatHexPoint.SouthEast).Equals(pointB))
                return 2;

            aux += FlatHexPoint.SouthEast;
        }

        aux = pointA;
        for (int i = 0; i < 5; i++)
        {
          if ((aux + FlatHexPoint.South).Equals(pointB))
                return 3;

            aux += FlatHexPoint.South;
        }

        aux = pointA;
        for (int i = 0; i < 5; i++)
        {
            if ((aux + FlatHexPoint.SouthWest).Equals(pointB))
                return 4;

            aux += FlatHexPoint.SouthWest;
        }

        aux = pointA;
        for (int i = 0; i < 5; i++)
        {
            if ((aux + FlatHexPoint.NorthWest).Equals(pointB))
                return 5;

            aux += FlatHexPoint.NorthWest;
        }


        // Points farther than five steps or off all six straight lines return 0, the same as
        // North.
        return 0;
    }

    public void SetCurrentBeingHitScore(int newValue)
    {
        currentBeingHitScore = newValue;
    }
    
    public int GetCurrentBeingHitScore()
    {
        return currentBeingHitScore;
    }
    
    public void SetCurrentNumberOfMoveScore(int newValue)
    {
        currentNumberOfMovesScore = newValue;
    }
    
    public int GetCurrentNumberOfMovesScore()
    {
        return currentNumberOfMovesScore;
    }

    /// <summary>
    /// Puts both scores back to their starting value of 100. The flashbang lowers the move score
    /// from this base.
    /// </summary>
    public void ResetScoreStuff()
    {
        currentBeingHitScore = 100;
        currentNumberOfMovesScore = 100;
    }
    
    #endregion
    
}
