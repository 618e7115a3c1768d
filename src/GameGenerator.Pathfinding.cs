/*
 * Decides where each NPC moves on the flat hex grid and answers grid questions about where the
 * player, the NPCs and blocked cells are. Each MoveNPC method first tries an A* route to a target
 * cell. If there is no route, it picks a random reachable neighbour. If that also fails, it sets
 * canAction. Range checks first call an Update method that refills a shared point list, then read
 * that list, so the refresh must run before the read. The IsCell predicates are passed to
 * Algorithms.AStar as the filter that decides which cells a route may cross.
 */
using System.Collections;
using System.Collections.Generic;
using Gamelogic.Grids;
using Gamelogic;
using UnityEngine;

using System.Linq;
using System;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GameGenerator : GridBehaviour<FlatHexPoint> 
{

    /// <summary>
    /// Moves a hunter NPC toward the player's nearest ranged point, or one step to a random free
    /// neighbour, by queuing a path on its Character. When neither works, no path is queued and
    /// canAction is set instead.
    /// </summary>
    private void MoveNPCHunter(GameObject thisNPC)
    {
        // Tracks whether a path has been queued, so that the fallback stages below run only after
        // the earlier ones have failed.
        bool hasFoundTarget = false;

        // GetPlayerNearestRangedPoint is only called when the ranged list has entries, so an empty
        // list goes straight to the neighbour fallback.
        if (PlayerRangedListPoint.Count != 0)
        { 
            FlatHexPoint playerPoint = GetPlayerNearestRangedPoint(thisNPC);
            // A target cell that is unwalkable or occupied is skipped here without running a
            // search.
            if (IsCellAccessible(grid[playerPoint]))
            {
                // A null result means no route exists through accessible cells. The search below
                // is run again, and its result is what the character receives.
                var path = Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell, playerPoint,
                                                    DistanceEstimate, IsCellAccessible,
                                                    StepCost);
                if (path != null)
                {
                    IEnumerable<FlatHexPoint> pathPoints = Algorithms.AStar(grid,
                                                        thisNPC.GetComponent<Character>().currentPositionCell,
                                                        playerPoint,
                                                        DistanceEstimate,
                                                        IsCellAccessible,
                                                        StepCost);


                    // Queues the route on the NPC's Character component. The route runs from its
                    // current cell to the target.
                    thisNPC.GetComponent<Character>().SetMoveCharacter(pathPoints);

                    hasFoundTarget = true;
                }
            }

        }
        // Fallback used when the player list is empty, the target is blocked or no route exists.
        if (!hasFoundTarget)
        {
            List<FlatHexPoint> listOfNeighborsPoints = new List<FlatHexPoint>();
            foreach (FlatHexPoint fhp in grid.GetNeighbors(thisNPC.GetComponent<Character>().currentPositionCell))
            {
                listOfNeighborsPoints.Add(fhp);
            }
            // Shuffling makes the first accessible, reachable neighbour a random pick. Without it
            // the NPC would always favour the same direction.
            listOfNeighborsPoints.Shuffle();

            foreach (FlatHexPoint fhp in listOfNeighborsPoints)
            {
                if (IsCellAccessible(grid[fhp]))
                {
                    var path = Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell, fhp,
                                                    DistanceEstimate, IsCellAccessible,
                                                    StepCost);
                    if (path != null)
                    {

                        IEnumerable<FlatHexPoint> pathPoints = Algorithms.AStar(grid,
                                                            thisNPC.GetComponent<Character>().currentPositionCell,
                                                            fhp,
                                                            DistanceEstimate,
                                                            IsCellAccessible,
                                                            StepCost);

                        thisNPC.GetComponent<Character>().SetMoveCharacter(pathPoints);

                        hasFoundTarget = true;
                    }
                }
                // Stops at the first neighbour that got a path, so at most one move is queued.
                if (hasFoundTarget)
                {
                    break;
                }
            }
        }
        if (!hasFoundTarget)
        {
            // Reached only when neither the target nor any neighbour gave a path. The NPC is then
            // flagged with canAction and gets no movement.
            thisNPC.GetComponent<Character>().canAction = true;
        }
    }

    /// <summary>
    /// Same three-stage logic as MoveNPCHunter. The target comes from the warlock ranged list
    /// through GetPlayerNearestRangedWarlockPoint.
    /// </summary>
    private void MoveNPCWarlock(GameObject thisNPC)
    {
        bool hasFoundTarget = false;
        // An empty warlock list skips straight to the random-neighbour fallback.
        if (PlayerRangedWarlockListPoint.Count != 0)
        {
            FlatHexPoint playerPoint = GetPlayerNearestRangedWarlockPoint(thisNPC);
            if (IsCellAccessible(grid[playerPoint]))
            {
                var path = Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell, playerPoint,
                                                    DistanceEstimate, IsCellAccessible,
                                                    StepCost);
                if (path != null)
                {
                    IEnumerable<FlatHexPoint> pathPoints = Algorithms.AStar(grid,
                                                        thisNPC.GetComponent<Character>().currentPositionCell,
                                                        playerPoint,
                                                        DistanceEstimate,
                                                        IsCellAccessible,
                                                        StepCost);

                    thisNPC.GetComponent<Character>().SetMoveCharacter(pathPoints);

                    hasFoundTarget = true;
                }
            }

        }
        if (!hasFoundTarget)
        {
            List<FlatHexPoint> listOfNeighborsPoints = new List<FlatHexPoint>();
            foreach (FlatHexPoint fhp in grid.GetNeighbors(thisNPC.GetComponent<Character>().currentPositionCell))
            {
                listOfNeighborsPoints.Add(fhp);
            }
            // Random order gives the warlock a random one-step wander when it cannot reach a
            // ranged point.
            listOfNeighborsPoints.Shuffle();

            foreach (FlatHexPoint fhp in listOfNeighborsPoints)
            {
                if (IsCellAccessible(grid[fhp]))
                {
                    var path = Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell, fhp,
                                                    DistanceEstimate, IsCellAccessible,
                                                    StepCost);
                    if (path != null)
                    {

                        IEnumerable<FlatHexPoint> pathPoints = Algorithms.AStar(grid,
                                                            thisNPC.GetComponent<Character>().currentPositionCell,
                                                            fhp,
                                                            DistanceEstimate,
                                                            IsCellAccessible,
                                                            StepCost);


                        thisNPC.GetComponent<Character>().SetMoveCharacter(pathPoints);

                        hasFoundTarget = true;
                    }
                }
                if (hasFoundTarget)
                {
                    break;
                }
            }
        }
        // No route to the target and no reachable neighbour: canAction is set and no path is
        // queued.
        if (!hasFoundTarget)
        {
            thisNPC.GetComponent<Character>().canAction = true;
        }
    }

    /// <summary>
    /// Boss variant that paths straight to Player1's own cell rather than to a ranged point.
    /// </summary>
    private void MoveNPCDemonBoss1(GameObject thisNPC)
    {
        bool hasFoundTarget = false;

        // The player's current cell is the target, so the route ends on the player.
        FlatHexPoint playerPoint = Player1.GetComponent<Character>().currentPositionCell;

        // IsCellAccessibleWithPlayerInIt lets the player's cell pass even when it is marked
        // occupied. IsCellAccessible alone would reject the very target this search aims at.
        if (IsCellAccessibleWithPlayerInIt(grid[playerPoint]))
        {
            var path = Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell, playerPoint,
                                                DistanceEstimate, IsCellAccessibleWithPlayerInIt,
                                                StepCost);
            if (path != null)
            {
                IEnumerable<FlatHexPoint> pathPoints = Algorithms.AStar(grid,
                                                    thisNPC.GetComponent<Character>().currentPositionCell,
                                                    playerPoint,
                                                    DistanceEstimate,
                                                    IsCellAccessibleWithPlayerInIt,
                                                    StepCost);

                thisNPC.GetComponent<Character>().SetMoveCharacter(pathPoints);

                hasFoundTarget = true;
            }
        }
        if (!hasFoundTarget)
        {
            List<FlatHexPoint> listOfNeighborsPoints = new List<FlatHexPoint>();
            foreach (FlatHexPoint fhp in grid.GetNeighbors(thisNPC.GetComponent<Character>().currentPositionCell))
            {
                listOfNeighborsPoints.Add(fhp);
            }
            listOfNeighborsPoints.Shuffle();

            foreach (FlatHexPoint fhp in listOfNeighborsPoints)
            {
                // The fallback uses plain IsCellAccessible, so a random step never ends on an
                // occupied cell, the player's included.
                if (IsCellAccessible(grid[fhp]))
                {
                    var path = Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell, fhp,
                                                    DistanceEstimate, IsCellAccessible,
                                                    StepCost);
                    if (path != null)
                    {

                        IEnumerable<FlatHexPoint> pathPoints = Algorithms.AStar(grid,
                                                            thisNPC.GetComponent<Character>().currentPositionCell,
                                                            fhp,
                                                            DistanceEstimate,
                                                            IsCellAccessible,
                                                            StepCost);

                        thisNPC.GetComponent<Character>().SetMoveCharacter(pathPoints);

                        hasFoundTarget = true;
                    }
                }
                if (hasFoundTarget)
                {
                    break;
                }
            }
        }
        if (!hasFoundTarget)
        {
            // No path to the player or to any neighbour: canAction is set instead.
            thisNPC.GetComponent<Character>().canAction = true;
        }
    }

    /// <summary>
    /// Only Player1's health is checked. Any value above zero counts as alive, so zero or negative
    /// counts as dead.
    /// </summary>
    private bool ArePlayersAlive()
    {
        if(Player1.GetComponent<Character>().healthPoints > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when thisPoint is one of the cells directly next to Player1's current cell.
    /// </summary>
    private bool PointIsMyNeighbour(FlatHexPoint thisPoint)
    {

        foreach (FlatHexPoint fhp in grid.GetNeighbors(Player1.GetComponent<Character>().currentPositionCell))
        {
            if (thisPoint.Equals(fhp))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Matches on both cell and hasSpawn, so an NPC in the list that has not spawned never counts
    /// as standing on a point.
    /// </summary>
    public bool HasEnemyInPointAndSpawned(FlatHexPoint thisPoint)
    {
        for (int i = 0; i < NpcList.Count; i++)
        {
            if (NpcList[i].GetComponent<Character>().currentPositionCell.Equals(thisPoint) && NpcList[i].GetComponent<Character>().hasSpawn == true)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when any cell directly next to thisPoint holds a spawned NPC.
    /// </summary>
    public bool HasEnemyInMyNeighbour(FlatHexPoint thisPoint)
    {
        foreach (FlatHexPoint fhp in grid.GetNeighbors(thisPoint))
        {
            if (HasEnemyInPointAndSpawned(fhp))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first spawned NPC in NpcList on thisPoint. When none matches it returns Player1,
    /// so callers tell "no enemy" apart by comparing the result with Player1.
    /// </summary>
    public GameObject ReturnEnemyNPCinPoint(FlatHexPoint thisPoint)
    {
        for (int i = 0; i < NpcList.Count; i++)
        {
            if (NpcList[i].GetComponent<Character>().currentPositionCell.Equals(thisPoint) && NpcList[i].GetComponent<Character>().hasSpawn == true)
            {
                return NpcList[i];
            }
        }
        return Player1;
    }

    /// <summary>
    /// Returns false for every input.
    /// </summary>
    private bool ThePointHasEnemyNearby(FlatHexPoint thisPoint)
    {
        return false;
    }

    private bool IsEntrancePoint(FlatHexPoint thisPoint)
    {
        return grid[thisPoint].GetComponent<WalkableNodeCell>().isEntrance;
    }

    /// <summary>
    /// In the training dungeon this always returns true. Elsewhere it returns true only when no NPC
    /// in NpcList has spawned, which includes an empty list.
    /// </summary>
    public bool NoEnemiesNPC()
    {
        if (gameManager.IsTrainingDungeon() == false)
        {
            for (int i = 0; i < NpcList.Count; i++)
            {
                if (NpcList[i].GetComponent<Character>().hasSpawn == true)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// True when thisCharacter stands on a cell directly next to Player1.
    /// </summary>
    private bool IsPlayerNear(GameObject thisCharacter)
    {
        foreach (FlatHexPoint fhp in grid.GetNeighbors(Player1.GetComponent<Character>().currentPositionCell))
        {
            if (fhp.Equals(thisCharacter.GetComponent<Character>().currentPositionCell))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Takes the start and end cells from the WalkableNodeCell on this transform's children at
    /// indices 6 and 81. The hierarchy must have at least 82 children.
    /// </summary>
    private bool isPossibleToGetToEnding()
    {
        FlatHexPoint startingPoint = transform.GetChild(6).GetComponent<WalkableNodeCell>().myFlatHexPoint;
        FlatHexPoint finalPoint = transform.GetChild(81).GetComponent<WalkableNodeCell>().myFlatHexPoint;

        // Lava and chests block this check, as they block the player, so the exit stays
        // reachable through the level layout.
        var path = Algorithms.AStar(grid, startingPoint, finalPoint,
                                                        DistanceEstimate, IsCellAccessibleWithEntrance,
                                                        StepCost);
        // A non-null path means the end cell can be reached from the start under
        // IsCellAccessibleWithEntrance.
        if (path != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Recomputes PointsInRange for thisCharacter before the lookup, so the check reflects where
    /// the character and player are now.
    /// </summary>
    private bool IsPlayerInRange(GameObject thisCharacter)
    {
        UpdatePointsInRange(thisCharacter);

        if (PointsInRange.Contains(Player1.GetComponent<Character>().currentPositionCell))
        {
            return true;
        }
        return false;
    }

    private bool IsPlayerInRangeOfWarlock(GameObject thisCharacter)
    {
        // Refreshes PointsInWarlockRange from thisCharacter before testing whether Player1's cell
        // is in it.
        UpdatePointsInWarlockRange(thisCharacter);
        if (PointsInWarlockRange.Contains(Player1.GetComponent<Character>().currentPositionCell))
        {
            return true;
        }
        return false;
    }

    private bool isPlayerInRangeOfDemonMaster(GameObject thisCharacter)
    {
        // Refills PointsInDemonMasterRange. GetNeighbourPointOfPlayerInDemonMasterRange later
        // reads this same list without refreshing it.
        UpdatePointsInDemonMasterRange(thisCharacter);
        if (PointsInDemonMasterRange.Contains(Player1.GetComponent<Character>().currentPositionCell))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reuses the warlock range list. Any point in it counts as a place a spawn could go.
    /// </summary>
    private bool HasPointsToSpawn(GameObject thisCharacter)
    {
        UpdatePointsInWarlockRange(thisCharacter);
        if (PointsInWarlockRange.Count != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Keeps only the player's neighbours that lie inside PointsInDemonMasterRange, so that list
    /// must already be filled by UpdatePointsInDemonMasterRange.
    /// </summary>
    private FlatHexPoint GetNeighbourPointOfPlayerInDemonMasterRange()
    {
        List<FlatHexPoint> PointsNear = new List<FlatHexPoint>();
        foreach (FlatHexPoint fhp in grid.GetNeighbors(Player1.GetComponent<Character>().currentPositionCell))
        {
            if (PointsInDemonMasterRange.Contains(fhp))
            {
                PointsNear.Add(fhp);
            }
        }

        // With no qualifying neighbour, the player's own cell is returned as the result.
        if(PointsNear.Count == 0)
        {
            return Player1.GetComponent<Character>().currentPositionCell;
        }
        return PointsNear.RandomItem(); ;
    }

    private FlatHexPoint GetRandomPointToSpawnDemon(GameObject thisCharacter)
    {
        UpdatePointsInWarlockRange(thisCharacter);
        // Random.Range with integers excludes the upper bound. With 4 points it yields an index
        // from 0 to 3. The list must be non-empty, as HasPointsToSpawn checks, or the indexing
        // below throws.
        int randomNumber = UnityEngine.Random.Range(0, PointsInWarlockRange.Count);
        return PointsInWarlockRange[randomNumber];
    }

    /// <summary>
    /// Refreshes the boss range list for thisCharacter before checking whether it contains
    /// Player1's cell.
    /// </summary>
    private bool IsPlayerInRangeOfDemonBoss1(GameObject thisCharacter)
    {
        UpdatePointsInDemonBossRange(thisCharacter);
        if (PointsInDemonBoss1Range.Contains(Player1.GetComponent<Character>().currentPositionCell))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same walkable-and-unoccupied test as IsCellAccessible, but it takes a grid point and looks
    /// up the cell.
    /// </summary>
    private bool IsWalkablePoint(FlatHexPoint thisPoint)
    {
        return grid[thisPoint].GetComponent<WalkableNodeCell>().isWalkable && grid[thisPoint].GetComponent<WalkableNodeCell>().isOcupied == false;
    }

    public int RealDistanceFromPoints(FlatHexPoint pointA, FlatHexPoint pointB)
    {
        // GiveAlwaysTrue lets every cell pass, so walls, lava and occupants do not bend the route.
        // The result is the number of points in A*'s path between the two cells.
        var path = Algorithms.AStar(GetGrid(), pointA, pointB, DistanceEstimate, GiveAlwaysTrue , StepCost);      
        
        int distanceBetween = path.ToPointList().Count;
        return distanceBetween;
    }

    /// <summary>
    /// Accessibility filter that accepts every cell. It is used where obstacles should be ignored.
    /// </summary>
    bool GiveAlwaysTrue(SpriteCell cell)
    {
        return true;
    }

    /// <summary>
    /// True for any cell whose WalkableNodeCell is not flagged as lava.
    /// </summary>
    public bool IsCellNotlava(SpriteCell cell)
    {
        return cell.GetComponent<WalkableNodeCell>().isLava == false;
    }

    /// <summary>
    /// Default movement filter: the cell must be walkable and not occupied.
    /// </summary>
    public bool IsCellAccessible(SpriteCell cell)
    {
        return cell.GetComponent<WalkableNodeCell>().isWalkable  && cell.GetComponent<WalkableNodeCell>().isOcupied == false;
    }

    /// <summary>
    /// The &amp;&amp; binds tighter than the ||, so an entrance cell passes even when it is
    /// unwalkable or occupied. Any other cell must be walkable and free.
    /// </summary>
    public bool IsCellAccessibleWithEntrance(SpriteCell cell)
    {
        return cell.GetComponent<WalkableNodeCell>().isWalkable && cell.GetComponent<WalkableNodeCell>().isOcupied == false 
            || cell.GetComponent<WalkableNodeCell>().isEntrance;
    }

    /// <summary>
    /// Same precedence: any cell whose point equals Player1's current cell passes whatever its
    /// flags are. This lets a route end on the player.
    /// </summary>
    public bool IsCellAccessibleWithPlayerInIt(SpriteCell cell)
    {
        return cell.GetComponent<WalkableNodeCell>().isWalkable && cell.GetComponent<WalkableNodeCell>().isOcupied == false
            || cell.GetComponent<WalkableNodeCell>().myFlatHexPoint.Equals(Player1.GetComponent<Character>().currentPositionCell);
    }
}
