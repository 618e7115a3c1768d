/*
 * Moves a Character across the hex grid, either step by step along a path or in one arcing jump,
 * and plays out what each arrival triggers. MoveCharacter runs as a coroutine: for each step it
 * frees the old cell, claims the new one, tweens there with LeanTween and waits for the tween to
 * end. On its first step the player may also charge or hit the flanking cells, and the landing
 * cell then decides whether the level ends, the dungeon is left, the enemies take their turn or
 * the player keeps walking. JumpTo starts JumpToLocation, which does the same cell bookkeeping
 * once along a Bezier arc, then applies stun and kill effects on landing and hands control to the
 * enemies or back to the player. Both rely on gameGenerator for grid cells and enemy lookup and on
 * gameManager for audio, scores, tutorial counters and upgrades.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Gamelogic;
using Gamelogic.Grids;
using UnityEngine;
using UnityEngine.UI;

public partial class Character : MonoBehaviour {
    
    /// <summary>
    /// The counter skips the path's first point, so the path is expected to start at the
    /// character's current cell. The player visits later points in order, but the walk stops after
    /// any step that leaves enemies alive. A non-player only ever moves to the second point. A path
    /// with one point, or none, moves nobody.
    /// </summary>
    private IEnumerator MoveCharacter(IEnumerable<FlatHexPoint> path) {
        if (isPlayer) {
            var counter = 0;
            foreach (var point in path) {
                // Counter 1 marks the first real step, and only that step can charge or hit the
                // flanks.
                if (counter != 0) {
                    //play sound
                    gameGenerator.SetPlayerCanMove(false);
                    // Each step costs one move point, and the score may go negative. The stairs
                    // branch clamps it to zero before adding it to the total.
                    currentNumberOfMovesScore -= 1;
                    gameManager.GetFootStepAudio().Play();                    
                    // Facing is set by Y rotation: 180 when the step heads left, 0 otherwise.
                    if (IsMoveToTheLeft(currentPositionCell, point))
                        transform.SetLocalRotationY(180);
                    else
                        transform.SetLocalRotationY(0);

                    // Occupancy hand-over: the old cell is released before currentPositionCell
                    // changes, then the new cell is claimed. The grid therefore marks only the
                    // cell the character now stands on.
                    var oldCell = gameGenerator.GetGrid()[GetComponent<Character>().currentPositionCell];
                    oldCell.GetComponent<WalkableNodeCell>().isOcupied = false;

                    GetComponent<Character>().currentPositionCell = point;

                    var    cell   = gameGenerator.GetGrid()[point];
                    // characterVecCompensator offsets the character from the cell's transform
                    // position.
                    Vector3 newPos = cell.transform.position + gameGenerator.characterVecCompensator;

                    cell.GetComponent<WalkableNodeCell>().isOcupied = true;
                    // Passes the tile sprite's sortingOrder to SetSortingLayer, which ties the
                    // character's draw order to the cell it now stands on.
                    SetSortingLayer(cell.GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().sortingOrder);

                    // The tween lasts 0.12 s. The wait below polls every frame until LeanTween
                    // reports no tween on this object, so no later action starts mid-move.
                    LeanTween.move(gameObject, newPos, 0.12f);

                    yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));

                    // The message text is chosen by language index 0, 1 or 2. Any other index
                    // keeps the first value.
                    string chargeString = "CHARGE!";
                    if (gameManager.GetLanguage() == 0) chargeString = "CHARGE!";
                    if (gameManager.GetLanguage() == 1) chargeString = "CARGA!";
                    if (gameManager.GetLanguage() == 2) chargeString = "CARGAR!";

                    // A charge needs the charge upgrade and applies only on the first step. It
                    // looks one cell past the new cell in the direction just moved. Example: a
                    // step north from the start finds an enemy two cells north of the start and
                    // attacks it.
                    if (gameManager.HasChargeAttack() && counter == 1) {
                        // The direction code is taken from the old cell's myFlatHexPoint to the
                        // new point. The switch pairs the codes with offsets: 0 North, 1
                        // NorthEast, 2 SouthEast, 3 South, 4 SouthWest, 5 NorthWest.
                        var directionOfMovement = GetDirectionOfTheMovementBetweenTwoPoins(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint, point);

                        switch (directionOfMovement) {
                            case 0:
                                // Every case follows the same pattern. A spawned enemy on the cell
                                // ahead gets a SideAttack after a 0.05 s pause, with the message
                                // and the charge sound, and the coroutine waits until no tween
                                // runs on this object.
                                if (gameGenerator.HasEnemyInPointAndSpawned(point + FlatHexPoint.North)) {
                                    var targetEnemy = gameGenerator.ReturnEnemyNPCinPoint(point + FlatHexPoint.North);

                                    yield return new WaitForSeconds(0.05f);

                                    gameManager.SetPlayerMessage(chargeString);
                                    gameManager.ChargeAudio().Play();
                                    SideAttack(targetEnemy);

                                    yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));
                                }

                                break;
                            case 1:
                                if (gameGenerator.HasEnemyInPointAndSpawned(point + FlatHexPoint.NorthEast)) {
                                    var targetEnemy = gameGenerator.ReturnEnemyNPCinPoint(point + FlatHexPoint.NorthEast);

                                    yield return new WaitForSeconds(0.05f);

                                    gameManager.SetPlayerMessage(chargeString);
                                    gameManager.ChargeAudio().Play();
                                    SideAttack(targetEnemy);

                                    yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));
                                }

                                break;
                            case 2:
                                if (gameGenerator.HasEnemyInPointAndSpawned(point + FlatHexPoint.SouthEast)) {
                                    var targetEnemy = gameGenerator.ReturnEnemyNPCinPoint(point + FlatHexPoint.SouthEast);

                                    yield return new WaitForSeconds(0.05f);

                                    gameManager.SetPlayerMessage(chargeString);
                                    gameManager.ChargeAudio().Play();
                                    SideAttack(targetEnemy);

                                    yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));
                                }

                                break;
                            case 3:
                                if (gameGenerator.HasEnemyInPointAndSpawned(point + FlatHexPoint.South)) {
                                    var targetEnemy = gameGenerator.ReturnEnemyNPCinPoint(point + FlatHexPoint.South);

                                    yield return new WaitForSeconds(0.05f);

                                    gameManager.SetPlayerMessage(chargeString);
                                    gameManager.ChargeAudio().Play();
                                    SideAttack(targetEnemy);

                                    yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));
                                }

                                break;
                            case 4:
                                if (gameGenerator.HasEnemyInPointAndSpawned(point + FlatHexPoint.SouthWest)) {
                                    var targetEnemy = gameGenerator.ReturnEnemyNPCinPoint(point + FlatHexPoint.SouthWest);

                                    yield return new WaitForSeconds(0.05f);

                                    gameManager.SetPlayerMessage(chargeString);
                                    gameManager.ChargeAudio().Play();
                                    SideAttack(targetEnemy);

                                    yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));
                                }

                                break;
                            case 5:
                                if (gameGenerator.HasEnemyInPointAndSpawned(point + FlatHexPoint.NorthWest)) {
                                    var targetEnemy = gameGenerator.ReturnEnemyNPCinPoint(point + FlatHexPoint.NorthWest);

                                    yield return new WaitForSeconds(0.05f);
                                    
                                    gameManager.SetPlayerMessage(chargeString);
                                    gameManager.ChargeAudio().Play();
                                    SideAttack(targetEnemy);

                                    yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));
                                }

                                break;
                        }
                    }

                    // Flank hits on the first step. The code checks the two cells that neighbour
                    // both the start and the new cell, one after the other, and hits any spawned
                    // enemy there, for up to two hits. Example: on a step North it checks the
                    // start's NorthWest and NorthEast cells. Only one of the six direction tests
                    // can match, and a step to a non-adjacent cell matches none.
                    if (counter == 1) {
                        // Counts this step's flank hits, which feed the double-attack tutorial
                        // goal below.
                        var numberOfConsecutiveAttack = 0;
                        if ((oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.North).Equals(cell.GetComponent<WalkableNodeCell>().myFlatHexPoint)) {
                            if (gameGenerator.HasEnemyInPointAndSpawned(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.NorthWest)) {
                                var targetEnemy = gameGenerator.ReturnEnemyNPCinPoint(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.NorthWest);

                                SideAttack(targetEnemy);
                                numberOfConsecutiveAttack++;

                                yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));
                            }

                            if (gameGenerator.HasEnemyInPointAndSpawned(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.NorthEast)) {
                                var targetEnemy = gameGenerator.ReturnEnemyNPCinPoint(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.NorthEast);

                                SideAttack(targetEnemy);
                                numberOfConsecutiveAttack++;

                                yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));
                            }
                        }

                        if ((oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.South).Equals(cell.GetComponent<WalkableNodeCell>().myFlatHexPoint)) {
                            if (gameGenerator.HasEnemyInPointAndSpawned(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.SouthWest)) {
                                var targetEnemy = gameGenerator.ReturnEnemyNPCinPoint(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.SouthWest);

                                SideAttack(targetEnemy);
                                numberOfConsecutiveAttack++;

                                yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));
                            }

                            if (gameGenerator.HasEnemyInPointAndSpawned(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.SouthEast)) {
                                var targetEnemy = gameGenerator.ReturnEnemyNPCinPoint(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.SouthEast);

                                SideAttack(targetEnemy);
                                numberOfConsecutiveAttack++;

                                yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));
                            }
                        }

                        if ((oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.NorthWest).Equals(cell.GetComponent<WalkableNodeCell>().myFlatHexPoint)) {
                            if (gameGenerator.HasEnemyInPointAndSpawned(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.North)) {
                                var targetEnemy = gameGenerator.ReturnEnemyNPCinPoint(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.North);

                                SideAttack(targetEnemy);
                                numberOfConsecutiveAttack++;

                                yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));
                            }

                            if (gameGenerator.HasEnemyInPointAndSpawned(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.SouthWest)) {
                                var targetEnemy = gameGenerator.ReturnEnemyNPCinPoint(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.SouthWest);

                                SideAttack(targetEnemy);
                                numberOfConsecutiveAttack++;

                                yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));
                            }
                        }

                        if ((oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.SouthWest).Equals(cell.GetComponent<WalkableNodeCell>().myFlatHexPoint)) {
                            if (gameGenerator.HasEnemyInPointAndSpawned(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.NorthWest)) {
                                var targetEnemy = gameGenerator.ReturnEnemyNPCinPoint(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.NorthWest);

                                SideAttack(targetEnemy);
                                numberOfConsecutiveAttack++;

                                yield return new WaitForSeconds(0.25f);
                            }

                            if (gameGenerator.HasEnemyInPointAndSpawned(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.South)) {
                                var targetEnemy = gameGenerator.ReturnEnemyNPCinPoint(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.South);

                                SideAttack(targetEnemy);
                                numberOfConsecutiveAttack++;

                                yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));
                            }
                        }

                        if ((oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.NorthEast).Equals(cell.GetComponent<WalkableNodeCell>().myFlatHexPoint)) {
                            if (gameGenerator.HasEnemyInPointAndSpawned(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.North)) {
                                var targetEnemy = gameGenerator.ReturnEnemyNPCinPoint(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.North);

                                SideAttack(targetEnemy);
                                numberOfConsecutiveAttack++;

                                yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));
                            }

                            if (gameGenerator.HasEnemyInPointAndSpawned(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.SouthEast)) {
                                var targetEnemy = gameGenerator.ReturnEnemyNPCinPoint(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.SouthEast);

                                SideAttack(targetEnemy);
                                numberOfConsecutiveAttack++;

                                yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));
                            }
                        }

                        if ((oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.SouthEast).Equals(cell.GetComponent<WalkableNodeCell>().myFlatHexPoint)) {
                            if (gameGenerator.HasEnemyInPointAndSpawned(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.South)) {
                                var targetEnemy = gameGenerator.ReturnEnemyNPCinPoint(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.South);

                                SideAttack(targetEnemy);
                                numberOfConsecutiveAttack++;

                                yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));
                            }

                            if (gameGenerator.HasEnemyInPointAndSpawned(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.NorthEast)) {
                                var targetEnemy = gameGenerator.ReturnEnemyNPCinPoint(oldCell.GetComponent<WalkableNodeCell>().myFlatHexPoint + FlatHexPoint.NorthEast);

                                SideAttack(targetEnemy);
                                numberOfConsecutiveAttack++;

                                yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));
                            }
                        }

                        // In the training dungeon, a step that hits both flanks counts once toward
                        // the double-attack goal, which is capped at 2. At 2 the checkmark sprite
                        // is swapped. If the side-hit and frontal-hit goals (3 each) are also met,
                        // all three counters are zeroed and gameGenerator.SetEntrancePoint is
                        // called.
                        if (numberOfConsecutiveAttack >= 2 && gameManager.dummyDoubleAttack < 2 && gameManager.IsTrainingDungeon()) {
                            gameManager.dummyDoubleAttack++;
                            
                            if (gameManager.dummyDoubleAttack >= 2) {
                                gameManager.Tutorial1DoubleAttackLeft.transform.GetChild(0).GetComponent<Image>().sprite = gameManager.CheckMarkSprites[1];

                                if (gameManager.dummyDoubleAttack >= 2 && gameManager.dummySideHit >= 3 && gameManager.dummyFrontalHit >= 3) {
                                    gameManager.dummyDoubleAttack = 0;
                                    gameManager.dummySideHit = 0;
                                    gameManager.dummyFrontalHit = 0;
                                    gameGenerator.SetEntrancePoint();
                                }
                            }
                        }
                    }

                    // The landing cell decides what follows. An ending cell stops the counter,
                    // locks input, sets the score and calls SetEnding. An entrance cell banks the
                    // level's score and leaves. Any other cell passes the turn to the enemies or
                    // lets the player keep walking.
                    if (gameGenerator.GetGrid()[point].GetComponent<WalkableNodeCell>().isEnding) {
                        gameGenerator.StopCounting();
                        gameGenerator.SetPlayerCanMove(false);
                        SetScoreStuff();
                        gameManager.SetEnding();
                    }
                    else if (gameGenerator.GetGrid()[point].GetComponent<WalkableNodeCell>().isEntrance) {
                        gameManager.stairsDownAudio.Play();

                        // Each score part is clamped at zero, so a negative remainder never lowers
                        // the running total. Example: being-hit 40, moves -3, timer 25 and no
                        // enemies left adds 40 + 0 + 25 + 100 = 165.
                        var tcurrentBeingHitScore = currentBeingHitScore;
                        if (tcurrentBeingHitScore < 0) tcurrentBeingHitScore = 0;

                        var tcurrentNumberOfMovesScore = currentNumberOfMovesScore;
                        if (tcurrentNumberOfMovesScore < 0) tcurrentNumberOfMovesScore = 0;

                        var tDungeonTimerScore = gameGenerator.GetDungeonTimeCounter();
                        if (tDungeonTimerScore < 0) tDungeonTimerScore = 0;

                        // The flat 100 bonus applies only when NoEnemiesNPC reports that none are
                        // left.
                        var tNoEnemiesScore = 100;
                        if (!gameGenerator.NoEnemiesNPC()) {
                            tNoEnemiesScore = 0;
                        }

                        gameGenerator.StopCounting();
                        gameManager.SetCurrentScore(gameManager.GetCurrentScore() + tcurrentBeingHitScore + tcurrentNumberOfMovesScore + tDungeonTimerScore + tNoEnemiesScore);

                        // The player fades out right after the score is banked, before the
                        // training or new-dungeon handling.
                        FadeAwayPlayer();
                        
                        //inside trainingDungeonStuff
                        if (gameManager.IsTrainingDungeon()) {
                            // trainingDungeonNumber counts training exits. Below 2 it moves on to
                            // the second training dungeon. At 2 or more it shows the
                            // end-of-training panel, hides both weapon tutorial objects and
                            // requests an achievement.
                            gameManager.trainingDungeonNumber++;

                            if (gameManager.trainingDungeonNumber >= 2) {
                                gameManager.EndOfTrainingPanel.SetActive(true);
                                gameManager.Tutorial2Weapons.SetActive(false);
                                gameManager.Tutorial2WeaponsHints.SetActive(false);
                                //gpg unlock
                                GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_ID_TRAINING_DONE");                                
                            } else {
                                gameManager.GoToDungeonTraining2();
                            }
                            
                        }
                        else {
                            // Outside training, the black fader is set to generate a new dungeon
                            // and the travel count rises by one and is saved. Each threshold check
                            // uses >=, so once a count passes 50, 100 or 250, that unlock is
                            // requested again on every later exit.
                            gameManager.SetBlackFaderGenerateNewDungeon();

                            gameManager.timesTravel++;
                            ES2.Save(gameManager.timesTravel, "main.txt?tag=timesTravel");
                            
                            if (gameManager.timesTravel >= 50) {
                                GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_ID_TRAVEL_50");
                            }

                            if (gameManager.timesTravel >= 100) {
                                GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_ID_TRAVEL_100");
                            }

                            if (gameManager.timesTravel >= 250) {
                                GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_ID_TRAVEL_250");
                            }                            
                        }
                    }
                    else {

                        // With enemies left, DoNPCTurn runs and the walk ends after this one step,
                        // dropping the rest of the path.
                        if (!gameGenerator.NoEnemiesNPC())
                        {
                            DoNPCTurn();

                            break;
                        }

                        // With no enemies left, input is unlocked and cooldowns refresh. After a
                        // 0.1 s pause the loop goes on to the next point of the path.
                        gameGenerator.SetPlayerCanMove(true);
                        gameManager.RefreshCooldowns();
                        yield return new WaitForSeconds(0.1f);
                    }
                }

                counter++;
            }
            yield return null;
        } else {
            // Non-player branch: it moves exactly one step, to the second point, then breaks. It
            // waits a fixed 0.2 s, which outlasts the 0.12 s tween, instead of polling the tween,
            // and then sets canAction. No charge, flank or landing-cell logic runs here.
            var counter = 0;
            foreach (var point in path) {
                if (counter != 0) {
                    gameManager.GetFootStepAudio().Play();
                    if (IsMoveToTheLeft(currentPositionCell, point))
                        transform.SetLocalRotationY(180);
                    else
                        transform.SetLocalRotationY(0);
                    var oldCell = gameGenerator.GetGrid()[GetComponent<Character>().currentPositionCell];
                    oldCell.GetComponent<WalkableNodeCell>().isOcupied = false;
                    GetComponent<Character>().currentPositionCell = point;
                    var    cell   = gameGenerator.GetGrid()[point];
                    Vector3 newPos = cell.transform.position + gameGenerator.characterVecCompensator;
                    cell.GetComponent<WalkableNodeCell>().isOcupied   = true;
                    SetSortingLayer(cell.GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().sortingOrder);
                    LeanTween.move(gameObject, newPos, 0.12f);
                    yield return new WaitForSeconds(0.2f);
                    canAction = true;

                    // For these character types, spawnDemonTimer counts steps. JumpToLocation
                    // resets it to zero for non-players.
                    if (typeOfCharacter == 4 || typeOfCharacter == 5 || typeOfCharacter == Enemies.DemonMasterTheSpeller) {
                        spawnDemonTimer++;
                    }
                    
                    break;
                }

                counter++;
            }
        }

        yield return null;
    }
    
    /// <summary>
    /// Decides which way the character faces for a move. Steps South, NorthWest and SouthWest count
    /// as left, and North, NorthEast and SouthEast as right. For cells that are not adjacent it
    /// compares the cells' local x instead.
    /// </summary>
    private bool IsMoveToTheLeft(FlatHexPoint from, FlatHexPoint to) {
        if (to.Equals(from + FlatHexPoint.South)) {
            return true;
        }

        if (to.Equals(from + FlatHexPoint.NorthWest)) {
            return true;
        }

        if (to.Equals(from + FlatHexPoint.SouthWest)) {
            return true;
        }

        if (to.Equals(from + FlatHexPoint.North)) {
            return false;
        }

        if (to.Equals(from + FlatHexPoint.NorthEast)) {
            return false;
        }

        if (to.Equals(from + FlatHexPoint.SouthEast)) {
            return false;
        }

        // The move counts as left only when the target's local x is strictly smaller. Example:
        // from x 2.0 to 1.5 gives true. From 2.0 to 2.0 gives false, so equal x faces right.
        return gameGenerator.GetGrid()[from].transform.localPosition.x <= gameGenerator.GetGrid()[to].transform.localPosition.x ? false : true;
    }

    /// <summary>
    /// The jump runs as a coroutine, so this returns at once and the caller does not wait for the
    /// landing.
    /// </summary>
    public void JumpTo(FlatHexPoint thisPoint) {
        StartCoroutine(JumpToLocation(thisPoint));
    }

    /// <summary>
    /// Jumps in one arc to any point, adjacent or not. For the player it costs one move point,
    /// locks input and increments the saved jump counter, with an achievement requested from 100
    /// on. For a non-player it only resets spawnDemonTimer.
    /// </summary>
    private IEnumerator JumpToLocation(FlatHexPoint point) {
        if (isPlayer) {
            currentNumberOfMovesScore -= 1;
            gameManager.jumpAudio.Play();
            gameGenerator.SetPlayerCanMove(false);
            gameManager.jumpUsed++;
            ES2.Save(gameManager.jumpUsed, "main.txt?tag=jumpUsed");
            if (gameManager.jumpUsed >= 100) {
                GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_ID_JUMP_100");
            }
        }
        else {
            spawnDemonTimer = 0;
        }
        
        // The flight time scales with distance: 0.08 s per unit returned by
        // RealDistanceFromPoints. A distance of 3 takes 0.24 s.
        var timeFactor = gameGenerator.RealDistanceFromPoints(currentPositionCell, point);

        if (IsMoveToTheLeft(currentPositionCell, point))
            transform.SetLocalRotationY(180);
        else
            transform.SetLocalRotationY(0);

        // The same occupancy hand-over as a walking step, done before the tween starts, so the
        // target cell is claimed for the whole flight.
        var oldCell = gameGenerator.GetGrid()[GetComponent<Character>().currentPositionCell];

        oldCell.GetComponent<WalkableNodeCell>().isOcupied = false;

        GetComponent<Character>().currentPositionCell = point;

        var    cell   = gameGenerator.GetGrid()[point];
        Vector3 newPos = cell.transform.position + gameGenerator.characterVecCompensator;

        cell.GetComponent<WalkableNodeCell>().isOcupied = true;
        SetSortingLayer(cell.GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().sortingOrder);

        // A four-point path: it starts at characterArrowShoot's position, has two control points
        // from the Bezier helpers with argument 2, and ends at the landing position.
        // LeanTween.move with a Vector3 array follows it as a Bezier curve.
        var M_Path = new LTBezierPath(new[] {
            characterArrowShoot.transform.position,
            GetFirstBezierPoint(characterArrowShoot.transform.position,
                                newPos, 2),
            GetSecondBezierPoint(characterArrowShoot.transform.position,
                                 newPos, 2),
            newPos
        });

        // setOrientToPath2d(false) keeps the object from rotating along the curve.
        LeanTween.move(gameObject, M_Path.pts, 0.08f * timeFactor).setOrientToPath2d(false);

        //tutorial2jump check
        if (gameManager.IsTrainingDungeon()) {
            // The tutorial jump goal counts only when the landing cell's GameObject is named 56,
            // 57 or 49, and it is capped at one. This runs while the jump is still in flight. When
            // crossbow 3, knives 3, holy grenades 2 and stun grenades 2 are also met, all five
            // counters are zeroed and SetEntrancePoint is called.
            if (cell.name == "56" || cell.name == "57" || cell.name == "49") {
                if (gameManager.tutjump < 1 && gameManager.IsTrainingDungeon()) {
                    gameManager.tutjump++;
                    
                    if (gameManager.tutjump >= 1) {
                        gameManager.Tutorial2Jump.transform.GetChild(0).GetComponent<Image>().sprite = gameManager.CheckMarkSprites[1];

                        if (gameManager.tutcrossbowHits >= 3 && gameManager.tutknivesHits >= 3 && gameManager.tutholyGrenadesUse >= 2 && gameManager.tutstunGrenadesUse >= 2 && gameManager.tutjump >= 1) {
                            gameManager.tutcrossbowHits     = 0;
                            gameManager.tutknivesHits       = 0;
                            gameManager.tutholyGrenadesUse  = 0;
                            gameManager.tutstunGrenadesUse  = 0;
                            gameManager.tutjump = 0;
                            gameGenerator.SetEntrancePoint();
                        }
                    }
                }   
            }
        }
        
        // All landing effects wait until the arc has finished.
        yield return new WaitUntil(() => !LeanTween.isTweening(gameObject));

        //jump with landing
        if (gameManager.HasSmashingJump() && isPlayer) {
            // The landing sprite is shown at full opacity and faded to zero over 0.2 s. It is
            // deactivated at the end of the coroutine.
            smashingLandingEffect.SetActive(true);
            smashingLandingEffect.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            LeanTween.alpha(smashingLandingEffect, 0, 0.2f);
        }

        //jump with attack on arrive
        if (isPlayer && gameManager.HasSmashingJump()) {
            // Every spawned enemy on a cell next to the landing point is stunned, with stunTimer
            // 1, and plays its stun effect.
            foreach (var neighbour in gameGenerator.GetGrid().GetNeighbors(point))
                if (gameGenerator.HasEnemyInPointAndSpawned(neighbour)) {
                    gameGenerator.ReturnEnemyNPCinPoint(neighbour).GetComponent<Character>().isStunned   = true;
                    gameGenerator.ReturnEnemyNPCinPoint(neighbour).GetComponent<Character>().stunTimer   = 1;

                    gameGenerator.ReturnEnemyNPCinPoint(neighbour).GetComponent<Character>().StunByJumpEffectPlay();
                }
        }

        // A jump kill hits an enemy standing on the landing cell itself. Each kill adds to the
        // persisted ninja counter, and unlocks fire at 20 and at 80. The dying enemy frees its
        // cell, which is the hero's now, so the cell is marked occupied again.
        if (isPlayer && gameManager.HasJumpKill()) {
            if (gameGenerator.HasEnemyInPointAndSpawned(point)) {
                gameGenerator.ReturnEnemyNPCinPoint(point).GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
                cell.GetComponent<WalkableNodeCell>().isOcupied = true;
                
                //ninja kills stuff
                gameManager.ninjaKills++;
                ES2.Save(gameManager.ninjaKills, "main.txt?tag=ninjaKills");
                if (gameManager.ninjaKills >= 20) {
                    GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_ID_NINJA_20");
                }
                
                if (gameManager.ninjaKills >= 80) {
                    GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_ID_NINJA_80");
                }
            }
        }

        // After a 0.1 s pause, a non-player regains canAction.
        yield return new WaitForSeconds(0.1f);

        if (!isPlayer) {
            canAction = true;
        }

        // The turn passes to the enemies only when the jumper is the player and enemies remain.
        // When none remain, cooldowns refresh and input unlocks, whoever jumped. A non-player
        // jumping while enemies remain triggers neither.
        if (!gameGenerator.NoEnemiesNPC() && isPlayer) {
            DoNPCTurn();
        }
        else if (gameGenerator.NoEnemiesNPC()) {
            gameManager.RefreshCooldowns();
            gameGenerator.SetPlayerCanMove(true);
        }

        // The 0.4 s wait outlasts the 0.2 s fade. The effect is then turned off, even on jumps
        // that never showed it.
        yield return new WaitForSeconds(0.4f);
        
        smashingLandingEffect.SetActive(false);
    }
    
}
