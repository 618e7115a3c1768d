/*
 * Builds and shows target marker sets on the hex grid for enemy attacks.
 * UpdatePointsInDemonBossRange refills PointsInDemonBoss1Range with cells at fixed offsets from a
 * character's cell, keeping only cells that are in the grid, not lava, and without a spawned
 * enemy. The Show methods switch each listed cell's gameTargets object on or off from lists kept
 * as shared class state, most of them filled elsewhere, and DisableAllPointsInRange switches off
 * the marker on every child cell. Two lookup methods pick the nearest accessible cell from a list
 * of candidate ranged positions. Because the lists are shared, a show call should follow the
 * update that fills its list, and hiding should happen before that list is rebuilt.
 */
using System;
using System.Linq;
using Gamelogic.Grids;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A simple behaviour that generates a flat hex grid.
/// </summary>
public partial class GameGenerator : GridBehaviour<FlatHexPoint> {

	/// <summary>
	/// Rebuilds the boss target list for the character's current cell. The character must carry a
	/// Character component, and every in-grid cell must carry a WalkableNodeCell, since both are
	/// read with no null check. Each candidate is a sum of FlatHexPoint direction steps added to
	/// that cell. A candidate is kept only if it lies in the grid, is not lava, and
	/// HasEnemyInPointAndSpawned returns false for it. The candidates are tested one by one in a
	/// fixed order, so the list follows the code order.
	/// </summary>
	public void UpdatePointsInDemonBossRange(GameObject thisCharacter){
		// Clearing first means cells from an earlier position never linger. A caller that wants to
		// hide old markers with ShowPointsInDemonBoss1Range(false) must do so before this call,
		// because that method reads the list as it stands.
		PointsInDemonBoss1Range.Clear ();
		//add 1 str (north)
		FlatHexPoint NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell + FlatHexPoint.North;
		// The && chain stops at the first false test. Contains runs before the grid indexer, so an
		// off-grid point is never looked up, and the lava test runs before the enemy test. A
		// blocked near cell does not stop farther cells on the same line, since each offset is
		// tested on its own.
		if(this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		// The base cell is read again before each offset rather than carried over. Every candidate
		// is therefore measured from the character's cell, not from the previous candidate.
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.North + FlatHexPoint.North;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}



		//add 1 str (NorthWest)
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		// The NorthWest line uses the same step counts as the North one: P+NW, P+2NW, P+4NW and
		// P+6NW.
		NodePoints = NodePoints + FlatHexPoint.NorthWest;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		



		//add 1 str (NorthEast)
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		// The NorthEast line gives P+NE, P+2NE, P+4NE and P+6NE, each kept or dropped on its own.
		NodePoints = NodePoints + FlatHexPoint.NorthEast;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}



