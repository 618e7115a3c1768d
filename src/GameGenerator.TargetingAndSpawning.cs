/*
 * Works out which hex cells the player's abilities and the enemies' attacks can target, and places
 * pooled enemy NPCs onto grid cells. The player-side methods fill the shared PlayerPointsInRange
 * list and switch on each cell's gameTargetsPlayer marker. SetPossiblePointsAbilityOff switches
 * those markers off again, and IsValidPointToUseAbility checks a chosen cell against the same
 * list. The enemy-side methods refill PointsInRange, PointsInWarlockRange and
 * PointsInDemonMasterRange from a character's currentPositionCell, and the getters hand those
 * lists out. Spawning takes the first NPC in NpcList whose hasSpawn is false, marks the target
 * cell occupied and moves the NPC onto it.
 */
using System.Collections.Generic;
using UnityEngine;
using Gamelogic;
using Gamelogic.Grids;

public partial class GameGenerator : GridBehaviour<FlatHexPoint>
{
    /// <summary>
    /// A chest cell counts as accessible whatever its walkable and occupied flags say. Any other
    /// cell must be walkable and free.
    /// </summary>
    public bool IsCellAccessibleWithChest(SpriteCell cell)
    {
        // && binds tighter than ||, so this reads (isWalkable && !isOcupied) || isChest.
        return (cell.GetComponent<WalkableNodeCell>().isWalkable && !cell.GetComponent<WalkableNodeCell>().isOcupied || cell.GetComponent<WalkableNodeCell>().isChest);
    }

    /// <summary>
    /// Marks the cells the player can jump to, which lie between 2 and maxRange steps from the
    /// player's cell. The player's own cell and its direct neighbours are never targets.
    /// </summary>
    public void SetPossiblePointsOfJump(int maxRange)
    {
        // Clear drops the old points without hiding their markers, so SetPossiblePointsAbilityOff
        // must run first if an earlier set is still shown.
        PlayerPointsInRange.Clear();
        FlatHexPoint origin = Player1.GetComponent<Character>().currentPositionCell;
        // Each step costs 1, so range holds the cells within maxRange steps of origin. With
        // maxRange 3, the distance test below keeps only the cells at distance 2 and 3.
        var range = grid.GetPointsInRange(origin, GiveAlwaysTrue, (p, q) => 1, maxRange);
        Color color = new Color(1.0f, 0.8666667f, 0.109804f, 1.0f);
        // contador counts the enumerated points so that the first point yielded by range is
        // skipped.
        int contador = 0;
        // With the jump-kill ability, occupied cells stay eligible so the player can land on an
        // enemy. Without it, only free walkable cells are offered.
        if (gameManager.HasJumpKill())
        {
            foreach (var point in range)
            {
                // Both branches test isWalkable but not isLava.
                if (contador != 0 && point.DistanceFrom(Player1.GetComponent<Character>().currentPositionCell) > 1 && grid[point].GetComponent<WalkableNodeCell>().isWalkable)
                {
                    // A cell holding a spawned enemy is a target only if that enemy is none of
                    // HarpyBoss, DemonMastersInvoked and DemonMasterTheSpeller.
                    // ReturnEnemyNPCinPoint is called once for each type compared.
                    if (HasEnemyInPointAndSpawned(point))
                    {
                        if (ReturnEnemyNPCinPoint(point).GetComponent<Character>().typeOfCharacter != Enemies.HarpyBoss && ReturnEnemyNPCinPoint(point).GetComponent<Character>().typeOfCharacter != Enemies.DemonMastersInvoked && ReturnEnemyNPCinPoint(point).GetComponent<Character>().typeOfCharacter != Enemies.DemonMasterTheSpeller)
                        {
                            GetGrid()[point].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(true);
                            PlayerPointsInRange.Add(point);
                        }
                    }
                    else
                    {
                        // No spawned enemy stands here, so the walkable cell is offered even if
                        // its isOcupied flag is set.
                        GetGrid()[point].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(true);
                        PlayerPointsInRange.Add(point);
                    }
                }
                contador++;
            }
        }
        else
        {
            foreach (var point in range)
            {
                // Occupied cells are excluded here, unlike in the jump-kill branch.
                if (contador != 0 && point.DistanceFrom(Player1.GetComponent<Character>().currentPositionCell) > 1 && !grid[point].GetComponent<WalkableNodeCell>().isOcupied && grid[point].GetComponent<WalkableNodeCell>().isWalkable)
                {
                    GetGrid()[point].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(true);
                    PlayerPointsInRange.Add(point);
                }
                contador++;
            }
        }
    }


