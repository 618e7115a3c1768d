/*
 * Grenade and knife throws run as coroutines on a Character: each spends a move, locks player
 * input for the player, flips the character to face the target, and tweens a projectile for 0.09
 * or 0.08 seconds per unit of grid distance. On landing they apply hits to enemies through
 * GetHitFrom and advance the training-dungeon tutorial counters. The public Set* methods play the
 * launch sound and compute a point 25 units above the target cell before starting the matching
 * coroutine. Each coroutine ends by starting the NPC turn, or by returning control to the player
 * when no enemies are left.
 */
using Gamelogic;
using Gamelogic.Grids;
using UnityEngine;
using System.Collections;


public partial class Character : MonoBehaviour {

    /// <summary>
    /// Coroutine for the holy grenade; the caller supplies both the world target and its grid cell,
    /// and the cell decides who gets hit.
    /// </summary>
    IEnumerator ThrowHEat(Vector3 targetLocation, FlatHexPoint thisPoint)
    {
        currentNumberOfMovesScore--;

        gameManager.holygrenadesUsed++;
        // The running total is saved on every throw, so the count carries across sessions.
        ES2.Save<int>(gameManager.holygrenadesUsed,"main.txt?tag=holygrenadesUsed");
        // These checks are not exclusive, so once the total reaches 50 both unlock calls run again
        // on every later throw.
        if(gameManager.holygrenadesUsed >=10)
        {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_HOLY_GRENADES_10");
        }
        if(gameManager.holygrenadesUsed >=50)
        {
            SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_HOLY_GRENADES_50");
        }

        if (isPlayer)
        {
            // Input stays locked until the NPC turn or the no-enemies branch at the end hands
            // control back.
            gameGenerator.SetPlayerCanMove(false);
        }

        // The grenade is reset to the character's origin so each throw starts from the hand, not
        // from where the last throw ended.
        characterGrenadeHE.transform.localPosition = new Vector2(0, 0);

        //flying speed calculated here

        int timeFactor = gameGenerator.RealDistanceFromPoints(currentPositionCell, thisPoint);

        //flip for right or left throw
        Vector3 vectorToTarget = targetLocation - transform.position;

        // A target directly above or below, with x equal to zero, counts as a throw to the right.
        if (vectorToTarget.x >= 0)
        {
            transform.SetLocalRotationY(0);
        }
        else
        {
            transform.SetLocalRotationY(180f);
        }

        // The explosion effect is placed 10 units below the target point while still hidden, so it
        // is already in place when it is shown after the flight.
        characterGrenadeHE_Effect.transform.position = (targetLocation - new Vector3(0, 10, 0));
        characterGrenadeHE.SetActive(true);

          // Cubic Bezier from the grenade's current position through two control points to the
          // target, which gives the arc.
          var path = new LTBezierPath( new Vector3[] {
            characterGrenadeHE.transform.position,
                 GetFirstBezierPoint(characterGrenadeHE.transform.position, targetLocation,3),
                 GetSecondBezierPoint(characterGrenadeHE.transform.position, targetLocation,3),
                 targetLocation
         } );





        // Flight time grows with grid distance: a target 3 cells away takes 0.09 × 3 = 0.27 s, and
        // the wait below matches the tween so impact logic runs as it lands.
        LeanTween.move( characterGrenadeHE, path.pts,0.09f * timeFactor).setOrientToPath2d(false);
        yield return new WaitForSeconds(0.09f * timeFactor);


        float shakePeriodTime = .2f;
        // The camera is shaken toward (1.5, 0, -10) with easeShake, repeated twice at 0.2 s per
        // period; the coroutine does not wait for it.
        LTDescr shakeTween = LeanTween.move(Camera.main.gameObject, new Vector3(15 * 0.1f, 0, -10), shakePeriodTime).setEase(LeanTweenType.easeShake).setLoopClamp().setRepeat(2);
        gameManager.grenadeExplosion.Play();
        characterGrenadeHE_Effect.SetActive(true);


        // In the training dungeon, the second grenade marks the tutorial step done and, if every
        // other tutorial counter is also met, resets them all and opens the entrance point.
        if (gameManager.tutholyGrenadesUse < 2 && gameManager.IsTrainingDungeon())
        {
            gameManager.tutholyGrenadesUse++;
            if (gameManager.tutholyGrenadesUse >= 2)
            {
                gameManager.Tutorial2HolyGrenade.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = gameManager.CheckMarkSprites[1];

                if (gameManager.tutcrossbowHits >= 3 &&
                    gameManager.tutknivesHits >= 3 &&
                    gameManager.tutholyGrenadesUse >= 2 &&
                    gameManager.tutstunGrenadesUse >= 2 &&
                    gameManager.tutjump >= 1)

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



        // The blast hits the target cell and each neighbouring cell, only where an enemy is
        // present and spawned.
        gameGenerator.GetGrid()[thisPoint].GetComponent<WalkableNodeCell>().SetExplosinoShadow();

        if (gameGenerator.HasEnemyInPointAndSpawned(thisPoint))
        {
            gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().GetHitFrom(gameObject,1,4);
        }



        foreach (FlatHexPoint secondPoint in gameGenerator.GetGrid().GetNeighbors(thisPoint))
        {
            if (gameGenerator.HasEnemyInPointAndSpawned(secondPoint))
            {
                gameGenerator.ReturnEnemyNPCinPoint(secondPoint).GetComponent<Character>().GetHitFrom(gameObject,1,4);
            }
        }


        characterGrenadeHE.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        // An NPC thrower with enemies still on the board matches neither branch, so no turn
        // handoff happens here.
        if (!gameGenerator.NoEnemiesNPC() && isPlayer)
        {
            DoNPCTurn();

        }
        else if (gameGenerator.NoEnemiesNPC())
        {
            gameGenerator.SetPlayerCanMove(true);
            gameManager.RefreshCooldowns();
        }

    }


    public void SetThrowKnive(FlatHexPoint thisPoint)
    {
        gameManager.KniveThrowAudio().Play();

        // The aim point is 25 units above the target cell's world position.
        Vector3 targetLocation = gameGenerator.GetGrid()[thisPoint].transform.position + new Vector3(0, 25, 0);

        StartCoroutine(ThrowKnive(targetLocation, thisPoint));

    }

    /// <summary>
    /// Knife coroutine; unlike the grenade it assumes an enemy stands on the target cell and hits
    /// only that one.
    /// </summary>
    IEnumerator ThrowKnive(Vector3 targetLocation, FlatHexPoint thisPoint)
    {
        currentNumberOfMovesScore--;

        if (isPlayer)
        {
            gameGenerator.SetPlayerCanMove(false);
        }


        characterKniveThrow.transform.localPosition = new Vector2(0, 0);

        //flying speed calculated here
        int timeFactor = gameGenerator.RealDistanceFromPoints(currentPositionCell, thisPoint);

        Vector3 vectorToTarget = targetLocation - transform.position;

        if (vectorToTarget.x >= 0)
        {
            transform.SetLocalRotationY(0);
        }
        else
        {
            transform.SetLocalRotationY(180f);
        }


        // The knife points along the throw direction minus 45 degrees; a target straight to the
        // right gives angle 0 and a z rotation of −45.
        float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
        Quaternion q = Quaternion.AngleAxis(angle-45.0f, Vector3.forward);
        characterKniveThrow.transform.rotation = q;

        characterKniveThrow.SetActive(true);
        LeanTween.move(characterKniveThrow, targetLocation, 0.08f * timeFactor);

        yield return new WaitForSeconds(0.08f * timeFactor);
        // Training dummies get the dummy sound and particles and count toward the three-hit knife
        // tutorial step; other enemies get impact sound and blood.
        if (gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().typeOfCharacter == TypeOfCharacter.Dummy )
        {
            gameManager.dummyHitAudio.Play();

            gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().dummyHitEffect.GetComponent<ParticleSystem>().Play();

            if (gameManager.tutknivesHits < 3 && gameManager.IsTrainingDungeon())
            {
                gameManager.tutknivesHits++;

                if (gameManager.tutknivesHits >= 3)
                {
                    gameManager.Tutorial2Knives.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = gameManager.CheckMarkSprites[1];




                    if (gameManager.tutcrossbowHits >= 3 &&
                        gameManager.tutknivesHits >= 3 &&
                        gameManager.tutholyGrenadesUse >= 2 &&
                        gameManager.tutstunGrenadesUse >= 2 &&
                        gameManager.tutjump >= 1)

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

        }
        else
        {
            gameManager.GetProjectileImpactForKnive().Play();
            gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
        }


        // The hit is applied after the effects and before the knife hides, then a 0.3 s pause lets
        // the effects play before the turn passes.
        gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().GetHitFrom(gameObject,1,3);
        characterKniveThrow.SetActive(false);
        yield return new WaitForSeconds(0.3f);

        if (!gameGenerator.NoEnemiesNPC() && isPlayer)
        {
            DoNPCTurn();
        }
        else if (gameGenerator.NoEnemiesNPC())
        {
            gameGenerator.SetPlayerCanMove(true);
            gameManager.RefreshCooldowns();
        }

    }



    /// <summary>
    /// Plays the bolt sound and aims 25 units above the target cell, like the knife.
    /// </summary>
    public void SetUseCrossbow(FlatHexPoint thisPoint)
    {

        gameManager.boltShotAudio.Play();

        Vector3 targetLocation = gameGenerator.GetGrid()[thisPoint].transform.position + new Vector3(0, 25, 0);

        StartCoroutine(SetCrossbow(targetLocation, thisPoint));
    }




}