		//add 1 str (South)
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		// The South line mirrors the North one with South steps, giving up to four more cells.
		// After all six straight lines the list holds at most 24 entries.
		NodePoints = NodePoints + FlatHexPoint.South;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.South + FlatHexPoint.South;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}



		//add 1 str (SouthWest)
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		// The SouthWest line gives P+SW, P+2SW, P+4SW and P+6SW.
		NodePoints = NodePoints + FlatHexPoint.SouthWest;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		



		//add 1 str (SouthEast)
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		// The SouthEast line gives P+SE, P+2SE, P+4SE and P+6SE, and it is the last of the six
		// straight lines.
		NodePoints = NodePoints + FlatHexPoint.SouthEast;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		



		//South, South, SouthEast, SouthEast
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		// The mixed offsets from here on add two runs of steps, which reaches cells off the six
		// straight lines. For this pair the three tests are P+2S+2SE, P+2S+4SE and P+4S+2SE. Six
		// mixed groups of three add at most 18 cells, so the list can end with at most 42 entries.
		NodePoints = NodePoints + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}



		//South, South, SouthWest, SouthWest
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		// The same three step patterns are applied to South and SouthWest: P+2S+2SW, P+2S+4SW and
		// P+4S+2SW.
		NodePoints = NodePoints + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.South + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		



		//North, North, NorthEast, NorthEast
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		// The northern mirror of the South–SouthEast group: P+2N+2NE, P+2N+4NE and P+4N+2NE.
		NodePoints = NodePoints + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}



		//North, North, NorthWest, NorthWest
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		// The tests here are P+2N+2NW, P+2N+4NW and P+4N+2NW.
		NodePoints = NodePoints + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.North + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}



		//NorthWest, NorthWest, SouthWest, SouthWest
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		// This group pairs NorthWest with SouthWest, testing P+2NW+2SW and P+2NW+4SW first.
		NodePoints = NodePoints + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		// The steps add up to P+4NW+2SW, because the order in which the direction steps are added
		// does not change the sum.
		NodePoints = NodePoints + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest + FlatHexPoint.SouthWest + FlatHexPoint.SouthWest + FlatHexPoint.NorthWest + FlatHexPoint.NorthWest;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}




		//NorthEast, NorthEast, SouthEast, SouthEast
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		// This group pairs NorthEast with SouthEast, testing P+2NE+2SE and P+2NE+4SE first.
		NodePoints = NodePoints + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;
		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		NodePoints = NodePoints + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
		NodePoints = thisCharacter.GetComponent<Character>().currentPositionCell;
		// The steps add up to P+4NE+2SE. It is the last candidate, so the method returns with the
		// list complete for the current cell.
		NodePoints = NodePoints + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast + FlatHexPoint.SouthEast + FlatHexPoint.SouthEast + FlatHexPoint.NorthEast + FlatHexPoint.NorthEast;

		if (this.GetGrid().Contains(NodePoints) && !this.GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().isLava && !HasEnemyInPointAndSpawned(NodePoints))
		{
				PointsInDemonBoss1Range.Add(NodePoints);
		}
	}

	//this function used to show red* notice which unit moving in this range
	public void ShowPointsInRange(bool showOrNot)
	{
		Color color = new Color(1f, 0f, 0f);
		if (!showOrNot)
		{
			color = new Color(1f, 1f, 1f);
		}
		// The loop reads PointsInRange, which is filled elsewhere in the class. Passing true
		// activates each listed cell's gameTargets and false deactivates it, and markers on cells
		// outside the list are left as they are. The grid indexer runs with no Contains check, so
		// the list must hold only in-grid points.
		foreach (FlatHexPoint NodePoints in PointsInRange)
		{
			GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().gameTargets.SetActive(showOrNot);
		}
	}

	/// <summary>
	/// Switches off the gameTargets marker on every child of this object, whatever list put it
	/// there. This reaches markers that a Show call with false would miss once its list has
	/// changed. Each child must carry a WalkableNodeCell, and the cost grows with the number of
	/// child cells, not with the list sizes.
	/// </summary>
	public void DisableAllPointsInRange(){
		for(int i = 0; i < this.transform.childCount; i++){
			this.transform.GetChild (i).GetComponent<WalkableNodeCell> ().gameTargets.SetActive (false);
		}
	}

	/// <summary>
	/// Toggles markers for the cells in PointsInRange, the same list and the same steps as
	/// ShowPointsInRange. It does not read PointsInDemonBoss1Range or PointsInDemonMasterRange.
	/// </summary>
	public void ShowPointsInRangeOfDemon(bool showOrNot)
	{
		Color color = new Color(1f, 0f, 0f);
		if (!showOrNot)
		{
			color = new Color(1f, 1f, 1f);
		}
		foreach (FlatHexPoint NodePoints in PointsInRange)
		{
			GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().gameTargets.SetActive(showOrNot);
		}
	}

	//this function used to show red* notice which warlock moving in this range
	public void ShowPointsInWarlockRange(bool showOrNot)
	{
		Color color = new Color(1f, 0f, 0f);
		if (!showOrNot)
		{
			color = new Color(1f, 1f, 1f);
		}
		// Only cells in PointsInWarlockRange are touched. That list is filled elsewhere in the
		// class, so its contents at call time decide which markers change.
		foreach (FlatHexPoint NodePoints in PointsInWarlockRange)
		{
			GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().gameTargets.SetActive(showOrNot);
		}
	}

	//this function used to show red* notice which Demon Master can use fair ball their skill in
	public void ShowPointsInDemonMasterRange(bool showOrNot)
	{
		Color color = new Color(1f, 0f, 0f);
		if (!showOrNot)
		{
			color = new Color(1f, 1f, 1f);
		}
		// Reads PointsInDemonMasterRange, filled elsewhere in the class. Passing false after that
		// list changes leaves markers on cells that are no longer in it, and
		// DisableAllPointsInRange switches those off.
		foreach (FlatHexPoint NodePoints in PointsInDemonMasterRange)
		{
			GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().gameTargets.SetActive(showOrNot);
		}
	}

	/// <summary>
	/// Pairs with UpdatePointsInDemonBossRange: call that first so the list matches the boss's
	/// current cell. Every point it adds has passed Contains, so the indexer here always finds a
	/// cell. Calling this with false hides those markers only while the list is unchanged.
	/// </summary>
	public void ShowPointsInDemonBoss1Range(bool showOrNot)
	{
		Color color = new Color(1f, 0f, 0f);
		if (!showOrNot)
		{
			color = new Color(1f, 1f, 1f);
		}
		foreach (FlatHexPoint NodePoints in PointsInDemonBoss1Range)
		{
			GetGrid()[NodePoints].GetComponent<WalkableNodeCell>().gameTargets.SetActive(showOrNot);
		}
	}

	/// <summary>
	/// Returns the cell in PlayerRangedListPoint nearest to the character, counting only cells that
	/// IsCellAccessible accepts. The list must hold at least one entry, because index 0 is read
	/// before the loop. If no entry is accessible, the method returns entry 0 without checking it
	/// for access.
	/// </summary>
	public FlatHexPoint GetPlayerNearestRangedPoint(GameObject thisCharacter){
		FlatHexPoint nearestRangedPoint = PlayerRangedListPoint [0];
		// No distance bar is set until an accessible entry is found, so the first one found is
		// taken however far it is.
		int distance = int.MaxValue;
		for(int i = 0; i < PlayerRangedListPoint.Count; i++){
			// The test is <= rather than <, so among cells at equal distance the one with the
			// highest index wins. Entry 0 is tested at i = 0 like the others, and it becomes the
			// accessible choice if it passes.
			if(thisCharacter.GetComponent<Character> ().currentPositionCell.DistanceFrom (PlayerRangedListPoint [i]) <= distance && IsCellAccessible(grid[PlayerRangedListPoint[i]])){
				nearestRangedPoint = PlayerRangedListPoint [i];
				// The distance is measured again for the chosen entry and becomes the new bar.
				// Example with all entries accessible and distances 4, 2 and 2: the bar drops to
				// 4, then to 2, and entry 2 ties entry 1 and replaces it, so entry 2 is returned.
				distance = thisCharacter.GetComponent<Character> ().currentPositionCell.DistanceFrom (PlayerRangedListPoint [i]);
			}
		}
		// The result is either the best accessible entry or, when none passed, the unchecked entry
		// 0.
		return nearestRangedPoint;
	}

	/// <summary>
	/// This works the same way as GetPlayerNearestRangedPoint but draws on
	/// PlayerRangedWarlockListPoint. It has the same rules: the list must be non-empty, ties go to
	/// the later index, and entry 0 is returned when no entry is accessible.
	/// </summary>
	public FlatHexPoint GetPlayerNearestRangedWarlockPoint(GameObject thisCharacter){
		// Example: with distances 5, 2 and 2 and entry 1 not accessible, entry 0 is taken with bar
		// 5, entry 1 is skipped, and entry 2 replaces entry 0, so entry 2 is returned.
		FlatHexPoint nearestRangedPoint = PlayerRangedWarlockListPoint [0];
		int distance = int.MaxValue;
		for(int i = 0; i < PlayerRangedWarlockListPoint.Count; i++){
			// The cell handed to IsCellAccessible comes from the grid indexer without a Contains
			// check, so every list entry must be an in-grid point. The distance test runs first,
			// and the access check is skipped for any entry farther than the current bar.
			if(thisCharacter.GetComponent<Character> ().currentPositionCell.DistanceFrom (PlayerRangedWarlockListPoint [i]) <= distance && IsCellAccessible(grid[PlayerRangedWarlockListPoint[i]])){
				nearestRangedPoint = PlayerRangedWarlockListPoint [i];
				// This distance becomes the bar that later entries must not exceed, which keeps
				// the choice moving only toward closer or equally close cells.
				distance = thisCharacter.GetComponent<Character> ().currentPositionCell.DistanceFrom (PlayerRangedWarlockListPoint [i]);
			}
		}
		return nearestRangedPoint;
	}
}
