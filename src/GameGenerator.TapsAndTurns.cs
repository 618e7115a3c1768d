/*
 * Handles the player's taps on the hex grid and runs the enemy turn that follows. A tap on a cell
 * either fires the selected ability at that cell, or attacks, walks, enters or opens a chest,
 * using A* paths over the grid. DoNPCTurn lets each spawned, unstunned NPC take one action or
 * move, while stunned ones only refresh their state. A polling coroutine then waits until every
 * spawned NPC has set canAction to true. After that, cells and cooldowns are refreshed, the player
 * may act again if still alive, and every spawned NPC's canAction is reset to false for the next
 * turn.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Gamelogic.Grids;
using Gamelogic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using HedgehogTeam.EasyTouch;

public partial class GameGenerator : GridBehaviour<FlatHexPoint> {

    /// <summary>
    /// EasyTouch tap handler. Taps on empty space and taps while playerCanAction is false are
    /// ignored; otherwise the tapped object is read as a WalkableNodeCell to get its grid point.
    /// </summary>
    void On_SimpleTap(Gesture gesture) {

        if (gesture.GetCurrentPickedObject(false) != null && playerCanAction) {


            // With an ability selected, the tap is an ability target instead of a move. Abilities
            // are keyed 1 to 5, and each one first tells gameManager it was used and then starts
            // the matching action on the player's Character.
            if (gameManager.hasAbilitySelected) {


                // The tapped object must carry a WalkableNodeCell, since its myFlatHexPoint is the
                // point that every check below uses.
                FlatHexPoint pointToCheck = gesture.GetCurrentPickedObject(false).GetComponent<WalkableNodeCell>().myFlatHexPoint;


                //JUMP ABILITY
                if (gameManager.GetAbilitySelected() == 1 && IsValidPointToUseAbility(pointToCheck) && ReturnEnemyNPCinPoint(pointToCheck).GetComponent<Character>().typeOfCharacter != Enemies.HarpyBoss && ReturnEnemyNPCinPoint(pointToCheck).GetComponent<Character>().typeOfCharacter != Enemies.DemonMastersInvoked && ReturnEnemyNPCinPoint(pointToCheck).GetComponent<Character>().typeOfCharacter != Enemies.DemonMasterTheSpeller) {
                    // The jump needs an enemy on the target cell, because its type is read there,
                    // and three boss types cannot be jumped onto.
                    gameManager.SetUseJump();
                    // JumpTo receives the enemy's point as its target.
                    Player1.GetComponent<Character>().JumpTo(pointToCheck);
                }


                //HOLY GRENADE
                if (gameManager.GetAbilitySelected() == 2 && IsValidPointToUseAbility(pointToCheck)) {
                    // The holy grenade and the stun grenade below need only a valid point. The
                    // knives and the crossbow also need a spawned enemy on that point.
                    gameManager.SetUseHE();
                    Player1.GetComponent<Character>().SendHE(pointToCheck);
                }

                //KNIVES ABILITY
                if (gameManager.GetAbilitySelected() == 3 && IsValidPointToUseAbility(pointToCheck) && HasEnemyInPointAndSpawned(pointToCheck)) {
                    gameManager.SetUseKnives();
                    Player1.GetComponent<Character>().SetThrowKnive(pointToCheck);
                }

                //CROSSBOW ABILITY
                if (gameManager.GetAbilitySelected() == 4 && IsValidPointToUseAbility(pointToCheck) && HasEnemyInPointAndSpawned(pointToCheck)) {
                    gameManager.SetUseCrossbow();
                    Player1.GetComponent<Character>().SetUseCrossbow(pointToCheck);
                }

                //STUNNING GRENADE
                if (gameManager.GetAbilitySelected() == 5 && IsValidPointToUseAbility(pointToCheck)) {
                    gameManager.SetUseStunGrenade();
                    Player1.GetComponent<Character>().SendFlashbang(pointToCheck);
                }

            }
            else {

                //Normal function
                FlatHexPoint pointToCheck = gesture.GetCurrentPickedObject(false).GetComponent<WalkableNodeCell>().myFlatHexPoint;

                // Adjacent taps can attack or open a chest directly. These are separate ifs, not
                // else-ifs, so every branch whose test matches runs, in this order: attack,
                // entrance, walk, chest.
                if (PointIsMyNeighbour(pointToCheck)) {

                    if (HasEnemyInPointAndSpawned(pointToCheck)) {
                        // Melee attack against the enemy object found on the tapped cell.
                        Player1.GetComponent<Character>().ActionAttackCharacter(ReturnEnemyNPCinPoint(pointToCheck));
                    }

                    if (ThePointHasEnemyNearby(pointToCheck)) {

                    }

                    if (IsEntrancePoint(pointToCheck)) {
                        MovePlayerToEntrance(pointToCheck);
                    }

                    if (IsWalkablePoint(pointToCheck)) {
                        MovePlayerTo(pointToCheck);
                    }

                    if (grid[pointToCheck].GetComponent<WalkableNodeCell>().isChest) {

                        // Opening only happens from an adjacent cell; a distant chest instead gets
                        // a walk to its side.
                        TryToOpenChest(pointToCheck);
                    }

                }
                else {

                    // For non-adjacent cells, walking and entering take a full A* path, and a
                    // chest makes the player walk up next to it.
                    if (IsWalkablePoint(pointToCheck)) {
                        MovePlayerTo(pointToCheck);
                    }

                    if (IsEntrancePoint(pointToCheck)) {
                        MovePlayerToEntrance(pointToCheck);
                    }

                    if (grid[pointToCheck].GetComponent<WalkableNodeCell>().isChest) {
                        // MovePlayerNextToChest trims the chest cell off the path, so a second
                        // tap, now adjacent, opens the chest.
                        MovePlayerNextToChest(pointToCheck);
                    }
                }


            }
        }
    }

    /// <summary>
    /// Shows a chest message that stays opaque for 3 seconds, fades over 2 more, and is hidden at
    /// the 5 second mark.
    /// </summary>
    void SetChestInfoText(string textToSet)
    {
        // Any running fade and pending hide are cancelled first, so a new message restarts the
        // full 5 seconds. Otherwise an older timer could hide it early.
        LeanTween.cancel(gameManager.ChestInfoText);
        // Stopping by name works because the coroutine is always started by the same string name
        // below.
        StopCoroutine("DisableChestInfoText");

        gameManager.ChestInfoText.GetComponent<Text>().text = textToSet;
        // The alpha is reset to 1 because an earlier fade may have left the text fully
        // transparent.
        gameManager.ChestInfoText.GetComponent<Text>().color = new Color(0.75f, 0.75f, 0.75f, 1f);
        gameManager.ChestInfoText.SetActive(true);
        // A 3 second delay plus a 2 second fade ends at 5 seconds, the same time
        // DisableChestInfoText waits.
        LeanTween.alphaText(gameManager.ChestInfoText.GetComponent<RectTransform>(), 0f, 2f).setDelay(3f);

        StartCoroutine("DisableChestInfoText");
    }

    IEnumerator DisableChestInfoText()
    {
        // Matches the 3 second delay plus the 2 second fade in SetChestInfoText.
        yield return new WaitForSeconds(5f);
        gameManager.ChestInfoText.SetActive(false);
    }

    /// <summary>
    /// Opens a closed chest once, shows the open sprite, and grants one of four random rewards.
    /// </summary>
    void TryToOpenChest(FlatHexPoint thisPoint) {

        // isClose is cleared right away, so later taps on the same chest do nothing.
        if (grid[thisPoint].GetComponent<WalkableNodeCell>().isClose == true) {

            gameManager.ChestOpenAudio.Play();
            grid[thisPoint].GetComponent<WalkableNodeCell>().isClose = false;
            // Index 1 of chestSprites is used as the opened look.
            grid[thisPoint].GetComponent<WalkableNodeCell>().rewardChest.GetComponent<SpriteRenderer>().sprite = grid[thisPoint].GetComponent<WalkableNodeCell>().chestSprites[1];

            // Integer Random.Range excludes the upper bound, so this yields 0, 1, 2 or 3, each
            // picked by one branch below.
            int rewardIWillGet = UnityEngine.Random.Range(0, 4);
            // The reward index is passed to gameManager before any text is chosen, so the reward
            // counts even when the language matches no branch.
            gameManager.IncreaseNumberOfGivenEquipmentNumber(rewardIWillGet);

            if (rewardIWillGet == 0) {

                // Languages 0, 1 and 2 each have their own text. Any other language value grants
                // the reward without showing a message.
                if (gameManager.GetLanguage() == 0)
                {
                    SetChestInfoText("You've found 3 Bolts");
                }
                else if (gameManager.GetLanguage() == 1)
                {
                    SetChestInfoText("Encontrou 3 Setas");
                }
                else if (gameManager.GetLanguage() == 2)
                {
                    SetChestInfoText("Has encontrado 3 Flechas");
                }

            }
            else if (rewardIWillGet == 1) {

                if (gameManager.GetLanguage() == 0)
                {
                    SetChestInfoText("You've found 3 Knives");
                }
                else if (gameManager.GetLanguage() == 1)
                {
                    SetChestInfoText("Encontrou 3 Facas");
                }
                else if (gameManager.GetLanguage() == 2)
                {
                    SetChestInfoText("Has encontrado 3 Cuchillos");
                }

            }
            else if (rewardIWillGet == 2) {

                if (gameManager.GetLanguage() == 0)
                {
                    SetChestInfoText("You've found 1 Holy Grenade");
                }
                else if (gameManager.GetLanguage() == 1)
                {
                    SetChestInfoText("Encontrou 1 Granada Santa");
                }
                else if (gameManager.GetLanguage() == 2)
                {
                    SetChestInfoText("Has encontrado 1 Granada Santa");
                }

            }
            else if (rewardIWillGet == 3) {

                if (gameManager.GetLanguage() == 0)
                {
                    SetChestInfoText("You've found 1 Stun Grenade");
                }
                else if (gameManager.GetLanguage() == 1)
                {
                    SetChestInfoText("Encontrou 1 Granada de Atordoar");
                }
                else if (gameManager.GetLanguage() == 2)
                {
                    SetChestInfoText("Has encontrado 1 Granada de Aturdir");
                }
            }
        }
    }

    /// <summary>
    /// Starts a walk to an entrance cell using IsCellAccessibleWithEntrance as the passability
    /// test, so entrance cells may be path ends. Nothing happens when no path exists.
    /// </summary>
    void MovePlayerToEntrance(FlatHexPoint thisPoint) {

        if (playerCanAction && IsCellAccessibleWithEntrance(grid[thisPoint])) {

            // A* uses grid FastDistance as both the heuristic and the step cost. A null result
            // means the target can't be reached, and the current move is then left alone.
            var path = Algorithms.AStar(grid, Player1.GetComponent<Character>().currentPositionCell, thisPoint, (p, q) => grid.FastDistance(p, q), IsCellAccessibleWithEntrance, (p, q) => grid.FastDistance(p, q));

            if (path != null) {

                var targetCell = grid[thisPoint];
                // The running move is cancelled only after a path has been found, so a failed tap
                // doesn't stop the player.
                CancelPreviousMove();

                IEnumerable<FlatHexPoint> pathPoints = Algorithms.AStar(grid, Player1.GetComponent<Character>().currentPositionCell, thisPoint, (p, q) => grid.FastDistance(p, q), IsCellAccessibleWithEntrance, (p, q) => grid.FastDistance(p, q));
                
                Player1.GetComponent<Character>().SetMoveCharacter(pathPoints);
            }
        }

    }
    
    /// <summary>
    /// Same flow as MovePlayerToEntrance, but only cells that pass IsCellAccessible may be part of
    /// the path.
    /// </summary>
    void MovePlayerTo(FlatHexPoint thisPoint) {
        
        if (playerCanAction && IsCellAccessible(grid[thisPoint])) {

            var path = Algorithms.AStar(grid, Player1.GetComponent<Character>().currentPositionCell, thisPoint, (p, q) => grid.FastDistance(p, q), IsCellAccessible, (p, q) => grid.FastDistance(p, q));

            if (path != null) {

                var targetCell = grid[thisPoint];
                CancelPreviousMove();

                IEnumerable<FlatHexPoint> pathPoints = Algorithms.AStar(grid, Player1.GetComponent<Character>().currentPositionCell, thisPoint, (p, q) => grid.FastDistance(p, q), IsCellAccessible, (p, q) => grid.FastDistance(p, q));
                
                Player1.GetComponent<Character>().SetMoveCharacter(pathPoints);
            }
        }
    }

    /// <summary>
    /// Paths toward the chest cell using IsCellAccessibleWithChest, so the chest itself can be the
    /// path's end.
    /// </summary>
    void MovePlayerNextToChest(FlatHexPoint thisPoint) {

        if (playerCanAction && IsCellAccessibleWithChest(grid[thisPoint])) {

            var path = Algorithms.AStar(grid, Player1.GetComponent<Character>().currentPositionCell, thisPoint, (p, q) => grid.FastDistance(p, q), IsCellAccessibleWithChest, (p, q) => grid.FastDistance(p, q));

            if (path != null) {

                var targetCell = grid[thisPoint];
                CancelPreviousMove();

                IEnumerable<FlatHexPoint> pathPoints = Algorithms.AStar(grid, Player1.GetComponent<Character>().currentPositionCell, thisPoint, (p, q) => grid.FastDistance(p, q), IsCellAccessibleWithChest, (p, q) => grid.FastDistance(p, q));

                // ButLast drops the chest cell, so the player stops on the last step before it.
                Player1.GetComponent<Character>().SetMoveCharacter(pathPoints.ButLast());
            }
        }
    }

    void On_LongTap(Gesture gesture) 
    {

	}

    void On_LongTapEnd(Gesture gesture) 
    {

 	}

    /// <summary>
    /// Public signal that sets the flag CheckForNPCActions waits on. Calling it during the NPC turn
    /// ends that wait, just as the polling coroutine does.
    /// </summary>
    public void SetHasCompletedCharacterAction() {
        lastCharacterCompletedAction = true;
    }

    #region NPC TURN
    
    /// <summary>
    /// Every child of this object is expected to carry a WalkableNodeCell; any child without one
    /// would throw here.
    /// </summary>
    void RefreshCells() {
        
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).GetComponent<WalkableNodeCell>().RefreshCell();
        }
    }

    /// <summary>
    /// Ranged target lists are rebuilt from the player's current position before any NPC decides,
    /// because the archer and warlock range checks read them.
    /// </summary>
    public void DoNPCTurn()
    {
        UpdatePlayerRangedListPoints();
        UpdatePlayerRangedWarlockListPoints();

        StartCoroutine("CheckForNPCActions");
    }

    /// <summary>
    /// Runs one enemy turn. The player stays unable to act until every spawned NPC reports its
    /// action as finished.
    /// </summary>
    IEnumerator CheckForNPCActions() {

        // The flag is cleared before the NPCs act, so a value left from the last turn can't end
        // the wait below early.
        lastCharacterCompletedAction = false;

        for (int i = 0; i < NpcList.Count; i++) {

            // Unspawned NPCs are skipped entirely. A stunned NPC doesn't act and only gets
            // RefreshState. An NPC acts only while ArePlayersAlive holds.
            if (NpcList[i].GetComponent<Character>().hasSpawn && !NpcList[i].GetComponent<Character>().IsStunned() && ArePlayersAlive()) {
                NpcBehaviour(NpcList[i]);
            }
            else if (NpcList[i].GetComponent<Character>().hasSpawn && NpcList[i].GetComponent<Character>().IsStunned()) {
                NpcList[i].GetComponent<Character>().RefreshState();
            }

        }
        

        // Started after all NPCs have been told to act, so its first scan sees this turn's
        // canAction values.
        StartCoroutine("CheckForAllEnemiesCompletedAction");

        
        yield return new WaitUntil(() => lastCharacterCompletedAction == true);
        RefreshCells();
        gameManager.RefreshCooldowns();

        // The player gets control back only if still above 0 health.
        if (Player1.GetComponent<Character>().healthPoints > 0) {
            playerCanAction = true;
        }
        // Reset after the wait, so the next turn's poll waits until each spawned NPC sets
        // canAction to true again.
        SetAllSpawnedEnemiesCanActionFalse();

    }

    void SetAllSpawnedEnemiesCanActionFalse() {

        for (int i = 0; i < NpcList.Count; i++) {

            if (NpcList[i].GetComponent<Character>().hasSpawn) {
                NpcList[i].GetComponent<Character>().canAction = false;
            }
                
        }
    }

    /// <summary>
    /// Polls once per frame until no spawned NPC has canAction false, then sets
    /// lastCharacterCompletedAction. For example, with three spawned NPCs of which one is still
    /// moving, it restarts itself one frame later.
    /// </summary>
    IEnumerator CheckForAllEnemiesCompletedAction() {

        bool canGetOut = true;

        for (int i = 0; i < NpcList.Count; i++) {

            if (NpcList[i].GetComponent<Character>().hasSpawn && NpcList[i].GetComponent<Character>().canAction == false) 
                canGetOut = false;
        }

        // Waiting a frame before restarting keeps the poll from running all its rounds in one
        // frame.
        yield return null;


        if (!canGetOut)
        {
            StartCoroutine("CheckForAllEnemiesCompletedAction");
        }
        else lastCharacterCompletedAction = true;

    }

    #endregion


    #region NPC BEHAVIOUR

    //thisNPC.GetComponent<Character>() -> NPC I'm referring to

    void NpcBehaviour(GameObject thisNPC) {

        // Ensures each NPC takes at most one action per turn. Within each type an attack is tried
        // before a move, and a move is the fallback.
        bool alreadyActioned = false;

        #region PEASANT BEHAVIOUR

        // Type 1 attacks when the player is adjacent and otherwise moves toward the player.
        if (thisNPC.GetComponent<Character>().typeOfCharacter == 1) {

            if (IsPlayerNear(thisNPC) && !alreadyActioned) {
                alreadyActioned = true;
                thisNPC.GetComponent<Character>().ActionAttackCharacter(Player1);
            }

            if (!alreadyActioned) {
                alreadyActioned = true;
                MoveNPCFunction(thisNPC);
            }
        }
        #endregion

        #region TRANSFORMED WIZARD HUNTER BEHAVIOUR
        if (thisNPC.GetComponent<Character>().typeOfCharacter == Enemies.Archer) {

            // The archer shoots when IsPlayerInRange allows, and otherwise uses MoveNPCHunter.
            if (IsPlayerInRange(thisNPC) && !alreadyActioned) {
                alreadyActioned = true;
                thisNPC.GetComponent<Character>().FireNormalArrow(Player1);
            }

            if (!alreadyActioned) {
                alreadyActioned = true;
                MoveNPCHunter(thisNPC);
            }
        }

        #endregion

        #region WARLOCK BEHAVIOUR

        if (thisNPC.GetComponent<Character>().typeOfCharacter == 3) {

            if (IsPlayerInRangeOfWarlock(thisNPC) && !alreadyActioned) {
                alreadyActioned = true;
                thisNPC.GetComponent<Character>().FireMagicWarlock(Player1);
            }

            if (!alreadyActioned) {
                alreadyActioned = true;
                MoveNPCWarlock(thisNPC);
            }
        }

        #endregion


        #region DEMON RISER BEHAVIOUR

        if (thisNPC.GetComponent<Character>().typeOfCharacter == 4) {

            // This type spawns a demon once its spawn timer reaches 2 and there is a free point,
            // and otherwise moves like the warlock.
            if (thisNPC.GetComponent<Character>().GetSpawnDemonTimer() >= 2 && !alreadyActioned && HasPointsToSpawn(thisNPC)) {
                alreadyActioned = true;
                thisNPC.GetComponent<Character>().SendDemonRiserPower(GetRandomPointToSpawnDemon(thisNPC));
            }
            
            if (!alreadyActioned) {
                alreadyActioned = true;
                MoveNPCWarlock(thisNPC);
            }
        }
        #endregion


        #region DEMON MASTER BEHAVIOUR
        if (thisNPC.GetComponent<Character>().typeOfCharacter == 5) {
            
            // The spell needs the player in range and the spawn timer at 2 or more. Its target
            // comes from GetNeighbourPointOfPlayerInDemonMasterRange.
            if (isPlayerInRangeOfDemonMaster(thisNPC) && !alreadyActioned && thisNPC.GetComponent<Character>().GetSpawnDemonTimer() >= 2) {
                alreadyActioned = true;
                thisNPC.GetComponent<Character>().ThrowDemonMasterSpell(GetNeighbourPointOfPlayerInDemonMasterRange());
            }
            
            if (!alreadyActioned) { 
                alreadyActioned = true;
                MoveNPCWarlock(thisNPC);
            }
        }
        #endregion

        #region DEMON BOSS 1 - BARBARIAN BEHAVIOUR

        if (thisNPC.GetComponent<Character>().typeOfCharacter == Enemies.HarpyBoss) {
            
            if (IsPlayerInRangeOfDemonBoss1(thisNPC) && !alreadyActioned) {
                alreadyActioned = true;
                thisNPC.GetComponent<Character>().FireBossWeapon1(Player1);
            }
            if (!alreadyActioned) {
                alreadyActioned = true;
                MoveNPCDemonBoss1(thisNPC);
            }
        }
        #endregion

        #region DEMON BOSS 2 -  PRIEST BEHAVIOUR
        if (thisNPC.GetComponent<Character>().typeOfCharacter == Enemies.DemonMastersInvoked) {

            // This boss reuses the type 1 logic: melee when adjacent, else a move toward the
            // player.
            if (IsPlayerNear(thisNPC) && !alreadyActioned)
            {
                alreadyActioned = true;
                thisNPC.GetComponent<Character>().ActionAttackCharacter(Player1);
            }

            if (!alreadyActioned)
            {
                alreadyActioned = true;
                MoveNPCFunction(thisNPC);
            }
        }
        #endregion

        #region DEMON BOSS 3 - WARLOCK BEHAVIRUO
        if (thisNPC.GetComponent<Character>().typeOfCharacter == Enemies.DemonMasterTheSpeller) {

            // With the timer at 4 or more, Random.Range(0, 2) gives an even choice: 0 spawns a
            // demon, 1 jumps to a point from GetPointToJumpBoss3.
            if (!alreadyActioned && thisNPC.GetComponent<Character>().GetSpawnDemonTimer() >= 4)
            {
                int random = UnityEngine.Random.Range(0, 2);
                if (random == 0)
                {
                    alreadyActioned = true;
                    thisNPC.GetComponent<Character>().SendDemonRiserPower(GetRandomPointToSpawnDemon(thisNPC));
                }
                else
                {
                    alreadyActioned = true;
                    thisNPC.GetComponent<Character>().JumpTo(GetPointToJumpBoss3(thisNPC.GetComponent<Character>().currentPositionCell));
                }
            }
            if (!alreadyActioned && IsPlayerInRangeOfDemonBoss1(thisNPC))
            {
                // Random.Range(0, 3) yields 0, 1 or 2, so exactly one of the three ranged attacks
                // below fires.
                int random = UnityEngine.Random.Range(0, 3);
                if (random == 0)
                {
                    alreadyActioned = true;
                    thisNPC.GetComponent<Character>().FireBossWeapon1(Player1);
                }
                if (random == 1)
                {
                    alreadyActioned = true;
                    thisNPC.GetComponent<Character>().ThrowDemonMasterSpell(GetNeighbourPointOfPlayerInDemonMasterRange());
                }
                if (random == 2)
                {
                    alreadyActioned = true;
                    thisNPC.GetComponent<Character>().FireMagicWarlock(Player1);
                }
            }

            if (!alreadyActioned)
            {
                alreadyActioned = true;
                MoveNPCFunction(thisNPC);
            }
        }
        #endregion

        #region NO NPC

        // A dummy never acts. It only sets canAction to true, so the completion poll doesn't wait
        // on it.
        if (thisNPC.GetComponent<Character>().typeOfCharacter == TypeOfCharacter.Dummy)
        {
            if (!alreadyActioned)
            {
                alreadyActioned = true;
                thisNPC.GetComponent<Character>().canAction = true;
            }
        }

        #endregion
    }

    //THIS IS MY NPC FUNCTION - RIPPED OFF FROM PLAYER FUNCTION
    void MoveNPCFunction(GameObject thisNPC) {

        // Moves toward the player's cell if A* finds a path there. If not, it steps to a random
        // reachable neighbour, and if that fails it reports completion without moving.
        bool moved = false;
        FlatHexPoint whereToMove = Player1.GetComponent<Character>().currentPositionCell;

        
        // IsCellAccessibleWithPlayerInIt lets the player's occupied cell be the path's end, so a
        // path to the player can exist.
        if (IsCellAccessibleWithPlayerInIt(grid[whereToMove])) {
            
            var path = Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell, whereToMove, (p, q) => grid.FastDistance(p, q), IsCellAccessibleWithPlayerInIt, (p, q) => grid.FastDistance(p, q));

            if (path != null) {

                IEnumerable<FlatHexPoint> pathPoints = Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell, whereToMove, (p, q) => grid.FastDistance(p, q), IsCellAccessibleWithPlayerInIt, (p, q) => grid.FastDistance(p, q));

                thisNPC.GetComponent<Character>().SetMoveCharacter(pathPoints);

                moved = true;
            }

        }
        if (!moved) {

            List<FlatHexPoint> neighboars = new List<FlatHexPoint>();

            foreach (var neighborPoint in grid.GetNeighbors(thisNPC.GetComponent<Character>().currentPositionCell)) {
                neighboars.Add(neighborPoint);
            }

            // Shuffling gives a random neighbour order, so a blocked NPC doesn't always drift the
            // same way.
            neighboars.Shuffle();

            foreach (FlatHexPoint possibleMovement in neighboars) {

                if (IsCellAccessible(grid[possibleMovement])) {

                    // A* to an adjacent cell normally yields a one-step path, but the
                    // accessibility test still applies to it.
                    var path = Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell, possibleMovement, (p, q) => grid.FastDistance(p, q), IsCellAccessible, (p, q) => grid.FastDistance(p, q));

                    if (path != null) {

                        IEnumerable<FlatHexPoint> pathPoints = Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell, possibleMovement, (p, q) => grid.FastDistance(p, q), IsCellAccessible, (p, q) => grid.FastDistance(p, q));

                        thisNPC.GetComponent<Character>().SetMoveCharacter(pathPoints);

                        moved = true;

                    }
                }
                // Stops at the first neighbour that could be moved to.
                if (moved) break;

            }
        }

        if (!moved) {
            // With no move started, canAction is set here so CheckForAllEnemiesCompletedAction can
            // still finish the turn.
            thisNPC.GetComponent<Character>().canAction = true;
        } 
        
    }

    #endregion



}