    /// <summary>
    /// Hides the marker of every point in PlayerPointsInRange but keeps the list.
    /// IsValidPointToUseAbility therefore still accepts those points afterwards, until the next
    /// SetPossiblePoints call clears the list.
    /// </summary>
    public void SetPossiblePointsAbilityOff()
    {
        foreach (var point in PlayerPointsInRange)
        {
            GetGrid()[point].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(false);
        }
    }

    //Verifica se a célula está na lista de células possíveis de requisição.
    private bool IsValidPointToUseAbility(FlatHexPoint hexPoint)
    {
        // List.Contains searches linearly through the points stored by the last SetPossiblePoints
        // call.
        if (PlayerPointsInRange.Contains(hexPoint))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Works like the jump targets but without any walkable, occupied or lava test. Every cell 2 to
    /// maxRange steps away is marked, blocked and occupied cells included.
    /// </summary>
    public void SetPossiblePointsOfHE(int maxRange)
    {
        PlayerPointsInRange.Clear();
        FlatHexPoint origin = Player1.GetComponent<Character>().currentPositionCell;
        var range = grid.GetPointsInRange(origin, GiveAlwaysTrue, (p, q) => 1, maxRange);
        Color color = new Color(1.0f, 0.8666667f, 0.109804f, 1.0f);
        int contador = 0;
        foreach (var point in range)
        {
            if (contador != 0 && point.DistanceFrom(Player1.GetComponent<Character>().currentPositionCell) > 1)
            {
                GetGrid()[point].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(true);
                PlayerPointsInRange.Add(point);
            }
            contador++;
        }
    }

    /// <summary>
    /// Marks every cell within maxRange steps. Only the first point the range yields is left out,
    /// so direct neighbours are included, unlike in the jump and HE sets.
    /// </summary>
    public void SetPossiblePointsOfKnive(int maxRange)
    {
        PlayerPointsInRange.Clear();
        FlatHexPoint origin = Player1.GetComponent<Character>().currentPositionCell;
        var range = grid.GetPointsInRange(origin, GiveAlwaysTrue, (p, q) => 1, maxRange);
        Color color = new Color(1.0f, 0.8666667f, 0.109804f, 1.0f);
        int contador = 0;
        foreach (var point in range)
        {
            if (contador != 0)
            {
                GetGrid()[point].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(true);
                PlayerPointsInRange.Add(point);
            }
            contador++;
        }
    }

    /// <summary>
    /// Marks up to maxRange cells along each of the six straight hex directions from the player.
    /// Lava cells are skipped but the line carries on past them, and occupied cells are kept.
    /// </summary>
    public void SetPossiblePointsOfCrossbow(int maxRange)
    {
        PlayerPointsInRange.Clear();
        FlatHexPoint origin = Player1.GetComponent<Character>().currentPositionCell;
        // Example with maxRange 3 going North and the second cell lava: cells 1 and 3 are added,
        // and cell 2 is passed over.
        for (int i = 0; i < maxRange; i++)
        {
            // Once the next cell lies off the grid, origin stops moving. The remaining iterations
            // then test the same missing cell, so the line ends at the edge.
            if (GetGrid().Contains(origin + FlatHexPoint.North))
            {
                if (!GetGrid()[origin + FlatHexPoint.North].GetComponent<WalkableNodeCell>().isLava)
                {
                    PlayerPointsInRange.Add(origin + FlatHexPoint.North);
                    origin += FlatHexPoint.North;
                }
                else
                {
                    origin += FlatHexPoint.North;
                }
            }
        }
        // Each direction restarts from the player's cell. The six straight lines share no cell, so
        // the list holds no duplicates.
        origin = Player1.GetComponent<Character>().currentPositionCell;
        for (int i = 0; i < maxRange; i++)
        {
            if (GetGrid().Contains(origin + FlatHexPoint.NorthWest))
            {
                if (!GetGrid()[origin + FlatHexPoint.NorthWest].GetComponent<WalkableNodeCell>().isLava)
                {
                    PlayerPointsInRange.Add(origin + FlatHexPoint.NorthWest);
                    origin += FlatHexPoint.NorthWest;
                }
                else
                {
                    origin += FlatHexPoint.NorthWest;
                }
            }
        }
        origin = Player1.GetComponent<Character>().currentPositionCell;
        for (int i = 0; i < maxRange; i++)
        {
            if (GetGrid().Contains(origin + FlatHexPoint.NorthEast))
            {
                if (!GetGrid()[origin + FlatHexPoint.NorthEast].GetComponent<WalkableNodeCell>().isLava)
                {
                    PlayerPointsInRange.Add(origin + FlatHexPoint.NorthEast);
                    origin += FlatHexPoint.NorthEast;
                }
                else
                {
                    origin += FlatHexPoint.NorthEast;
                }
            }
        }

        origin = Player1.GetComponent<Character>().currentPositionCell;
        for (int i = 0; i < maxRange; i++)
        {
            if (GetGrid().Contains(origin + FlatHexPoint.South))
            {
                if (!GetGrid()[origin + FlatHexPoint.South].GetComponent<WalkableNodeCell>().isLava)
                {
                    PlayerPointsInRange.Add(origin + FlatHexPoint.South);
                    origin += FlatHexPoint.South;
                }
                else
                {
                    origin += FlatHexPoint.South;
                }
            }
        }
        origin = Player1.GetComponent<Character>().currentPositionCell;
        for (int i = 0; i < maxRange; i++)
        {
            if (GetGrid().Contains(origin + FlatHexPoint.SouthWest))
            {
                if (!GetGrid()[origin + FlatHexPoint.SouthWest].GetComponent<WalkableNodeCell>().isLava)
                {
                    PlayerPointsInRange.Add(origin + FlatHexPoint.SouthWest);
                    origin += FlatHexPoint.SouthWest;
                }
                else
                {
                    origin += FlatHexPoint.SouthWest;
                }
            }
        }
        origin = Player1.GetComponent<Character>().currentPositionCell;
        for (int i = 0; i < maxRange; i++)
        {
            if (GetGrid().Contains(origin + FlatHexPoint.SouthEast))
            {
                if (!GetGrid()[origin + FlatHexPoint.SouthEast].GetComponent<WalkableNodeCell>().isLava)
                {
                    PlayerPointsInRange.Add(origin + FlatHexPoint.SouthEast);
                    origin += FlatHexPoint.SouthEast;
                }
                else
                {
                    origin += FlatHexPoint.SouthEast;
                }
            }
        }

        Color color = new Color(1.0f, 0.8666667f, 0.109804f, 1.0f);
        // The markers are switched on only after all six lines have been collected.
        foreach (var point in PlayerPointsInRange)
        {
            GetGrid()[point].GetComponent<WalkableNodeCell>().gameTargetsPlayer.SetActive(true);
        }
    }

    /// <summary>
    /// Picks a random free, walkable cell 3 or 4 steps from fromThisPoint. It builds its own local
    /// list and leaves PlayerPointsInRange untouched.
    /// </summary>
    private FlatHexPoint GetPointToJumpBoss3(FlatHexPoint fromThisPoint)
    {
        List<FlatHexPoint> pointsInRange = new List<FlatHexPoint>();
        FlatHexPoint origin = fromThisPoint;
        var range = grid.GetPointsInRange(origin, GiveAlwaysTrue, (p, q) => 1, 4);
        int contador = 0;
        foreach (var point in range)
        {
            // Within a range of 4, distance > 2 leaves a ring at distances 3 and 4. Occupied cells
            // are excluded, so the returned cell is never occupied.
            if (contador != 0 && point.DistanceFrom(fromThisPoint) > 2 && !grid[point].GetComponent<WalkableNodeCell>().isOcupied && grid[point].GetComponent<WalkableNodeCell>().isWalkable)
            {
                pointsInRange.Add(point);
            }
            contador++;
        }
        return pointsInRange.RandomItem();
    }

    /// <summary>
    /// Returns the list field itself. A later UpdatePointsNeighbours or UpdatePointsInRange call
    /// clears and refills it, which changes what a caller already holds.
    /// </summary>
    public List<FlatHexPoint> GetPointsInRange()
    {
        return PointsInRange;
    }

    /// <summary>
    /// Returns the same list that UpdatePointsInWarlockRange clears and refills.
    /// </summary>
    public List<FlatHexPoint> GetPointsInWarlockRange()
    {
        return PointsInWarlockRange;
    }

    public List<FlatHexPoint> GetPointsInDemonBoss1Range()
    {
        return PointsInDemonBoss1Range;
    }

    /// <summary>
    /// Places quantityToSpawn pooled NPCs of typeOfEnemy on random free cells, drawn from a fixed
    /// list of child indices of this transform.
    /// </summary>
    public void SpawnGroupsOfEnemies(int quantityToSpawn, int typeOfEnemy)
    {
        // The entries are indices into this object's children, looked up with transform.GetChild,
        // not grid points.
        List<int> celulasVerezIValidasParaSpawarInimigos = new List<int>(new int[] { 10, 16, 17, 23, 24, 25, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87 });

        int spawnedEnemies = 0;
        // The loop ends only after quantityToSpawn placements, so enough free candidate cells and
        // unspawned NPCs must exist. A quantity of 0 spawns nothing.
        while (spawnedEnemies < quantityToSpawn)
        {
            // Random.Range with int arguments excludes the upper bound, so any index of the list
            // can be drawn. A cell can be drawn again, but once used the isOcupied test below
            // rejects it.
            int randomGenreatedPosition = celulasVerezIValidasParaSpawarInimigos[UnityEngine.Random.Range(0, celulasVerezIValidasParaSpawarInimigos.Count)];
            // A candidate must be walkable, unoccupied and not a chest. A rejected draw simply
            // retries with a new random pick.
            if (transform.GetChild(randomGenreatedPosition).GetComponent<WalkableNodeCell>().isWalkable && !transform.GetChild(randomGenreatedPosition).GetComponent<WalkableNodeCell>().isOcupied && !transform.GetChild(randomGenreatedPosition).GetComponent<WalkableNodeCell>().isChest)
            {
                // Takes the first NPC in NpcList that has not spawned yet. break limits each
                // accepted cell to one placement.
                for (int i = 0; i < NpcList.Count; i++)
                {
                    if (NpcList[i].GetComponent<Character>().hasSpawn == false)
                    {
                        // Setting hasSpawn takes this NPC out of the free pool for every later
                        // spawn call.
                        NpcList[i].GetComponent<Character>().hasSpawn = true;
                        NpcList[i].GetComponent<Character>().currentPositionCell = transform.GetChild(randomGenreatedPosition).GetComponent<WalkableNodeCell>().myFlatHexPoint;
                        // Marking the cell occupied stops later draws and the free-cell range
                        // checks from using it again.
                        transform.GetChild(randomGenreatedPosition).gameObject.GetComponent<WalkableNodeCell>().isOcupied = true;
                        NpcList[i].transform.position = gameObject.transform.GetChild(randomGenreatedPosition).transform.position + characterVecCompensator;
                        // Set sortingLayer.
                        NpcList[i].GetComponent<Character>().SetSortingLayer(transform.GetChild(randomGenreatedPosition).GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().sortingOrder);
                        NpcList[i].GetComponent<Character>().SetTypeOfCharacter(typeOfEnemy);
                        spawnedEnemies += 1;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns one NPC on the child cell at idLocation, without checking its walkable, occupied or
    /// chest flags. If every NPC has already spawned, nothing happens. Unlike the FlatHexPoint
    /// overload, it leaves canAction unchanged.
    /// </summary>
    public void SpawnEnemyAt(int typeOfEnemy, int idLocation)
    {
        for (int i = 0; i < NpcList.Count; i++)
        {
            if (NpcList[i].GetComponent<Character>().hasSpawn == false)
            {
                NpcList[i].GetComponent<Character>().hasSpawn = true;
                NpcList[i].GetComponent<Character>().currentPositionCell = transform.GetChild(idLocation).GetComponent<WalkableNodeCell>().myFlatHexPoint;
                // The cell is marked occupied even if it already was.
                transform.GetChild(idLocation).gameObject.GetComponent<WalkableNodeCell>().isOcupied = true;
                NpcList[i].transform.position = gameObject.transform.GetChild(idLocation).transform.position + characterVecCompensator;
                // Set sortingLayer.
                NpcList[i].GetComponent<Character>().SetSortingLayer(transform.GetChild(idLocation).GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().sortingOrder);
                NpcList[i].GetComponent<Character>().SetTypeOfCharacter(typeOfEnemy);
                break;
            }
        }
    }

    /// <summary>
    /// Places the NPC the same way as the index overload but finds the cell through the grid by
    /// point. It also sets canAction to true. It does nothing if no NPC is left unspawned.
    /// </summary>
    public void SpawnEnemyAt(int typeOfEnemy, FlatHexPoint pointOfSpawn)
    {
        for (int i = 0; i < NpcList.Count; i++)
        {
            if (NpcList[i].GetComponent<Character>().hasSpawn == false)
            {
                NpcList[i].GetComponent<Character>().hasSpawn = true;
                NpcList[i].GetComponent<Character>().currentPositionCell = pointOfSpawn;
                grid[pointOfSpawn].GetComponent<WalkableNodeCell>().isOcupied = true;
                NpcList[i].transform.position = grid[pointOfSpawn].transform.position + characterVecCompensator;
                // Set sortingLayer.
                NpcList[i].GetComponent<Character>().SetSortingLayer(grid[pointOfSpawn].GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().sortingOrder);
                NpcList[i].GetComponent<Character>().SetTypeOfCharacter(typeOfEnemy);
                NpcList[i].GetComponent<Character>().canAction = true;
                break;
            }
        }
    }

    /// <summary>
    /// Refills PointsInRange with the direct neighbours of thisCharacter's cell that are walkable
    /// and not lava. Occupied neighbours are kept.
    /// </summary>
    public void UpdatePointsNeighbours(GameObject thisCharacter)
    {
        PointsInRange.Clear();
        FlatHexPoint origin = thisCharacter.GetComponent<Character>().currentPositionCell;

        var vizinhos = grid.GetNeighbors(origin);
        foreach (var vl in vizinhos)
        {
            if (grid[vl].GetComponent<WalkableNodeCell>().isWalkable && !grid[vl].GetComponent<WalkableNodeCell>().isLava)
            {
                PointsInRange.Add(vl);
            }
        }
    }

    // Atualiza os pontos para o ataque de flecha.
    public void UpdatePointsInRange(GameObject thisCharacter)
    {
        // For any character that is not an Archer, the list is only cleared, so PointsInRange ends
        // empty.
        PointsInRange.Clear();
        FlatHexPoint origin = thisCharacter.GetComponent<Character>().currentPositionCell;

        if (thisCharacter.GetComponent<Character>().typeOfCharacter == Enemies.Archer)
        {
            // tamanho is the number of steps walked in each direction: 4 by default, and 5 in
            // dungeons 1 and 2.
            int tamanho = 4;
            if (gameManager.GetDungeonChoosen() == 1 || gameManager.GetDungeonChoosen() == 2)
            {
                tamanho = 5;
            }
            // On i == 0 the i > 0 test fails, so the adjacent cell is never added. The walk only
            // steps past it, or stops if a spawned enemy stands there. With tamanho 4, cells at
            // distances 2, 3 and 4 can be added.
            for (int i = 0; i < tamanho; i++)
            {
                if (GetGrid().Contains(origin + FlatHexPoint.North) && i > 0)
                {
                    // A spawned enemy ends this direction without its cell being added. A lava
                    // cell is left out, but the walk goes on beyond it.
                    if (!GetGrid()[origin + FlatHexPoint.North].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(origin + FlatHexPoint.North))
                    { 
                        PointsInRange.Add(origin + FlatHexPoint.North);
                        origin += FlatHexPoint.North;
                    }
                    else
                    {
                        if (HasEnemyInPointAndSpawned(origin + FlatHexPoint.North))
                        {
                            break;
                        }
                        origin += FlatHexPoint.North;
                    }
                }
                else
                {
                    // This branch also runs for off-grid cells after the first step. origin still
                    // advances, so the later Contains tests keep failing and nothing more is
                    // added.
                    if (HasEnemyInPointAndSpawned(origin + FlatHexPoint.North))
                    {
                        break;
                    }
                    origin += FlatHexPoint.North;
                }
            }
            // Each of the six directions restarts from the character's cell and follows the same
            // rules as the North walk.
            origin = thisCharacter.GetComponent<Character>().currentPositionCell;

            for (int i = 0; i < tamanho; i++)
            {
                if (GetGrid().Contains(origin + FlatHexPoint.NorthWest) && i > 0)
                {
                    if (!GetGrid()[origin + FlatHexPoint.NorthWest].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(origin + FlatHexPoint.NorthWest))
                    {
                        PointsInRange.Add(origin + FlatHexPoint.NorthWest);
                        origin += FlatHexPoint.NorthWest;
                    }
                    else
                    {
                        if (HasEnemyInPointAndSpawned(origin + FlatHexPoint.NorthWest))
                        {
                            break;
                        }
                        origin += FlatHexPoint.NorthWest;
                    }

                }
                else
                {
                    if (HasEnemyInPointAndSpawned(origin + FlatHexPoint.NorthWest))
                    {
                        break;
                    }
                    origin += FlatHexPoint.NorthWest;
                }

            }
            origin = thisCharacter.GetComponent<Character>().currentPositionCell;
            for (int i = 0; i < tamanho; i++)
            {
                if (GetGrid().Contains(origin + FlatHexPoint.NorthEast) && i > 0)
                {
                    if (!GetGrid()[origin + FlatHexPoint.NorthEast].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(origin + FlatHexPoint.NorthEast))
                    {
                        PointsInRange.Add(origin + FlatHexPoint.NorthEast);
                        origin += FlatHexPoint.NorthEast;
                    }
                    else
                    {
                        if (HasEnemyInPointAndSpawned(origin + FlatHexPoint.NorthEast))
                        {
                            break;
                        }
                        origin += FlatHexPoint.NorthEast;
                    }

                }
                else
                {
                    if (HasEnemyInPointAndSpawned(origin + FlatHexPoint.NorthEast))
                    {
                        break;
                    }
                    origin += FlatHexPoint.NorthEast;
                }

            }

            origin = thisCharacter.GetComponent<Character>().currentPositionCell;
            for (int i = 0; i < tamanho; i++)
            {
                if (GetGrid().Contains(origin + FlatHexPoint.South) && i > 0)
                {
                    if (!GetGrid()[origin + FlatHexPoint.South].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(origin + FlatHexPoint.South))
                    {
                        PointsInRange.Add(origin + FlatHexPoint.South);
                        origin += FlatHexPoint.South;
                    }
                    else
                    {
                        if (HasEnemyInPointAndSpawned(origin + FlatHexPoint.South))
                        {
                            break;
                        }
                        origin += FlatHexPoint.South;
                    }

                }
                else
                {
                    if (HasEnemyInPointAndSpawned(origin + FlatHexPoint.South))
                    {
                        break;
                    }
                    origin += FlatHexPoint.South;
                }

            }
            origin = thisCharacter.GetComponent<Character>().currentPositionCell;
            for (int i = 0; i < tamanho; i++)
            {
                if (GetGrid().Contains(origin + FlatHexPoint.SouthWest) && i > 0)
                {
                    if (!GetGrid()[origin + FlatHexPoint.SouthWest].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(origin + FlatHexPoint.SouthWest))
                    {
                        PointsInRange.Add(origin + FlatHexPoint.SouthWest);
                        origin += FlatHexPoint.SouthWest;
                    }
                    else
                    {
                        if (HasEnemyInPointAndSpawned(origin + FlatHexPoint.SouthWest))
                        {
                            break;
                        }
                        origin += FlatHexPoint.SouthWest;
                    }                    
                }
                else
                {
                    if (HasEnemyInPointAndSpawned(origin + FlatHexPoint.SouthWest))
                    {
                        break;
                    }
                    origin += FlatHexPoint.SouthWest;
                }
                
            }
            origin = thisCharacter.GetComponent<Character>().currentPositionCell;
            for (int i = 0; i < tamanho; i++)
            {
                if (GetGrid().Contains(origin + FlatHexPoint.SouthEast) && i > 0)
                {
                    if (!GetGrid()[origin + FlatHexPoint.SouthEast].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(origin + FlatHexPoint.SouthEast))
                    {
                        PointsInRange.Add(origin + FlatHexPoint.SouthEast);
                        origin += FlatHexPoint.SouthEast;
                    }
                    else
                    {
                        if (HasEnemyInPointAndSpawned(origin + FlatHexPoint.SouthEast))
                        {
                            break;
                        }
                        origin += FlatHexPoint.SouthEast;
                    }   
                }
                else
                {
                    if (HasEnemyInPointAndSpawned(origin + FlatHexPoint.SouthEast))
                    {
                        break;
                    }
                    origin += FlatHexPoint.SouthEast;
                }
                
            }
        }
    }

    /// <summary>
    /// The 27 offsets of UpdatePlayerRangedWarlockListPoints with every step reversed: from a cell
    /// that has the player in range, these reach back to the player.
    /// </summary>
    private static readonly FlatHexPoint[] WarlockRangeOffsets = {
        FlatHexPoint.North + FlatHexPoint.North,
        FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthEast,
        FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthWest,
        FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest,
        FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast,
        FlatHexPoint.North + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast,
        FlatHexPoint.North + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest,
        FlatHexPoint.NorthWest,
        FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest,
        FlatHexPoint.NorthEast,
        FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast,
        FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.South + FlatHexPoint.SouthWest,
        FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.South + FlatHexPoint.SouthEast,
        FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.South + FlatHexPoint.SouthWest,
        FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.South + FlatHexPoint.SouthEast,
        FlatHexPoint.SouthEast + FlatHexPoint.SouthEast,
        FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.South,
        FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.NorthEast,
        FlatHexPoint.SouthWest + FlatHexPoint.SouthWest,
        FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.South,
        FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.NorthWest,
        FlatHexPoint.South,
        FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthWest,
        FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthEast,
        FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South,
        FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.NorthEast + FlatHexPoint.SouthEast,
        FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.NorthWest + FlatHexPoint.SouthWest
    };

    /// <summary>
    /// Rebuilds PointsInWarlockRange, the cells that a witch on thisCharacter's cell reaches with
    /// its magic, with the same tests as the player's list: on the grid, not lava, no spawned enemy.
    /// </summary>
    public void UpdatePointsInWarlockRange(GameObject thisCharacter)
    {
        PointsInWarlockRange.Clear();
        FlatHexPoint origin = thisCharacter.GetComponent<Character>().currentPositionCell;

        // Each offset is tested on its own. Unlike the archer walks, a lava cell or an enemy does
        // not hide the cells behind it.
        foreach (FlatHexPoint offset in WarlockRangeOffsets)
        {
            FlatHexPoint point = origin + offset;
            // Contains is checked first so the indexer is only used on cells that exist.
            if (GetGrid().Contains(point) && !GetGrid()[point].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(point))
            {
                PointsInWarlockRange.Add(point);
            }
        }
    }

    /// <summary>
    /// Refills PointsInDemonMasterRange with cells 2 to 4 steps from thisCharacter that are
    /// walkable and not lava. Occupied cells are kept, and no target markers are switched on.
    /// </summary>
    public void UpdatePointsInDemonMasterRange(GameObject thisCharacter)
    {
        PointsInDemonMasterRange.Clear();
        FlatHexPoint origin = thisCharacter.GetComponent<Character>().currentPositionCell;
        var range = grid.GetPointsInRange(origin, GiveAlwaysTrue, (p, q) => 1, 4);
        Color color = new Color(1.0f, 0.8666667f, 0.109804f, 1.0f);
        int contador = 0;
        foreach (var point in range)
        {
            // contador skips the first point yielded by range, and distance > 1 drops the
            // character's own cell and its neighbours. For example, a walkable cell 3 steps away
            // is added even if another character stands on it.
            if (contador != 0 && point.DistanceFrom(thisCharacter.GetComponent<Character>().currentPositionCell) > 1 && grid[point].GetComponent<WalkableNodeCell>().isWalkable && !grid[point].GetComponent<WalkableNodeCell>().isLava)
            {
                PointsInDemonMasterRange.Add(point);
            }
            contador++;
        }
    }
}
