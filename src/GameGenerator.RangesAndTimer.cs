/*
 * Works out which grid cells around the player are in range for two ranged patterns, applies
 * pentagram flame damage around a cell, and runs a once-per-second dungeon countdown. Both range
 * methods read the player's current cell from its Character component, clear their target list and
 * refill it. They test candidate cells against grid membership and the WalkableNodeCell flags: one
 * walks six straight rays, the other checks 27 fixed offsets. PentagramFlamesHit deals terrain
 * damage to the player and to spawned enemies on a cell or its neighbours. The countdown is a
 * chain of coroutines started by string name, each waiting one real second, decrementing
 * currentDungeonTime and starting the next, so starting and stopping must go through those named
 * calls and the canStartCountingDown flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Gamelogic.Grids;
using UnityEngine;

public partial class GameGenerator : GridBehaviour<FlatHexPoint>
{

    /// <summary>
    /// Fills PlayerRangedListPoint with cells along the six hex directions from the player. Each
    /// ray restarts at the player's cell and runs five steps. The first step only moves past the
    /// adjacent cell, and the next four add each cell that lies in the grid. So with the player at
    /// P, the North ray yields P+2N through P+5N: at most four cells per ray and 24 in all. The
    /// player's own cell and its six neighbours never appear, and no enemy check is made here.
    /// </summary>
    private void UpdatePlayerRangedListPoints()
    {
        // The list is rebuilt from scratch on every call, so points from an earlier player
        // position do not linger.
        PlayerRangedListPoint.Clear ();

        FlatHexPoint tempCell = Player1.GetComponent<Character>().currentPositionCell;

        // Five iterations per ray; since the first one only steps, a ray reaches five cells out
        // but lists at most four.
        int currentRadius = 5;


        for (int i = 0; i < currentRadius; i++)
        {
            // At i == 0, and for any point the grid does not contain, the else branch just
            // advances tempCell. A point outside the grid is therefore skipped rather than ending
            // the ray, and cells beyond it are still tested.
            if (GetGrid ().Contains (tempCell + FlatHexPoint.North) && i > 0) {
                // Only a cell flagged both isLava and isEntrance is rejected. In that case
                // tempCell is not advanced, so every later iteration tests the same cell again and
                // the ray ends there.
                if(!(GetGrid () [tempCell + FlatHexPoint.North].GetComponent<WalkableNodeCell> ().isLava && GetGrid () [tempCell + FlatHexPoint.North].GetComponent<WalkableNodeCell> ().isEntrance)){
                    PlayerRangedListPoint.Add (tempCell + FlatHexPoint.North);
                    tempCell = tempCell + FlatHexPoint.North;
                }
            }else{
                tempCell = tempCell + FlatHexPoint.North;
            }
        }

        // Reset to the player's cell so each ray starts from the centre rather than from where the
        // previous ray stopped; the remaining rays repeat the North logic with their own
        // direction.
        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        for (int i = 0; i < currentRadius; i++)
        {
            if (GetGrid ().Contains (tempCell + FlatHexPoint.NorthWest) && i > 0) {
                if(!(GetGrid () [tempCell + FlatHexPoint.NorthWest].GetComponent<WalkableNodeCell> ().isLava && GetGrid () [tempCell + FlatHexPoint.NorthWest].GetComponent<WalkableNodeCell> ().isEntrance)){
                    PlayerRangedListPoint.Add (tempCell + FlatHexPoint.NorthWest);
                    tempCell = tempCell + FlatHexPoint.NorthWest;
                }
            }else{
                tempCell = tempCell + FlatHexPoint.NorthWest;
            }
        }

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        for (int i = 0; i < currentRadius; i++)
        {
            if (GetGrid ().Contains (tempCell + FlatHexPoint.NorthEast) && i > 0) {
                if(!(GetGrid () [tempCell + FlatHexPoint.NorthEast].GetComponent<WalkableNodeCell> ().isLava && GetGrid () [tempCell + FlatHexPoint.NorthEast].GetComponent<WalkableNodeCell> ().isEntrance)){
                    PlayerRangedListPoint.Add (tempCell + FlatHexPoint.NorthEast);
                    tempCell = tempCell + FlatHexPoint.NorthEast;
                }
            }else{
                tempCell = tempCell + FlatHexPoint.NorthEast;
            }
        }

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        for (int i = 0; i < currentRadius; i++)
        {
            if (GetGrid ().Contains (tempCell + FlatHexPoint.South) && i > 0) {
                if(!(GetGrid () [tempCell + FlatHexPoint.South].GetComponent<WalkableNodeCell> ().isLava && GetGrid () [tempCell + FlatHexPoint.South].GetComponent<WalkableNodeCell> ().isEntrance)){
                    PlayerRangedListPoint.Add (tempCell + FlatHexPoint.South);
                    tempCell = tempCell + FlatHexPoint.South;
                }
            }else{
                tempCell = tempCell + FlatHexPoint.South;
            }
        }

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        for (int i = 0; i < currentRadius; i++)
        {
            if (GetGrid ().Contains (tempCell + FlatHexPoint.SouthWest) && i > 0) {
                if(!(GetGrid () [tempCell + FlatHexPoint.SouthWest].GetComponent<WalkableNodeCell> ().isLava && GetGrid () [tempCell + FlatHexPoint.SouthWest].GetComponent<WalkableNodeCell> ().isEntrance)){
                    PlayerRangedListPoint.Add (tempCell + FlatHexPoint.SouthWest);
                    tempCell = tempCell + FlatHexPoint.SouthWest;
                }
            }else{
                tempCell = tempCell + FlatHexPoint.SouthWest;
            }
        }

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        for (int i = 0; i < currentRadius; i++)
        {
            if (GetGrid ().Contains (tempCell + FlatHexPoint.SouthEast) && i > 0) {
                if(!(GetGrid () [tempCell + FlatHexPoint.SouthEast].GetComponent<WalkableNodeCell> ().isLava && GetGrid () [tempCell + FlatHexPoint.SouthEast].GetComponent<WalkableNodeCell> ().isEntrance)){
                    PlayerRangedListPoint.Add (tempCell + FlatHexPoint.SouthEast);
                    tempCell = tempCell + FlatHexPoint.SouthEast;
                }
            }else{
                tempCell = tempCell + FlatHexPoint.SouthEast;
            }
        }
    }

    /// <summary>
    /// Fills PlayerRangedWarlockListPoint from 27 fixed offsets around the player, each written as
    /// a chain of direction steps. Unlike the straight rays above, only the end cell of each chain
    /// is tested, so lava or enemies on the way do not matter. A cell is added when the grid
    /// contains it, it is not lava, and HasEnemyInPointAndSpawned reports nothing there; isEntrance
    /// plays no part. The player's own cell is not among the offsets.
    /// </summary>
    private void UpdatePlayerRangedWarlockListPoints()
    {
        PlayerRangedWarlockListPoint.Clear ();

        // Every block below resets tempCell to this cell before adding its offset, so all offsets
        // are relative to the player and independent of one another.
        FlatHexPoint tempCell = Player1.GetComponent<Character>().currentPositionCell;

        //2y sur

        tempCell = tempCell + FlatHexPoint.South + FlatHexPoint.South;
        // Contains guards the indexer lookup on the next line; an offset that falls off the map is
        // skipped.
        if (GetGrid ().Contains (tempCell)) {
            // A cell holding a spawned enemy is left out, as is any lava cell.
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //3y sur + 1 sw

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthWest;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //3y sur + 1 se

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthEast;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //3se + 2y sur

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast +FlatHexPoint.SouthEast;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //3sw + 2y sur

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //1sw + 1y sur + 1 sw

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.South + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //1se + 1y sur + 1 se

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.South + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //1se

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.SouthEast;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }



        //4se

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //1sw

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.SouthWest;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }


        //4sw

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //4se + 1n + 1ne

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        // The steps are summed as FlatHexPoint values before the single lookup. The cells passed
        // on the four SouthEast steps are never checked; only the final point after North and
        // NorthEast is.
        tempCell = tempCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.North + FlatHexPoint.NorthEast ;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //4se + 1n + 1nw

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.North + FlatHexPoint.NorthWest ;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //4sw + 1n + 1ne

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.North + FlatHexPoint.NorthEast ;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //4sw + 1n + 1nw

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.North + FlatHexPoint.NorthWest ;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //2nw

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //3nw + 1n

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.North;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //3nw + 1sw

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.SouthWest;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //2ne

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //3ne + 1n

        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.North;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //3ne + 1se
        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.SouthEast;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //1n
        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.North;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //2n + 1ne
        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthEast;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //2n + 1nw
        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthWest;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //4n
        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //4n + 1sw + 1nw
        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.SouthWest  + FlatHexPoint.NorthWest;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }

        //4n + 1se + 1ne
        tempCell = Player1.GetComponent<Character>().currentPositionCell;
        tempCell = tempCell + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.SouthEast + FlatHexPoint.NorthEast;

        if (GetGrid ().Contains (tempCell)) {
            if(!GetGrid ()[tempCell].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(tempCell)){
                PlayerRangedWarlockListPoint.Add (tempCell);
            }
        }
    }

    /// <summary>
    /// Applies flame damage centred on thisPoint. The player takes GetHitFromTerrain(1,5) when
    /// standing on thisPoint or on any of its neighbours. A spawned enemy on thisPoint takes (1,5),
    /// and one on a neighbour takes (1,4). Neighbours come from the grid field's GetNeighbors.
    /// </summary>
    public void PentagramFlamesHit(FlatHexPoint thisPoint){

        if (Player1.GetComponent<Character> ().currentPositionCell.Equals(thisPoint)) {
            Player1.GetComponent<Character> ().GetHitFromTerrain (1,5);
        }


        // Neighbour cells deal the same (1,5) to the player as the centre does; only enemies get a
        // smaller second argument on the ring.
        foreach (FlatHexPoint tempPoint in grid.GetNeighbors(thisPoint)) {
            if (Player1.GetComponent<Character> ().currentPositionCell.Equals(tempPoint)) {
                Player1.GetComponent<Character> ().GetHitFromTerrain (1,5);
            }
        }

        // The enemy lookup runs only after HasEnemyInPointAndSpawned confirms a spawned enemy on
        // the point.
        if (HasEnemyInPointAndSpawned (thisPoint)) {
            ReturnEnemyNPCinPoint(thisPoint).GetComponent<Character> ().GetHitFromTerrain (1, 5);
        }

        // Enemies on the neighbouring ring take 4 as the second argument instead of 5.
        foreach (FlatHexPoint tempPoint in grid.GetNeighbors(thisPoint)) {
            if (HasEnemyInPointAndSpawned (tempPoint)) {
                ReturnEnemyNPCinPoint(tempPoint).GetComponent<Character> ().GetHitFromTerrain (1, 4);
            }
        }
    }




    /// <summary>
    /// Returns the remaining seconds as last decremented by the countdown; it can be read whether
    /// or not the countdown is running.
    /// </summary>
    public int GetDungeonTimeCounter(){
        return currentDungeonTime;
    }

    /// <summary>
    /// Sets the value back to 120 without touching the coroutine. A running countdown carries on
    /// from 120, and a stopped one stays at 120 until restarted.
    /// </summary>
    public void ResetDungeonTimer(){
        currentDungeonTime = 120;
    }

    /// <summary>
    /// Starts the countdown from 120. The coroutine is started by its string name so that
    /// StopCoroutine("StartCountingDown") in StopCounting can find it; a chain already running is
    /// stopped first, so one runs at a time.
    /// </summary>
    public void StartCountingDungeonTime(){
        currentDungeonTime = 120;
        canStartCountingDown = true;

        StopCoroutine ("StartCountingDown");
        StartCoroutine ("StartCountingDown");
    }

    /// <summary>
    /// Same as the parameterless overload, but starts from fromValue as given; for example,
    /// fromValue 30 reaches 0 about 30 real seconds later.
    /// </summary>
    public void StartCountingDungeonTime(int fromValue){
        currentDungeonTime = fromValue;
        canStartCountingDown = true;

        StopCoroutine ("StartCountingDown");
        StartCoroutine ("StartCountingDown");
    }

    /// <summary>
    /// Clearing the flag is a second guard besides stopping the named coroutine: any link that
    /// still resumes after its wait sees false and ends without decrementing or starting another.
    /// </summary>
    public void StopCounting(){
        canStartCountingDown = false;
        StopCoroutine ("StartCountingDown");
    }

    /// <summary>
    /// One link of the countdown: wait one second, then, if still allowed, take one off
    /// currentDungeonTime and start the next link. The first decrement comes a second after
    /// starting, so from 120 the value reads 119 after one second and 0 after 120. Nothing here
    /// stops at zero; the count keeps falling below zero until StopCounting runs.
    /// </summary>
    IEnumerator StartCountingDown(){
        // WaitForSecondsRealtime ignores Time.timeScale, so the countdown keeps going while the
        // game is slowed or paused through timeScale.
        yield return new WaitForSecondsRealtime (1);
        if (canStartCountingDown) {
            currentDungeonTime -- ;
            // Started by its string name rather than by calling the method, so
            // StopCoroutine("StartCountingDown") can stop the new link; the current link ends
            // right after this call.
            StartCoroutine ("StartCountingDown");
        }

    }
        
}
