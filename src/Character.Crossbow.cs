/*
 * Runs a character's crossbow shot as a Unity coroutine. It spends one move, animates a bolt
 * sprite with LeanTween, and applies damage once the bolt's flight time has passed. When the game
 * manager reports the unstoppable bolt, the bolt flies straight along one of six hex directions,
 * up to five cells or to the last cell still on the grid. On the way it strikes every spawned
 * enemy it meets, checking one cell every 0.07 seconds. Otherwise it arcs along a Bezier curve to
 * the single enemy at the chosen point, and feeds the training tutorial's counters when that enemy
 * is a dummy. Both shots end the same way: the bolt is hidden, a 0.3-second pause follows, and the
 * turn passes to the NPCs or returns to the player depending on whether enemies remain.
 */
using System.Collections;
using System.Collections.Generic;
using Gamelogic;
using Gamelogic.Grids;
using UnityEngine;
using UnityEngine.UI;

public partial class Character : MonoBehaviour
{
    /// <summary>
    /// Coroutine that takes the world position to aim at and the hex cell of the targeted enemy. An
    /// enemy must be found at thisPoint, because its Character component is read straight away and
    /// again in both branches. It has to be run with StartCoroutine, since its WaitForSeconds
    /// pauses only take effect when Unity steps the iterator.
    /// </summary>
    private IEnumerator SetCrossbow(Vector3 targetLocation, FlatHexPoint thisPoint)
    {
        // One move is spent as soon as the shot begins, before any animation or hit. The count
        // drops even if the bolt strikes no enemy.
        currentNumberOfMovesScore--;
        // Only a player shooter has its movement switched off, which keeps input out during the
        // flight and the pauses that follow. A shooting NPC leaves this flag alone. It is switched
        // back on at the end of this coroutine only when no enemies remain.
        if (isPlayer) gameGenerator.SetPlayerCanMove(false);
        // The bolt is a child object put back at its owner's local origin. Every shot therefore
        // starts from the character, even after an earlier tween moved the bolt somewhere else on
        // the map.
        characterCrossbowBolt.transform.localPosition = new Vector2(0, 0);
        // Hex distance in cells between the shooter and the enemy at thisPoint. Only the curved
        // shot uses it, to scale its flight time at 0.07 seconds per cell, but it is computed
        // before the branch for both kinds of shot.
        int timeFactor = gameGenerator.RealDistanceFromPoints(currentPositionCell, gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().currentPositionCell);
        // World-space vector from the shooter to the requested target. The sign of its x decides
        // which way the character faces, and the straight shot takes its angle from it.
        Vector3 vectorToTarget = targetLocation - transform.position;
        // A target to the right, or directly above or below (x equal to zero), keeps rotation 0 on
        // Y. Any target to the left turns the character 180 degrees about Y, mirroring it to face
        // that side.
        if (vectorToTarget.x >= 0)
            transform.SetLocalRotationY(0f);
        else
            transform.SetLocalRotationY(180f);
        // Chooses the piercing straight shot when the game manager reports the unstoppable bolt.
        // The else branch fires the curved shot that hits only the enemy at thisPoint.
        if (gameManager.HasUnstoppableBolt())
        {
            // Atan2 gives the angle of the vector in radians, from minus pi to pi, and Rad2Deg
            // turns it into degrees. A target straight above gives 90 and one straight to the left
            // gives 180.
            float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
            // A rotation about the Z axis that lines the bolt sprite up with the shooter-to-target
            // vector. It comes from the original target, since targetLocation is only overwritten
            // in the switch below.
            Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
            // Index 1 of boltSprites is used for this shot and index 0 for the curved shot, so the
            // array needs at least two entries.
            characterCrossbowBolt.GetComponent<SpriteRenderer>().sprite = boltSprites[1];
            characterCrossbowBolt.transform.rotation = q;
            // The bolt is activated only after its sprite and rotation are set, so it first shows
            // up with the straight shot's look.
            characterCrossbowBolt.SetActive(true);
            // Turns the shooter's and the target's cells into a direction index that both switches
            // below use: 0 North, 1 NorthEast, 2 SouthEast, 3 South, 4 SouthWest, 5 NorthWest. Any
            // other value matches no case. In that case targetLocation stays as passed in and no
            // cell is checked for hits.
            int directionOfTheShoot =
                GetDirectionOfTheMovementBetweenTwoPoinsMaxRange5(currentPositionCell,
                    gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().currentPositionCell);
            // Replaces targetLocation with the farthest cell, up to five steps in the chosen
            // direction, that can be reached while every cell before it lies on the grid. If even
            // the first neighbour is off the grid, nothing is assigned and the bolt flies to the
            // original target.
            switch (directionOfTheShoot)
            {
                // Direction 0 walks north. The cell k steps away is formed by adding the North
                // offset to currentPositionCell k times.
                case 0:
                    // The first step must be on the grid for any new end point to be chosen. A
                    // shooter on the north edge keeps the caller's targetLocation.
                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.North))
                    {
                        // Each deeper test runs only when the shorter step passed, so the first
                        // gap ends the walk. For example, if steps one and two exist but step
                        // three does not, the bolt ends on the cell two steps north.
                        if (gameGenerator.GetGrid()
                            .Contains(currentPositionCell + FlatHexPoint.North + FlatHexPoint.North))
                        {
                            // Three steps north is tested only after one and two are known to be
                            // on the grid.
                            if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.North +
                                                                 FlatHexPoint.North + FlatHexPoint.North))
                            {
                                // If four steps north is on the grid, the choice falls between
                                // four and five steps. Otherwise the else branch settles on three.
                                if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.North +
                                                                     FlatHexPoint.North + FlatHexPoint.North +
                                                                     FlatHexPoint.North))
                                {
                                    // The innermost test picks five steps when that cell exists
                                    // and four otherwise. The cell four steps away was already
                                    // confirmed by the test above.
                                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.North +
                                                                         FlatHexPoint.North + FlatHexPoint.North +
                                                                         FlatHexPoint.North + FlatHexPoint.North))
                                        targetLocation = gameGenerator.GetGrid()[
                                                             currentPositionCell + FlatHexPoint.North +
                                                             FlatHexPoint.North + FlatHexPoint.North +
                                                             FlatHexPoint.North + FlatHexPoint.North]
                                                             .transform.position +
                                                         new Vector3(0, 25, 0);
                                    else
                                        targetLocation =
                                            gameGenerator.GetGrid()[
                                                currentPositionCell + FlatHexPoint.North + FlatHexPoint.North +
                                                FlatHexPoint.North + FlatHexPoint.North].transform.position +
                                            new Vector3(0, 25, 0);
                                }
                                else
                                {
                                    // The walk stopped at three steps because the fourth cell
                                    // north is off the grid. As in every branch, the cell's
                                    // position is raised by 25 units on Y.
                                    targetLocation =
                                        gameGenerator.GetGrid()[
                                            currentPositionCell + FlatHexPoint.North + FlatHexPoint.North +
                                            FlatHexPoint.North].transform.position + new Vector3(0, 25, 0);
                                }
                            }
                            else
                            {
                                // The walk stopped at two steps because the third cell north is
                                // missing.
                                targetLocation =
                                    gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.North + FlatHexPoint.North]
                                        .transform.position + new Vector3(0, 25, 0);
                            }
                        }
                        else
                        {
                            // Only the first cell north is on the grid, so the bolt ends one step
                            // away.
                            targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.North].transform
                                                 .position + new Vector3(0, 25, 0);
                        }
                    }

                    // On any path that assigns nothing, the caller's targetLocation passes through
                    // unchanged to the tween below.
                    break;
                // Direction 1 walks north-east with the same nested tests as north, only with the
                // NorthEast offset.
                case 1:
                    // A shooter on the north-east edge fails this first test and keeps the
                    // original target.
                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.NorthEast))
                    {
                        if (gameGenerator.GetGrid()
                            .Contains(currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast))
                        {
                            if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.NorthEast +
                                                                 FlatHexPoint.NorthEast + FlatHexPoint.NorthEast))
                            {
                                if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.NorthEast +
                                                                     FlatHexPoint.NorthEast + FlatHexPoint.NorthEast +
                                                                     FlatHexPoint.NorthEast))
                                {
                                    // The five-step north-east cell decides between five and four
                                    // steps, as in the north case.
                                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.NorthEast +
                                                                         FlatHexPoint.NorthEast +
                                                                         FlatHexPoint.NorthEast +
                                                                         FlatHexPoint.NorthEast +
                                                                         FlatHexPoint.NorthEast))
                                        targetLocation = gameGenerator.GetGrid()[
                                                             currentPositionCell + FlatHexPoint.NorthEast +
                                                             FlatHexPoint.NorthEast +
                                                             FlatHexPoint.NorthEast + FlatHexPoint.NorthEast +
                                                             FlatHexPoint.NorthEast]
                                                             .transform.position +
                                                         new Vector3(0, 25, 0);
                                    else
                                        targetLocation =
                                            gameGenerator.GetGrid()[
                                                currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast +
                                                FlatHexPoint.NorthEast + FlatHexPoint.NorthEast].transform.position +
                                            new Vector3(0, 25, 0);
                                }
                                else
                                {
                                    targetLocation =
                                        gameGenerator.GetGrid()[
                                            currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast +
                                            FlatHexPoint.NorthEast].transform.position + new Vector3(0, 25, 0);
                                }
                            }
                            else
                            {
                                // Two steps north-east is the end when the third cell in that
                                // direction is off the grid.
                                targetLocation = gameGenerator.GetGrid()[
                                    currentPositionCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast]
                                                     .transform.position + new Vector3(0, 25, 0);
                            }
                        }
                        else
                        {
                            // Only one step north-east fits on the grid, so the bolt stops at the
                            // neighbour.
                            targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.NorthEast].transform
                                                 .position + new Vector3(0, 25, 0);
                        }
                    }

                    break;
                // Direction 2 walks south-east, nesting up to five Contains tests and stopping at
                // the last cell that passed.
                case 2:
                    // Fails when the south-east neighbour is off the grid. The bolt then flies to
                    // the caller's target.
                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.SouthEast))
                    {
                        if (gameGenerator.GetGrid()
                            .Contains(currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast))
                        {
                            if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.SouthEast +
                                                                 FlatHexPoint.SouthEast + FlatHexPoint.SouthEast))
                            {
                                if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.SouthEast +
                                                                     FlatHexPoint.SouthEast + FlatHexPoint.SouthEast +
                                                                     FlatHexPoint.SouthEast))
                                {
                                    // The last test picks between five and four steps south-east.
                                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.SouthEast +
                                                                         FlatHexPoint.SouthEast +
                                                                         FlatHexPoint.SouthEast +
                                                                         FlatHexPoint.SouthEast +
                                                                         FlatHexPoint.SouthEast))
                                        targetLocation = gameGenerator.GetGrid()[
                                                             currentPositionCell + FlatHexPoint.SouthEast +
                                                             FlatHexPoint.SouthEast +
                                                             FlatHexPoint.SouthEast + FlatHexPoint.SouthEast +
                                                             FlatHexPoint.SouthEast]
                                                             .transform.position +
                                                         new Vector3(0, 25, 0);
                                    else
                                        targetLocation =
                                            gameGenerator.GetGrid()[
                                                currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast +
                                                FlatHexPoint.SouthEast + FlatHexPoint.SouthEast].transform.position +
                                            new Vector3(0, 25, 0);
                                }
                                else
                                {
                                    targetLocation =
                                        gameGenerator.GetGrid()[
                                            currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast +
                                            FlatHexPoint.SouthEast].transform.position + new Vector3(0, 25, 0);
                                }
                            }
                            else
                            {
                                targetLocation = gameGenerator.GetGrid()[
                                    currentPositionCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast]
                                                     .transform.position + new Vector3(0, 25, 0);
                            }
                        }
                        else
                        {
                            // One step south-east is the farthest cell on the grid in this
                            // direction.
                            targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.SouthEast].transform
                                                 .position + new Vector3(0, 25, 0);
                        }
                    }

                    break;
                // Direction 3 walks south with the same stepwise search.
                case 3:
                    // A shooter on the south edge fails here and keeps the original
                    // targetLocation.
                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.South))
                    {
                        if (gameGenerator.GetGrid()
                            .Contains(currentPositionCell + FlatHexPoint.South + FlatHexPoint.South))
                        {
                            if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.South +
                                                                 FlatHexPoint.South + FlatHexPoint.South))
                            {
                                if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.South +
                                                                     FlatHexPoint.South + FlatHexPoint.South +
                                                                     FlatHexPoint.South))
                                {
                                    // Five steps south if that cell exists, four otherwise.
                                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.South +
                                                                         FlatHexPoint.South + FlatHexPoint.South +
                                                                         FlatHexPoint.South + FlatHexPoint.South))
                                        targetLocation = gameGenerator.GetGrid()[
                                                             currentPositionCell + FlatHexPoint.South +
                                                             FlatHexPoint.South + FlatHexPoint.South +
                                                             FlatHexPoint.South + FlatHexPoint.South]
                                                             .transform.position +
                                                         new Vector3(0, 25, 0);
                                    else
                                        targetLocation =
                                            gameGenerator.GetGrid()[
                                                currentPositionCell + FlatHexPoint.South + FlatHexPoint.South +
                                                FlatHexPoint.South + FlatHexPoint.South].transform.position +
                                            new Vector3(0, 25, 0);
                                }
                                else
                                {
                                    targetLocation =
                                        gameGenerator.GetGrid()[
                                            currentPositionCell + FlatHexPoint.South + FlatHexPoint.South +
                                            FlatHexPoint.South].transform.position + new Vector3(0, 25, 0);
                                }
                            }
                            else
                            {
                                targetLocation =
                                    gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.South + FlatHexPoint.South]
                                        .transform.position + new Vector3(0, 25, 0);
                            }
                        }
                        else
                        {
                            // The walk ends on the neighbour directly south.
                            targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.South].transform
                                                 .position + new Vector3(0, 25, 0);
                        }
                    }

                    break;
                // Direction 4 walks south-west, again stopping at the farthest cell reachable
                // without a gap.
                case 4:
                    // No south-west neighbour on the grid means no new end point.
                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.SouthWest))
                    {
                        if (gameGenerator.GetGrid()
                            .Contains(currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest))
                        {
                            if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.SouthWest +
                                                                 FlatHexPoint.SouthWest + FlatHexPoint.SouthWest))
                            {
                                if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.SouthWest +
                                                                     FlatHexPoint.SouthWest + FlatHexPoint.SouthWest +
                                                                     FlatHexPoint.SouthWest))
                                {
                                    // Chooses five or four steps south-west based on whether the
                                    // fifth cell is on the grid.
                                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.SouthWest +
                                                                         FlatHexPoint.SouthWest +
                                                                         FlatHexPoint.SouthWest +
                                                                         FlatHexPoint.SouthWest +
                                                                         FlatHexPoint.SouthWest))
                                        targetLocation = gameGenerator.GetGrid()[
                                                             currentPositionCell + FlatHexPoint.SouthWest +
                                                             FlatHexPoint.SouthWest +
                                                             FlatHexPoint.SouthWest + FlatHexPoint.SouthWest +
                                                             FlatHexPoint.SouthWest]
                                                             .transform.position +
                                                         new Vector3(0, 25, 0);
                                    else
                                        targetLocation =
                                            gameGenerator.GetGrid()[
                                                currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest +
                                                FlatHexPoint.SouthWest + FlatHexPoint.SouthWest].transform.position +
                                            new Vector3(0, 25, 0);
                                }
                                else
                                {
                                    targetLocation =
                                        gameGenerator.GetGrid()[
                                            currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest +
                                            FlatHexPoint.SouthWest].transform.position + new Vector3(0, 25, 0);
                                }
                            }
                            else
                            {
                                targetLocation = gameGenerator.GetGrid()[
                                    currentPositionCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest]
                                                     .transform.position + new Vector3(0, 25, 0);
                            }
                        }
                        else
                        {
                            // Only the adjacent south-west cell is on the grid.
                            targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.SouthWest].transform
                                                 .position + new Vector3(0, 25, 0);
                        }
                    }

                    break;
                // Direction 5 walks north-west, the last of the six hex directions handled.
                case 5:
                    // A missing north-west neighbour leaves targetLocation as passed in.
                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.NorthWest))
                    {
                        if (gameGenerator.GetGrid()
                            .Contains(currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest))
                        {
                            if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.NorthWest +
                                                                 FlatHexPoint.NorthWest + FlatHexPoint.NorthWest))
                            {
                                if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.NorthWest +
                                                                     FlatHexPoint.NorthWest + FlatHexPoint.NorthWest +
                                                                     FlatHexPoint.NorthWest))
                                {
                                    // Five steps north-west when that cell exists, otherwise four.
                                    if (gameGenerator.GetGrid().Contains(currentPositionCell + FlatHexPoint.NorthWest +
                                                                         FlatHexPoint.NorthWest +
                                                                         FlatHexPoint.NorthWest +
                                                                         FlatHexPoint.NorthWest +
                                                                         FlatHexPoint.NorthWest))
                                        targetLocation = gameGenerator.GetGrid()[
                                                             currentPositionCell + FlatHexPoint.NorthWest +
                                                             FlatHexPoint.NorthWest +
                                                             FlatHexPoint.NorthWest + FlatHexPoint.NorthWest +
                                                             FlatHexPoint.NorthWest]
                                                             .transform.position +
                                                         new Vector3(0, 25, 0);
                                    else
                                        targetLocation =
                                            gameGenerator.GetGrid()[
                                                currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest +
                                                FlatHexPoint.NorthWest + FlatHexPoint.NorthWest].transform.position +
                                            new Vector3(0, 25, 0);
                                }
                                else
                                {
                                    targetLocation =
                                        gameGenerator.GetGrid()[
                                            currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest +
                                            FlatHexPoint.NorthWest].transform.position + new Vector3(0, 25, 0);
                                }
                            }
                            else
                            {
                                targetLocation = gameGenerator.GetGrid()[
                                    currentPositionCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest]
                                                     .transform.position + new Vector3(0, 25, 0);
                            }
                        }
                        else
                        {
                            // The walk ends one step north-west.
                            targetLocation = gameGenerator.GetGrid()[currentPositionCell + FlatHexPoint.NorthWest].transform
                                                 .position + new Vector3(0, 25, 0);
                        }
                    }

                    break;
            }
            // Starts a 0.35-second tween to the chosen end point and does not wait for it. The hit
            // checks below run while the bolt moves, spaced so the fifth check comes at 5 × 0.07 =
            // 0.35 seconds, when the tween's duration is up.
            LeanTween.move(characterCrossbowBolt, targetLocation, .35f);
            // The first 0.07-second pause comes before the first cell is tested. Cell k is
            // therefore checked k × 0.07 seconds after the tween starts.
            yield return new WaitForSeconds(0.07f);
            // Walks the same direction a second time and tests all five cells in order. Unlike the
            // first switch, it does not stop at the grid edge or at the first enemy struck. Every
            // spawned enemy on the line is hit, and a bolt that stopped early still tests the
            // cells past its end.
            switch (directionOfTheShoot)
            {
                // North: cells one to five steps north are tested, one per 0.07 seconds.
                case 0:
                    // Only a cell that holds a spawned enemy counts as a hit. An empty cell just
                    // lets the loop move on to the next pause.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.North))
                    {
                        // The shared impact sound plays once per enemy struck. Two enemies on
                        // adjacent cells give two impacts 0.07 seconds apart.
                        gameManager.GetProjectileImpact().Play();
                        // The enemy is looked up again at the same cell, because the test above
                        // only answers yes or no.
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.North);
                        // The struck enemy's blood particle system plays before its damage is
                        // applied.
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        // Damage is applied with this character's GameObject as the source and the
                        // arguments 1 and 5. The curved shot below passes 1 and 2 instead.
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    // A fixed 0.07-second wait between cells, independent of whether the previous
                    // cell held an enemy.
                    yield return new WaitForSeconds(0.07f);
                    // Second cell north, tested at 0.14 seconds.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.North +
                                                                FlatHexPoint.North))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.North +
                                                                        FlatHexPoint.North);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    // Third cell north, tested at 0.21 seconds.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.North +
                                                                FlatHexPoint.North + FlatHexPoint.North))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.North +
                                                                        FlatHexPoint.North + FlatHexPoint.North);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    // Fourth cell north, tested at 0.28 seconds.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.North +
                                                                FlatHexPoint.North + FlatHexPoint.North +
                                                                FlatHexPoint.North))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.North +
                                                                        FlatHexPoint.North + FlatHexPoint.North +
                                                                        FlatHexPoint.North);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    // Fifth and last cell north, tested at 0.35 seconds. Nothing farther along the
                    // line is hit, matching the five-cell limit of the flight path.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.North +
                                                                FlatHexPoint.North + FlatHexPoint.North +
                                                                FlatHexPoint.North + FlatHexPoint.North))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.North +
                                                                        FlatHexPoint.North + FlatHexPoint.North +
                                                                        FlatHexPoint.North + FlatHexPoint.North);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    // All five checks for this direction are done, and about 0.35 seconds have
                    // passed since the tween started.
                    break;
                // North-east repeats the five pause-and-check steps with the NorthEast offset.
                case 1:
                    // The adjacent north-east cell is tested at 0.07 seconds, as in every
                    // direction.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthEast))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthEast);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        // Same arguments 1 and 5 as the other straight-shot hits.
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthEast +
                                                                FlatHexPoint.NorthEast))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthEast +
                                                                        FlatHexPoint.NorthEast);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthEast +
                                                                FlatHexPoint.NorthEast + FlatHexPoint.NorthEast))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthEast +
                                                                        FlatHexPoint.NorthEast + FlatHexPoint.NorthEast);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthEast +
                                                                FlatHexPoint.NorthEast + FlatHexPoint.NorthEast +
                                                                FlatHexPoint.NorthEast))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthEast +
                                                                        FlatHexPoint.NorthEast + FlatHexPoint.NorthEast +
                                                                        FlatHexPoint.NorthEast);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    // The cell five steps north-east ends the checks for this direction.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthEast +
                                                                FlatHexPoint.NorthEast + FlatHexPoint.NorthEast +
                                                                FlatHexPoint.NorthEast + FlatHexPoint.NorthEast))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthEast +
                                                                        FlatHexPoint.NorthEast + FlatHexPoint.NorthEast +
                                                                        FlatHexPoint.NorthEast + FlatHexPoint.NorthEast);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    break;
                // South-east applies the same timed sweep along the SouthEast offset.
                case 2:
                    // The first south-east cell is tested before any further waiting.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthEast))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthEast);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthEast +
                                                                FlatHexPoint.SouthEast))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthEast +
                                                                        FlatHexPoint.SouthEast);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthEast +
                                                                FlatHexPoint.SouthEast + FlatHexPoint.SouthEast))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthEast +
                                                                        FlatHexPoint.SouthEast + FlatHexPoint.SouthEast);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthEast +
                                                                FlatHexPoint.SouthEast + FlatHexPoint.SouthEast +
                                                                FlatHexPoint.SouthEast))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthEast +
                                                                        FlatHexPoint.SouthEast + FlatHexPoint.SouthEast +
                                                                        FlatHexPoint.SouthEast);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    // The fifth south-east cell is checked at the end of the 0.35-second flight.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthEast +
                                                                FlatHexPoint.SouthEast + FlatHexPoint.SouthEast +
                                                                FlatHexPoint.SouthEast + FlatHexPoint.SouthEast))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthEast +
                                                                        FlatHexPoint.SouthEast + FlatHexPoint.SouthEast +
                                                                        FlatHexPoint.SouthEast + FlatHexPoint.SouthEast);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    break;
                // South sweeps the five cells directly below the shooter.
                case 3:
                    // Any spawned enemy south of the shooter is struck in order of distance,
                    // nearest first.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.South))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.South);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.South +
                                                                FlatHexPoint.South))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.South +
                                                                        FlatHexPoint.South);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.South +
                                                                FlatHexPoint.South + FlatHexPoint.South))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.South +
                                                                        FlatHexPoint.South + FlatHexPoint.South);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.South +
                                                                FlatHexPoint.South + FlatHexPoint.South +
                                                                FlatHexPoint.South))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.South +
                                                                        FlatHexPoint.South + FlatHexPoint.South +
                                                                        FlatHexPoint.South);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    // Last cell south, five steps away.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.South +
                                                                FlatHexPoint.South + FlatHexPoint.South +
                                                                FlatHexPoint.South + FlatHexPoint.South))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.South +
                                                                        FlatHexPoint.South + FlatHexPoint.South +
                                                                        FlatHexPoint.South + FlatHexPoint.South);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    break;
                // South-west sweeps along the SouthWest offset with the same timing.
                case 4:
                    // The adjacent south-west cell is the first one tested.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthWest))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthWest);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthWest +
                                                                FlatHexPoint.SouthWest))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthWest +
                                                                        FlatHexPoint.SouthWest);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthWest +
                                                                FlatHexPoint.SouthWest + FlatHexPoint.SouthWest))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthWest +
                                                                        FlatHexPoint.SouthWest + FlatHexPoint.SouthWest);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthWest +
                                                                FlatHexPoint.SouthWest + FlatHexPoint.SouthWest +
                                                                FlatHexPoint.SouthWest))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthWest +
                                                                        FlatHexPoint.SouthWest + FlatHexPoint.SouthWest +
                                                                        FlatHexPoint.SouthWest);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    // Fifth south-west cell, ending this direction's checks.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.SouthWest +
                                                                FlatHexPoint.SouthWest + FlatHexPoint.SouthWest +
                                                                FlatHexPoint.SouthWest + FlatHexPoint.SouthWest))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.SouthWest +
                                                                        FlatHexPoint.SouthWest + FlatHexPoint.SouthWest +
                                                                        FlatHexPoint.SouthWest + FlatHexPoint.SouthWest);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    break;
                // North-west is the last direction, with the same five timed checks.
                case 5:
                    // The adjacent north-west cell is tested first.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthWest))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthWest);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthWest +
                                                                FlatHexPoint.NorthWest))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthWest +
                                                                        FlatHexPoint.NorthWest);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthWest +
                                                                FlatHexPoint.NorthWest + FlatHexPoint.NorthWest))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthWest +
                                                                        FlatHexPoint.NorthWest + FlatHexPoint.NorthWest);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthWest +
                                                                FlatHexPoint.NorthWest + FlatHexPoint.NorthWest +
                                                                FlatHexPoint.NorthWest))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthWest +
                                                                        FlatHexPoint.NorthWest + FlatHexPoint.NorthWest +
                                                                        FlatHexPoint.NorthWest);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    yield return new WaitForSeconds(0.07f);
                    // Fifth north-west cell, the end of the sweep.
                    if (gameGenerator.HasEnemyInPointAndSpawned(currentPositionCell + FlatHexPoint.NorthWest +
                                                                FlatHexPoint.NorthWest + FlatHexPoint.NorthWest +
                                                                FlatHexPoint.NorthWest + FlatHexPoint.NorthWest))
                    {
                        gameManager.GetProjectileImpact().Play();
                        var enemy = gameGenerator.ReturnEnemyNPCinPoint(currentPositionCell + FlatHexPoint.NorthWest +
                                                                        FlatHexPoint.NorthWest + FlatHexPoint.NorthWest +
                                                                        FlatHexPoint.NorthWest + FlatHexPoint.NorthWest);
                        enemy.GetComponent<Character>().characterBloodEffect.GetComponent<ParticleSystem>()
                            .Play();
                        enemy.GetComponent<Character>().GetHitFrom(gameObject, 1, 5);
                    }

                    break;
            }

            // The bolt is hidden right after the last check. It is not moved back here, because
            // the reset at the start of the next shot puts it at the character again.
            characterCrossbowBolt.SetActive(false);
            // A 0.3-second pause before the turn passes on, so the full straight shot takes about
            // 0.35 + 0.3 = 0.65 seconds.
            yield return new WaitForSeconds(0.3f);
            // A player's shot that leaves enemies standing starts the NPC turn. An NPC's shot that
            // leaves enemies standing does nothing more here.
            if (!gameGenerator.NoEnemiesNPC() && isPlayer)
            {
                // The NPCs act next. Player movement stays off here and is not switched back on by
                // this coroutine.
                DoNPCTurn();
            }
            else if (gameGenerator.NoEnemiesNPC())
            {
                // With no enemies left, the player gets movement back whoever fired, including
                // after an NPC's shot.
                gameGenerator.SetPlayerCanMove(true);
                // Cooldowns are refreshed only on this path, where no enemies remain.
                gameManager.RefreshCooldowns();
            }
        }
        else
        {
            // The curved shot shows the bolt first, sitting at the character because of the reset
            // above, and then sets its sprite.
            characterCrossbowBolt.SetActive(true);
            // Index 0 is the sprite for the normal bolt.
            characterCrossbowBolt.GetComponent<SpriteRenderer>().sprite = boltSprites[0];
            // A cubic Bezier path through four points: the bolt's current world position, two
            // control points from the helper methods (both given 5), and targetLocation. Because
            // the start is read after the reset, the curve always begins at the shooter.
            var path = new LTBezierPath(new[]
            {
                characterCrossbowBolt.transform.position,
                GetFirstBezierPoint(characterCrossbowBolt.transform.position, targetLocation, 5),
                GetSecondBezierPoint(characterCrossbowBolt.transform.position, targetLocation, 5),
                targetLocation
            });
            // Flight time grows with distance at 0.07 seconds per cell, so a target three cells
            // away takes 0.21 seconds. setOrientToPath2d keeps the sprite turned along the curve
            // as it moves. The target is never changed here, so the bolt lands exactly on the
            // position passed in.
            LeanTween.move(characterCrossbowBolt, path.pts, 0.07f * timeFactor).setOrientToPath2d(true);
            // Waits exactly the flight time, so the hit and its effects happen as the bolt
            // arrives.
            yield return new WaitForSeconds(0.07f * timeFactor);
            // A dummy gets its own particle effect and sound and counts toward the tutorial. Any
            // other enemy gets the impact sound and blood instead.
            if (gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>()
                .typeOfCharacter == TypeOfCharacter.Dummy)
            {
                // The dummy's hit particle system plays in place of blood.
                gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().dummyHitEffect
                    .GetComponent<ParticleSystem>().Play();
                // The manager's dummy-hit audio source plays in place of the impact sound.
                gameManager.dummyHitAudio.Play();
                // Crossbow hits are counted only in the training dungeon and only while fewer than
                // three have been recorded. Later dummy hits leave the counter at 3.
                if (gameManager.tutcrossbowHits < 3 && gameManager.IsTrainingDungeon())
                {
                    // Each qualifying dummy hit adds one, so the third one brings the counter to
                    // 3.
                    gameManager.tutcrossbowHits++;
                    // Runs only on the hit that reaches three, because the outer test blocks any
                    // hit once the count is already 3.
                    if (gameManager.tutcrossbowHits >= 3)
                    {
                        // Sets the crossbow tutorial panel's first child Image to
                        // CheckMarkSprites[1], marking the crossbow task as done.
                        gameManager.Tutorial2Crossbow.transform.GetChild(0).GetComponent<Image>().sprite =
                            gameManager.CheckMarkSprites[1];
                        // The tutorial is finished when every counter has reached its goal: 3
                        // crossbow and 3 knife hits, 2 holy grenade and 2 stun grenade uses, and 1
                        // jump. The check sits inside the third crossbow hit, so this path fires
                        // it only when the crossbow task is the last one completed.
                        if (gameManager.tutcrossbowHits >= 3 && gameManager.tutknivesHits >= 3 &&
                            gameManager.tutholyGrenadesUse >= 2 && gameManager.tutstunGrenadesUse >= 2 &&
                            gameManager.tutjump >= 1)
                        {
                            // All five counters are cleared before SetEntrancePoint is called, so
                            // any later dummy hit starts counting from zero again.
                            gameManager.tutcrossbowHits = 0;
                            gameManager.tutknivesHits = 0;
                            gameManager.tutholyGrenadesUse = 0;
                            gameManager.tutstunGrenadesUse = 0;
                            gameManager.tutjump = 0;
                            // The generator's entrance point is set once every tutorial goal has
                            // been met.
                            gameGenerator.SetEntrancePoint();
                        }
                    }
                }
            }
            else
            {
                // A hit on anything other than a dummy plays the shared impact sound.
                gameManager.GetProjectileImpact().Play();
                // The struck enemy's blood particles play at thisPoint.
                gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().characterBloodEffect
                    .GetComponent<ParticleSystem>().Play();
            }

            // Damage is applied to dummies and other enemies alike, after the effects, with the
            // arguments 1 and 2 and this GameObject as the source. The enemy is looked up at
            // thisPoint once more.
            gameGenerator.ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character>().GetHitFrom(gameObject, 1, 2);
            // The bolt is hidden as soon as the damage is applied. It stays at the target until
            // the next shot resets it.
            characterCrossbowBolt.SetActive(false);
            // The same 0.3-second pause as the straight shot before the turn changes hands.
            yield return new WaitForSeconds(0.3f);
            // The turn hand-off matches the straight shot: the NPC turn follows only a player's
            // shot that leaves enemies alive.
            if (!gameGenerator.NoEnemiesNPC() && isPlayer)
            {
                // The NPCs take their turn. This coroutine does not switch player movement back on
                // in this case.
                DoNPCTurn();
            }
            else if (gameGenerator.NoEnemiesNPC())
            {
                // With the last enemy gone, player movement comes back on, even if this shot came
                // from an NPC.
                gameGenerator.SetPlayerCanMove(true);
                // Cooldowns are refreshed only when no enemies remain.
                gameManager.RefreshCooldowns();
            }
        }
    }
}
