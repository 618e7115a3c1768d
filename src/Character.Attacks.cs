/*
 * Carries out every attack a Character can make: melee lunges, arrows, ground fire, the boss
 * fireball, the holy beam fired back from a shield, and spell pentagrams placed on cells. Each
 * public entry point starts a coroutine that plays tweens, particles and audio, waits for the
 * visual to reach the target, and then calls GetHitFrom on the target's Character. NPC attackers
 * set canAction back to true at the end, which frees them for their next action. Shield state,
 * cooldowns, audio clips and the training-dummy counters live on gameManager, while gameGenerator
 * supplies the hex grid, enemy lookups and the lock on player input. A player's frontal attack
 * locks input and spends a move, then either passes the turn to the NPCs or unlocks input when no
 * enemies remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Gamelogic;
using Gamelogic.Grids;

public partial class Character : MonoBehaviour
{
    /// <summary>
    /// Resets colour, position and scale before each tween, so a second play starts from full
    /// opacity instead of from the faded, enlarged state the last play left behind. Over 0.5 s the
    /// sprite fades out while it rises and grows.
    /// </summary>
    void StunByJumpEffectPlay()
    {
        stunByJumpEffect.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        stunByJumpEffect.transform.localPosition = new Vector3(2.8f, 24.5f, 0);
        stunByJumpEffect.transform.localScale = new Vector3(.5f, .5f, .5f);
        stunByJumpEffect.SetActive(true);
        LeanTween.alpha(stunByJumpEffect, 0, .5f);
        LeanTween.moveLocal(stunByJumpEffect, new Vector3(2.8f, 50.1f, 0), .5f);
        LeanTween.scale(stunByJumpEffect, new Vector3(.8f, .8f, .8f), .5f);

        // Uses the string form so the coroutine can also be stopped by name. Its 0.5 s wait
        // matches the tween length, so the object is hidden just as it becomes fully transparent.
        StartCoroutine("DisableStunByJumpeffect");
    }

    IEnumerator DisableStunByJumpeffect()
    {
        yield return new WaitForSeconds(.5f);
        stunByJumpEffect.SetActive(false);
    }

    /// <summary>
    /// A melee hit that neither spends a move nor locks or passes the turn; only the lunge, the
    /// effects and the damage are applied.
    /// </summary>
    void SideAttack(GameObject targetNPC)
    {
        StartCoroutine(SideAttackEnemyNPC(targetNPC));
    }

    IEnumerator SideAttackEnemyNPC(GameObject targetNPC)
    {
        // A Y rotation of 180 makes the attacker face left toward a target on its left side; any
        // other case faces right.
        if (IsMoveToTheLeft(currentPositionCell, targetNPC.GetComponent<Character>().currentPositionCell))
        {
            transform.SetLocalRotationY(180);
        }
        else
        {
            transform.SetLocalRotationY(0);
        }
        Vector3 target = targetNPC.transform.position;
        // The ping-pong loop runs the 0.12 s move to the target and then back, so the whole lunge
        // lasts about 0.24 s.
        LeanTween.move(gameObject, target, 0.12f).setLoopPingPong(1);
        Vector3 vectorToTarget = target - transform.position;
        float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
        Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
        // A training dummy gets its own hit effect and the first player melee clip in place of
        // blood and a random clip.
        if (targetNPC.GetComponent<Character>().typeOfCharacter == TypeOfCharacter.Dummy)
        {
            targetNPC.GetComponent<Character>().dummyHitEffect.GetComponent<ParticleSystem>().Play();
            gameManager.playerMeleeAttackAudio[0].Play();
            // Side hits are counted only in the training dungeon and only up to 3. Once the count
            // reaches 3 it stays there until every tutorial goal is met and all three counters are
            // reset together.
            if (gameManager.dummySideHit < 3 && gameManager.IsTrainingDungeon())
            {
                gameManager.dummySideHit++;
                if (gameManager.dummySideHit >= 3)
                {
                    // Swaps the side-attack tutorial marker's icon to the check-mark sprite at
                    // index 1.
                    gameManager.Tutorial1SideAttackLeft.transform.GetChild(0).GetComponent<Image>().sprite = gameManager.CheckMarkSprites[1];
                    // The entrance opens only when all three goals are met at once: at least 2
                    // double attacks, 3 side hits and 3 frontal hits. For example, with doubles 2,
                    // frontal 3 and side hits going from 2 to 3, all three counters return to 0
                    // and SetEntrancePoint runs.
                    if (gameManager.dummyDoubleAttack >= 2 && gameManager.dummySideHit >= 3 && gameManager.dummyFrontalHit >= 3)
                    {
                        gameManager.dummyDoubleAttack = 0;
                        gameManager.dummySideHit = 0;
                        gameManager.dummyFrontalHit = 0;
                        gameGenerator.SetEntrancePoint();
                    }
                }
            }
        }
        else
        {
            // The attacker's side picks the audio pool: player clips for the player, demon clips
            // for any NPC.
            if (isPlayer)
            {
                gameManager.playerMeleeAttackAudio.RandomItem().Play();
            }
            else
            {
                gameManager.demonsMeleeAttackAudio.RandomItem().Play();
            }
            targetNPC.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
        }

        // 0.15 s is just past the 0.12 s outward leg, so damage lands as the lunge starts back.
        yield return new WaitForSeconds(0.15f);
        targetNPC.GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
        yield return new WaitForSeconds(0.1f);
    }

    public void ActionAttackCharacter(GameObject targetNPC)
    {
        StartCoroutine(AttackEnemyNPC(targetNPC));
    }

    IEnumerator AttackEnemyNPC(GameObject targetNPC)
    {
        // A player attack spends one move from the move score and locks input until the turn
        // handling at the end of this coroutine.
        if (isPlayer)
        {
            currentNumberOfMovesScore--;
            gameGenerator.SetPlayerCanMove(false);
        }
        if (IsMoveToTheLeft(currentPositionCell, targetNPC.GetComponent<Character>().currentPositionCell))
        {
            transform.SetLocalRotationY(180);
        }
        else
        {
            transform.SetLocalRotationY(0);
        }
        Vector3 target = targetNPC.transform.position;
        LeanTween.move(gameObject, target, 0.12f).setLoopPingPong(1);
        Vector3 vectorToTarget = target - transform.position;
        float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
        Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);

        // A player target with the angel shield ready gets no hit sound or effect here; the shield
        // is used up after the wait below.
        if (targetNPC.GetComponent<Character>().isPlayer && gameManager.HasAngelShield() && gameManager.GetMagicShieldCooldown() <=0)
        {
        }
        else if (targetNPC.GetComponent<Character>().typeOfCharacter == TypeOfCharacter.Dummy)
        {
            gameManager.playerMeleeAttackAudio[0].Play();
            targetNPC.GetComponent<Character>().dummyHitEffect.GetComponent<ParticleSystem>().Play();
            // Frontal hits follow the same capped count of 3 as side hits, with the same all-goals
            // check and reset.
            if (gameManager.dummyFrontalHit < 3 && gameManager.IsTrainingDungeon())
            {
                gameManager.dummyFrontalHit++;
                if (gameManager.dummyFrontalHit >= 3)
                {
                    gameManager.Tutorial1FrontalAttacksLeft.transform.GetChild(0).GetComponent<Image>().sprite = gameManager.CheckMarkSprites[1];
                    if (gameManager.dummyDoubleAttack >= 2 && gameManager.dummySideHit >= 3 && gameManager.dummyFrontalHit >= 3)
                    {
                        gameManager.dummyDoubleAttack = 0;
                        gameManager.dummySideHit = 0;
                        gameManager.dummyFrontalHit = 0;
                        gameGenerator.SetEntrancePoint();
                    }
                }
            }
        }
        else
        {
            if (isPlayer)
            {
                gameManager.playerMeleeAttackAudio.RandomItem().Play();
            }
            else
            {
                gameManager.demonsMeleeAttackAudio.RandomItem().Play();
            }
            targetNPC.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
        }

        yield return new WaitForSeconds(0.15f);
        // The shield is checked again after the wait, so the outcome follows the shield state at
        // the moment of impact. With the shield ready, the hit only removes the shield and deals
        // no damage.
        if (targetNPC.GetComponent<Character>().isPlayer && gameManager.HasAngelShield() && gameManager.GetMagicShieldCooldown() <= 0)
        {
            targetNPC.GetComponent<Character>().DesactivateShield();
        }
        else
        {
            targetNPC.GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
        }

        // With the demon-killer upgrade, a player's hit also strikes up to two more enemies next
        // to the attacker, chosen by the direction of the main target.
        if (isPlayer && gameManager.HasDemonKiller())
        {
            DealDamageToNPCInNeibours(GetDirectionOfTheMovementBetweenTwoPoins(currentPositionCell, targetNPC.GetComponent<Character>().currentPositionCell));
        }
        yield return new WaitForSeconds(0.1f);

        // Frees an NPC attacker for its next action.
        if (!isPlayer)
        {
            canAction = true;
        }
        // After a player attack with enemies left, the NPC turn runs. With no enemies left,
        // cooldowns are refreshed and input is unlocked at once. When an NPC attacks while enemies
        // remain, neither branch runs and the turn is left to the NPC logic.
        if (!gameGenerator.NoEnemiesNPC() && isPlayer)
        {
            DoNPCTurn();
        }
        else if (gameGenerator.NoEnemiesNPC())
        {
            gameManager.RefreshCooldowns();
            gameGenerator.SetPlayerCanMove(true);
        }
    }

    /// <summary>
    /// The cases read direction numbers in the order N, NE, SE, S, SW, NW. Each case hits the two
    /// cells beside that direction around the attacker, for example N and SE when the main target
    /// lies to the NE. A direction outside 0 to 5 hits nothing, and each neighbour is struck only
    /// if an enemy is spawned there.
    /// </summary>
    void DealDamageToNPCInNeibours(int directionNumber)
    {
        if (directionNumber == 0)
        {
            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthWest))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthWest).GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }
            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthEast))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthEast).GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }
        }
        if (directionNumber == 1)
        {
            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.North))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.North).GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }
            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthEast))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthEast).GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }
        }
        if (directionNumber == 2)
        {
            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthEast))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthEast).GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }
            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.South))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.South).GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }
        }
        if (directionNumber == 3)
        {
            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthEast))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthEast).GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }
            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthWest))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthWest).GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }
        }
        if (directionNumber == 4)
        {
            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.South))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.South).GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }
            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthWest))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthWest).GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }
        }
        if (directionNumber == 5)
        {               
            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.North))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.North).GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }
            if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthWest))
            {
                gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthWest).GetComponent<Character>().GetHitFrom(gameObject, 1, 1);
            }
        }
    }

    /// <summary>
    /// The javelin sound starts only if it is not already playing, which stops several shooters
    /// from stacking it. The aim point is the target cell's world position raised by 25 units.
    /// </summary>
    public void FireNormalArrow(GameObject targetNPC)
    {
        if (!gameManager.demonJavelinAudio.isPlaying)
        {
            gameManager.demonJavelinAudio.Play();
        }
        Vector3 target = gameGenerator.GetGrid()[targetNPC.GetComponent<Character>().currentPositionCell].transform.position + new Vector3(0, 25, 0);
        StartCoroutine(FireArrow(target, targetNPC));
    }

    IEnumerator FireArrow(Vector3 targetLocation, GameObject targetNPC)
    {
        if (isPlayer)
        {
            gameGenerator.SetPlayerCanMove(false);
        }
        // The arrow is returned to the shooter's local origin because the last shot left it at its
        // old target.
        characterArrowShoot.transform.localPosition = new Vector2(0, 0);
        // Flight time grows with hex distance at 0.07 s per cell; for a target 4 cells away the
        // arrow flies for 0.28 s.
        int timeFactor = gameGenerator.RealDistanceFromPoints(currentPositionCell, targetNPC.GetComponent<Character>().currentPositionCell);
        Vector3 vectorToTarget = targetLocation - transform.position;
        // Facing follows the sign of the horizontal offset, and a target straight above or below
        // (x = 0) gives a right-facing shooter.
        if (vectorToTarget.x >= 0)
        {
            transform.SetLocalRotationY(0);
        }
        else
        {
            transform.SetLocalRotationY(180);
        }
        characterArrowShoot.SetActive(true);
        // The path runs from the arrow to the target with one control point raised above each end,
        // which bends the flight into an arc. The arc rises higher as the distance grows.
        LTBezierPath path = new LTBezierPath(new Vector3[] { characterArrowShoot.transform.position, GetFirstBezierPoint(characterArrowShoot.transform.position, targetLocation, 5), GetSecondBezierPoint(characterArrowShoot.transform.position, targetLocation, 5), targetLocation });
        // Moving along the path points with 2D path orientation keeps the arrow's nose pointed
        // along the curve.
        LeanTween.move(characterArrowShoot, path.pts, 0.07f * timeFactor).setOrientToPath2d(true);

        // Waits exactly the flight time, so damage is applied when the arrow arrives.
        yield return new WaitForSeconds(0.07f * timeFactor);
        // Only the player can block. The order is a ready angel shield, which is used up, then a
        // normal shield, which rolls to block, then a plain hit. A non-player target is always
        // hit.
        if (targetNPC.GetComponent<Character>().isPlayer)
        {
            if (gameManager.HasAngelShield() && gameManager.GetMagicShieldCooldown() <= 0)
            {
                targetNPC.GetComponent<Character>().DesactivateShield();
            }
            else if (gameManager.HasShield())
            {
                // Random.Range on ints excludes the upper bound, so the roll is 0, 1 or 2 and a
                // shot is blocked two times in three.
                int blockRoll = UnityEngine.Random.Range(0, 3);
                if (blockRoll == 0 || blockRoll == 1)
                {
                    // The message is chosen for language codes 0, 1 and 2, where 1 and 2 share the
                    // same text; any other code shows no message.
                    if (gameManager.GetLanguage() == 0)
                    {
                        gameManager.SetPlayerMessage("BLOCKED");
                    }
                    if (gameManager.GetLanguage() == 1)
                    {
                        gameManager.SetPlayerMessage("BLOQUEADA");
                    }
                    if (gameManager.GetLanguage() == 2)
                    {
                        gameManager.SetPlayerMessage("BLOQUEADA");
                    }
                    gameManager.GetHitShieldProjectile().Play();
                    gameManager.shieldBlocks++;
                    // The block total is saved at once, so it carries over between sessions and
                    // counts toward the achievement at 20 blocks.
                    ES2.Save(gameManager.shieldBlocks, "main.txt?tag=shieldBlocks");
                    if (gameManager.shieldBlocks >= 20)
                    {
                        SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID");
                    }

                    // With the holy-shield upgrade, a block fires a beam from the player back
                    // toward the shooter. The direction is measured from the player's cell to the
                    // shooter's cell, limited to a range of 5.
                    if (gameManager.HasHolyShield())
                    {
                        int direction = GetDirectionOfTheMovementBetweenTwoPoinsMaxRange5(targetNPC.GetComponent<Character>().currentPositionCell, currentPositionCell);
                        gameManager.HolyLightShieldAudio.Play();
                        gameGenerator.Player1.GetComponent<Character>().FireHolyBeam(direction);
                    }
                }
                else
                {
                    gameManager.GetProjectileImpact().Play();
                    targetNPC.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                    targetNPC.GetComponent<Character>().GetHitFrom(gameObject, 1, 2);                    
                }
            }
            else
            {
                gameManager.GetProjectileImpact().Play();
                targetNPC.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
                targetNPC.GetComponent<Character>().GetHitFrom(gameObject, 1, 2);
            }
        }
        else
        {
            gameManager.GetProjectileImpact().Play();
            targetNPC.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>().Play();
            targetNPC.GetComponent<Character>().GetHitFrom(gameObject, 1, 2);
        }
        

        if (!isPlayer)
        {
            canAction = true;
        }

        // The arrow is hidden only after the hit is resolved. It is placed back at the origin at
        // the start of the next shot.
        characterArrowShoot.SetActive(false);
    }

    /// <summary>
    /// Returns a control point above vector2, raised by the distance between the points divided by
    /// divisionFactor. For (0,0,0) to (30,40,0) with a factor of 5, the distance is 50 and the
    /// result is (30,50,0).
    /// </summary>
    Vector3 GetFirstBezierPoint(Vector3 vector1, Vector3 vector2, int divisionFactor)
    {
        float distanceOfVectors = Vector3.Distance(vector1, vector2);

        return new Vector3(vector2.x, vector2.y + (distanceOfVectors/ divisionFactor), vector2.z);
    }

    /// <summary>
    /// Mirrors the first control point but raises vector1 instead; the same example gives (0,10,0).
    /// </summary>
    Vector3 GetSecondBezierPoint(Vector3 vector1, Vector3 vector2, int divisionFactor)
    {
        float distanceOfVectors = Vector3.Distance(vector1, vector2);

        return new Vector3(vector1.x, vector1.y + (distanceOfVectors/ divisionFactor), vector1.z);
    }

    public void FireMagicWarlock(GameObject targetNPC)
    {
        Vector3 target = gameGenerator.GetGrid()[targetNPC.GetComponent<Character>().currentPositionCell].transform.position + new Vector3(0, 25, 0);
        StartCoroutine(FireDemonMagicOn(target, targetNPC));
    }

    /// <summary>
    /// The ground fire hits at once, with no travel time. The 0.5 s wait only sets how long the
    /// caster's effect stays visible before canAction is freed.
    /// </summary>
    IEnumerator FireDemonMagicOn(Vector3 targetLocation, GameObject targetNPC)
    {
        if (!gameManager.fireFromGroundAudio.isPlaying)
        {
            gameManager.fireFromGroundAudio.Play();
        }
        warlockFireEffect.SetActive(true);
        LeanTween.alpha(warlockFireEffect, 1, 0.35f).setLoopPingPong(1);
        // Marks the target's cell with the warlock attack, which gives the cell its own visual
        // state for this hit.
        gameGenerator.GetGrid()[targetNPC.GetComponent<Character>().currentPositionCell].GetComponent<WalkableNodeCell>().SetWarlockMagicAttack();
        // Shield readiness is read from gameManager, not from the target Character.
        if (gameManager.HasAngelShield() && gameManager.GetMagicShieldCooldown() <= 0)
        {
            targetNPC.GetComponent<Character>().DesactivateShield();
        }
        else
        {
            // Smoke is started only if it is not already running, so repeated hits do not restart
            // it.
            if (!targetNPC.GetComponent<Character>().characterSmokeEffect.GetComponent<ParticleSystem>().isPlaying)
            {
                targetNPC.GetComponent<Character>().characterSmokeEffect.GetComponent<ParticleSystem>().Play();
            }
            targetNPC.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
        }

        yield return new WaitForSeconds(0.5f);
        if (!isPlayer)
        {
            canAction = true;
        }

        warlockFireEffect.SetActive(false);
    }

    public void FireHolyBeam(int direction)
    {
        StartCoroutine(HolyBeamOfLight(direction));
    }

    /// <summary>
    /// A line attack from this character's cell: each case sets the ray's rotation and then checks
    /// five steps along one hex direction. Each neighbour is checked before the walk advances, so
    /// for direction 0 from cell P the cells hit are P+N through P+5N. A direction outside 0 to 5
    /// fades the ray in but never shows it or deals damage.
    /// </summary>
    IEnumerator HolyBeamOfLight(int direction)
    {
        FlatHexPoint currentHexPoint = currentPositionCell;
        // Starts fully transparent so the ping-pong alpha tween fades in to full and back out over
        // about 0.7 s, within the 1 s the ray stays active.
        shieldHolyRay.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        LeanTween.alpha(shieldHolyRay, 1, 0.35f).setLoopPingPong(1);
        switch (direction)
        {
            case 0:
                Quaternion q = Quaternion.AngleAxis(90, Vector3.forward);
                shieldHolyRay.transform.rotation = q;
                shieldHolyRay.SetActive(true);
                {
                    currentHexPoint = currentPositionCell;
                    for (int i = 0; i < 5; i++)
                    {
                        if (gameGenerator.HasEnemyInPointAndSpawned(currentHexPoint + FlatHexPoint.North))
                        {
                            gameGenerator.ReturnEnemyNPCinPoint(currentHexPoint + FlatHexPoint.North).GetComponent<Character>().GetHitFrom(gameObject, 1, 6);
                        }
                        currentHexPoint = currentHexPoint + FlatHexPoint.North;
                    }
                }
                break;
            case 1:
                Quaternion q1 = Quaternion.AngleAxis(25f, Vector3.forward);
                shieldHolyRay.transform.rotation = q1;
                shieldHolyRay.SetActive(true);
                {
                    currentHexPoint = currentPositionCell;
                    for (int i = 0; i < 5; i++)
                    {
                        if (gameGenerator.HasEnemyInPointAndSpawned(currentHexPoint + FlatHexPoint.NorthEast))
                        {
                            gameGenerator.ReturnEnemyNPCinPoint(currentHexPoint + FlatHexPoint.NorthEast).GetComponent<Character>().GetHitFrom(gameObject, 1, 6);
                        }
                        currentHexPoint = currentHexPoint + FlatHexPoint.NorthEast;
                    }
                }
                break;
            case 2:
                Quaternion q2 = Quaternion.AngleAxis(-30f, Vector3.forward);
                shieldHolyRay.transform.rotation = q2;
                shieldHolyRay.SetActive(true);
                {
                    currentHexPoint = currentPositionCell;
                    for (int i = 0; i < 5; i++)
                    {
                        if (gameGenerator.HasEnemyInPointAndSpawned(currentHexPoint + FlatHexPoint.SouthEast))
                        {
                            gameGenerator.ReturnEnemyNPCinPoint(currentHexPoint + FlatHexPoint.SouthEast).GetComponent<Character>().GetHitFrom(gameObject, 1, 6);
                        }
                        currentHexPoint = currentHexPoint + FlatHexPoint.SouthEast;
                    }
                }
                break;
            case 3:
                Quaternion q3 = Quaternion.AngleAxis(-90f, Vector3.forward);
                shieldHolyRay.transform.rotation = q3;
                shieldHolyRay.SetActive(true);
                {
                    currentHexPoint = currentPositionCell;
                    for (int i = 0; i < 5; i++)
                    {
                        if (gameGenerator.HasEnemyInPointAndSpawned(currentHexPoint + FlatHexPoint.South))
                        {
                            gameGenerator.ReturnEnemyNPCinPoint(currentHexPoint + FlatHexPoint.South).GetComponent<Character>().GetHitFrom(gameObject, 1, 6);
                        }
                        currentHexPoint = currentHexPoint + FlatHexPoint.South;
                    }
                }
                break;
            case 4:
                Quaternion q4 = Quaternion.AngleAxis(210, Vector3.forward);
                shieldHolyRay.transform.rotation = q4;
                shieldHolyRay.SetActive(true);
                {
                    currentHexPoint = currentPositionCell;
                    for (int i = 0; i < 5; i++)
                    {
                        if (gameGenerator.HasEnemyInPointAndSpawned(currentHexPoint + FlatHexPoint.SouthWest))
                        {
                            gameGenerator.ReturnEnemyNPCinPoint(currentHexPoint + FlatHexPoint.SouthWest).GetComponent<Character>().GetHitFrom(gameObject, 1, 6);
                        }
                        currentHexPoint = currentHexPoint + FlatHexPoint.SouthWest;
                    }
                }
                break;
            case 5:
                Quaternion q5 = Quaternion.AngleAxis(155f, Vector3.forward);
                shieldHolyRay.transform.rotation = q5;
                shieldHolyRay.SetActive(true);
                {
                    currentHexPoint = currentPositionCell;
                    for (int i = 0; i < 5; i++)
                    {
                        if (gameGenerator.HasEnemyInPointAndSpawned(currentHexPoint + FlatHexPoint.NorthWest))
                        {
                            gameGenerator.ReturnEnemyNPCinPoint(currentHexPoint + FlatHexPoint.NorthWest).GetComponent<Character>().GetHitFrom(gameObject, 1, 6);
                        }
                        currentHexPoint = currentHexPoint + FlatHexPoint.NorthWest;
                    }
                }
                break;
        }

        yield return new WaitForSeconds(1f);

        shieldHolyRay.SetActive(false);
    }

    public void FireBossWeapon1(GameObject targetNPC)
    {
        Vector3 target = gameGenerator.GetGrid()[targetNPC.GetComponent<Character>().currentPositionCell].transform.position + new Vector3(0, 25, 0);
        StartCoroutine(FireDemonBoss1Weapon(target, targetNPC));
    }

    /// <summary>
    /// A 0.5 s glow plays before the throw, then the fireball leaves from the glow's position.
    /// </summary>
    IEnumerator FireDemonBoss1Weapon(Vector3 targetLocation, GameObject targetNPC)
    {
        boss1WeaponEffect.SetActive(true);
        LeanTween.alpha(boss1WeaponEffect, 1, 0.35f).setLoopPingPong(1);
        yield return new WaitForSeconds(0.5f);
        gameManager.fireballThrowAudio.Play();
        boss1WeaponProjectile.transform.localPosition = boss1WeaponEffect.transform.localPosition;
        // Flight time here is 0.1 s per hex cell, so a target 3 cells away takes 0.3 s.
        int timeFactor = gameGenerator.RealDistanceFromPoints(currentPositionCell, targetNPC.GetComponent<Character>().currentPositionCell);
        Vector3 vectorToTarget = targetLocation - transform.position;
        if (vectorToTarget.x >= 0)
        {
            transform.SetLocalRotationY(0);
        }
        else
        {
            transform.SetLocalRotationY(180);
        }

        // Rotates the projectile to point at the target; an offset of (100, 100) gives 45 degrees.
        float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
        Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
        boss1WeaponProjectile.transform.rotation = q;

        boss1WeaponProjectile.SetActive(true);

        LeanTween.move(boss1WeaponProjectile, targetLocation, 0.1f * timeFactor);
        // Unlike the arrow, this waits on the tween itself rather than a fixed time, so the
        // explosion follows the actual arrival.
        yield return new WaitUntil(() => LeanTween.isTweening(boss1WeaponProjectile) == false);
        // The explosion is placed where the projectile ended before the projectile is hidden.
        boss1WeaponExplosion.transform.localPosition = boss1WeaponProjectile.transform.localPosition;
        boss1WeaponExplosion.SetActive(true);

        // Range(0, 2) gives 0 or 1, so each explosion sound plays half the time.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            gameManager.fireballExplode1Audio.Play();
        }
        else
        {
            gameManager.fireballExplode2Audio.Play();
        }

        boss1WeaponProjectile.SetActive(false);

        // Uses the same gameManager shield check and the same damage as the warlock ground fire.
        if (gameManager.HasAngelShield() && gameManager.GetMagicShieldCooldown() <= 0)
        {
            targetNPC.GetComponent<Character>().DesactivateShield();
        }
        else
        {
            if (!targetNPC.GetComponent<Character>().characterSmokeEffect.GetComponent<ParticleSystem>().isPlaying)
            {
                targetNPC.GetComponent<Character>().characterSmokeEffect.GetComponent<ParticleSystem>().Play();
            }
            targetNPC.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
        }
        if (!isPlayer)
        {
            canAction = true;
        }
    }

    /// <summary>
    /// Resets spawnDemonTimer and marks the given cell with a spawn pentagram, then plays the
    /// caster's effect.
    /// </summary>
    public void SendDemonRiserPower(FlatHexPoint thisPoint)
    {
        spawnDemonTimer = 0;
        gameGenerator.GetGrid()[thisPoint].GetComponent<WalkableNodeCell>().SetPentagramOfSpawn();
        StartCoroutine("DemonRaiserWeaponSpawn"); 
    }

    /// <summary>
    /// Only visual and timing work: the cell was already marked, and after 0.5 s an NPC caster is
    /// freed and the effect is hidden.
    /// </summary>
    IEnumerator DemonRaiserWeaponSpawn()
    {
        warlockFireEffect.SetActive(true);
        LeanTween.alpha(warlockFireEffect, 1, 0.35f).setLoopPingPong(1);
        yield return new WaitForSeconds(0.5f);
        if (!isPlayer)
        {
            canAction = true;
        }
        warlockFireEffect.SetActive(false);
    }

    /// <summary>
    /// Like the riser power, but the cell gets an explosive pentagram and the demon master's own
    /// effect plays.
    /// </summary>
    public void ThrowDemonMasterSpell(FlatHexPoint thisPoint)
    {
        spawnDemonTimer = 0;
        gameGenerator.GetGrid()[thisPoint].GetComponent<WalkableNodeCell>().SetExplosivePentagram();
        StartCoroutine("DemonMasterSpellCast");
    }

    IEnumerator DemonMasterSpellCast()
    {
        demonMasterEffect.SetActive(true);
        LeanTween.alpha(demonMasterEffect, 1, 0.35f).setLoopPingPong(1);
        yield return new WaitForSeconds(0.5f);
        if (!isPlayer)
        {
            canAction = true;
        }
        demonMasterEffect.SetActive(false);
    }

    /// <summary>
    /// Plays the throw sound at once, then passes the cell's world position raised by 25 units,
    /// together with the cell, to ThrowHEat.
    /// </summary>
    public void SendHE(FlatHexPoint thisPoint)
    {
        gameManager.grenadeThrow.Play();

        Vector3 target = gameGenerator.GetGrid()[thisPoint].transform.position + new Vector3(0, 25, 0);
        StartCoroutine(ThrowHEat(target, thisPoint));
    }
}
