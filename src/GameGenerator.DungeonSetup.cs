/*
 * Builds and restores a hex-grid dungeon made of child cells that each carry a WalkableNodeCell.
 * EnableObjectWithImage paints a cell as floor, lava or entrance; random root positions and the
 * recursive ramification methods spread a tile type outward while the exclusion lists keep fixed
 * cells clear. Props, hero remains and reward chests are then scattered over eligible cells. Saved
 * games come back from semicolon-separated strings stored with ES2 under the saveTile and npc
 * tags, which GetBoolFromString and GetIntFromString split by field position. The per-dungeon
 * methods build the layout first, then place the player on child 6, then spawn enemies for the
 * current level.
 */
using Gamelogic;
using Gamelogic.Grids;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class GameGenerator : GridBehaviour<FlatHexPoint>
{
	/// <summary>
	/// Decorates the already built cells. Random props come first, then the hero remains when the
	/// player died on this level, then a reward chest on fixed levels. itsLoad is true when the
	/// layout came from a save, and it only suppresses the chest step.
	/// </summary>
	private void GenerateProps(bool itsLoad)
	{
		// Stays 0 for any dungeon index other than 0, 1 or 2, so no props are placed.
		int howMuchPropsShouldGenerate = 0;
		//Dungeon 1
		if (gameManager.GetDungeonChoosen() == 0)
		{
			// Random.Range with ints excludes the maximum, so this gives 1 to 4 attempts. The
			// other dungeons give 2 to 5 and 4 to 7.
			howMuchPropsShouldGenerate = UnityEngine.Random.Range(1, 5);
		}
		//Dungeon 2
		if (gameManager.GetDungeonChoosen() == 1)
		{
			howMuchPropsShouldGenerate = UnityEngine.Random.Range(2, 6);
		}
		//Dungeon 3
		if (gameManager.GetDungeonChoosen() == 2)
		{
			howMuchPropsShouldGenerate = UnityEngine.Random.Range(4, 8);
		}

		// The counter drops on every pass, including passes that land on lava or an entrance. The
		// value is therefore a number of attempts, and fewer cells may get props.
		while (howMuchPropsShouldGenerate > 0)
		{
			int newPropPosition = UnityEngine.Random.Range(0, transform.childCount);
			if (!transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().isLava && !transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().isEntrance)
			{
				transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().Prop1.SetActive(true);
				transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().Prop1.GetComponent<SpriteRenderer>().sprite = skeletonPropSprites[UnityEngine.Random.Range(0, 5)];
				// Each coin flip picks the left or right mirrored offset inside the cell. A
				// separate flip decides the sprite's horizontal flip.
				if (UnityEngine.Random.Range(0, 2) == 0)
				{
					transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().Prop1.transform.localPosition = new Vector3(-10.5f, 23.78f, 0);
				}
				else
				{
					transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().Prop1.transform.localPosition = new Vector3(10.5f, 23.78f, 0);
				}
				if (UnityEngine.Random.Range(0, 2) == 0)
				{
					transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().Prop1.GetComponent<SpriteRenderer>().flipX = true;
				}
				else
				{
					transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().Prop1.GetComponent<SpriteRenderer>().flipX = false;
				}
				
				// This is true for results 1 and 2 out of 0 to 2, so about two cells in three also
				// get a second prop.
				if (UnityEngine.Random.Range(0, 3) != 0)
				{
					transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().Prop2.SetActive(true);
					transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().Prop2.GetComponent<SpriteRenderer>().sprite = skeletonPropSprites[UnityEngine.Random.Range(0, 5)];
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().Prop2.transform.localPosition = new Vector3(-19f, 4.7f, 0);
					}
					else
					{
						transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().Prop2.transform.localPosition = new Vector3(19f, 4.7f, 0);
					}
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().Prop2.GetComponent<SpriteRenderer>().flipX = true;
					}
					else
					{
						transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().Prop2.GetComponent<SpriteRenderer>().flipX = false;
					}
				}
			}
			howMuchPropsShouldGenerate--;
		}

		// Keeps 0 when no remains are placed. The chest check below then also excludes child 0,
		// which the name test already excludes.
		int heroPropPosition = 0;

		if (gameManager.HasDiedInTheSession() && gameManager.GetCurrentDungeonLevel() == gameManager.dungeonWhereItDied)
		{
			bool heroRemainsGenerated = false;
			// Keeps retrying random cells until one is neither lava nor an entrance. The loop only
			// ends once such a cell exists.
			while (!heroRemainsGenerated)
			{
				int newPropPosition = UnityEngine.Random.Range(0, transform.childCount);
				if (!transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().isLava && !transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().isEntrance)
				{
					transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().hero_remains.SetActive(true);
					heroRemainsGenerated = true;
					heroPropPosition = newPropPosition;
				}
			}
		}

		bool generateChest = false;
		// Chest levels are every 4th level up to 20 in dungeon 0, every 5th up to 20 in dungeon 1,
		// and every 6th up to 18 in dungeon 2. For example, level 12 gets a chest in dungeons 0
		// and 2 but not in dungeon 1.
		if (gameManager.GetDungeonChoosen() == 0)
		{
			if (gameManager.GetCurrentDungeonLevel() == 4 || gameManager.GetCurrentDungeonLevel() == 8 || gameManager.GetCurrentDungeonLevel() == 12
				|| gameManager.GetCurrentDungeonLevel() == 16 || gameManager.GetCurrentDungeonLevel() == 20)
			{
				generateChest = true;
			}
		}
		if (gameManager.GetDungeonChoosen() == 1)
		{
			if (gameManager.GetCurrentDungeonLevel() == 5 || gameManager.GetCurrentDungeonLevel() == 10 || gameManager.GetCurrentDungeonLevel() == 15
				|| gameManager.GetCurrentDungeonLevel() == 20)
			{
				generateChest = true;
			}
		}
		if (gameManager.GetDungeonChoosen() == 2)
		{
			if (gameManager.GetCurrentDungeonLevel() == 6 || gameManager.GetCurrentDungeonLevel() == 12 || gameManager.GetCurrentDungeonLevel() == 18)
			{
				generateChest = true;
			}
		}
		// A loaded layout already restores isChest and isClose from the saved tile fields in
		// BuildDungeonByIndex, so a new chest is only rolled for a fresh layout.
		if (generateChest && !itsLoad)
		{
			bool rewardChestCreatedInThisDungeonLevel = false;
			while (!rewardChestCreatedInThisDungeonLevel)
			{
				int newPropPosition = UnityEngine.Random.Range(0, transform.childCount);
				// Besides lava and entrance cells, this skips the hero-remains cell and the cells
				// named 0, 1, 5 and 6. The same four names lead both exclusion lists below.
				if (!transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().isLava && !transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().isEntrance && newPropPosition != heroPropPosition
					&& !transform.GetChild(newPropPosition).name.Equals("0") && !transform.GetChild(newPropPosition).name.Equals("1") && !transform.GetChild(newPropPosition).name.Equals("5")
					&& !transform.GetChild(newPropPosition).name.Equals("6"))
				{
					// The chest starts closed and blocks movement. Its sprite is set to the first
					// entry of the cell's chestSprites.
					transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().isChest = true;
					transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().isClose = true;
					transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().isWalkable = false;
					transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().rewardChest.SetActive(true);
					transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().rewardChest.GetComponent<SpriteRenderer>().sprite = transform.GetChild(newPropPosition).GetComponent<WalkableNodeCell>().chestSprites[0];
					rewardChestCreatedInThisDungeonLevel = true;
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds each cell that has a saved saveTile entry for its child index. Cells without an
	/// entry are left as they are.
	/// </summary>
	public void GenerateLoadedDungeon(int dungeonChoose)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			if (ES2.Exists("game.txt?tag=saveTile" + i))
			{
				string stringLoaded = ES2.Load<string>("game.txt?tag=saveTile" + i);
				BuildDungeonByIndex(stringLoaded, i);
			}
		}
		// Matches the below-23 test the level generators use for normal levels. Normal levels get
		// child 81 re-marked as an unwalkable entrance with the same sprite EnableObjectWithImage
		// uses for type 2, because the saved fields carry no entrance flag.
		if (gameManager.GetCurrentDungeonLevel() <= 22)
		{
			transform.GetChild(81).GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().sprite = hexCellSprites[4];
			transform.GetChild(81).GetComponent<WalkableNodeCell>().isWalkable = false;
			transform.GetChild(81).GetComponent<WalkableNodeCell>().isEntrance = true;
		}
		GenerateProps(true);
	}

	/// <summary>
	/// Field order in the saved string is lava, ending, pentagram-of-fire flag, its timer, chest,
	/// closed. Reset runs first so no flag from the previous layout survives for a field the string
	/// sets.
	/// </summary>
	private void BuildDungeonByIndex(string tileInformation, int index)
	{
		transform.GetChild(index).GetComponent<WalkableNodeCell>().Reset();
		transform.GetChild(index).GetComponent<WalkableNodeCell>().isLava = GetBoolFromString(tileInformation, 0);
		transform.GetChild(index).GetComponent<WalkableNodeCell>().isEnding = GetBoolFromString(tileInformation, 1);
		transform.GetChild(index).GetComponent<WalkableNodeCell>().SetPentaOfFire(GetBoolFromString(tileInformation, 2));
		transform.GetChild(index).GetComponent<WalkableNodeCell>().SetPentaOfFireTimer(GetIntFromString(tileInformation, 3));
		transform.GetChild(index).GetComponent<WalkableNodeCell>().isChest = GetBoolFromString(tileInformation, 4);
		transform.GetChild(index).GetComponent<WalkableNodeCell>().isClose = GetBoolFromString(tileInformation, 5);
		// Called last, after every flag has been assigned.
		transform.GetChild(index).GetComponent<WalkableNodeCell>().BuildTileFromInformationStored();
	}

	/// <summary>
	/// Splits on semicolons and parses one field. For "True;False;3", index 2 returns 3. A
	/// non-numeric field returns 0 because TryParse leaves the out value at 0 on failure. An index
	/// past the last field throws IndexOutOfRangeException.
	/// </summary>
	public int GetIntFromString(string infoStringToRetrieve, int indexToRetrieve)
	{
		int value = 0;
		string[] info = infoStringToRetrieve.Split(';');
		if (int.TryParse(info[indexToRetrieve], out value))
		{
			return value;
		}
		return value;
	}

	/// <summary>
	/// Only the exact text "False" yields false. Any other text, including "false" or an empty
	/// field, yields true. Values written by concatenating a C# bool produce "True" or "False",
	/// which fits this test.
	/// </summary>
	public bool GetBoolFromString(string infoStringToRetrieve, int indexToRetrieve)
	{
		string[] info = infoStringToRetrieve.Split(';');
		if (info[indexToRetrieve] == "False")
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Reset first, then the type decides the cell's look and flags. Type 0 is floor with sprite 0
	/// or 1 and no lava animation. Type 1 is unwalkable lava with sprite 2 or 3. Type 2 is an
	/// unwalkable entrance with sprite 4. Any other number leaves the cell only reset.
	/// </summary>
	private void EnableObjectWithImage(GameObject thisCell, int ObjectNumber)
	{
		thisCell.GetComponent<WalkableNodeCell>().Reset();
		switch (ObjectNumber)
		{
			case 0:
				// Range(0, 2) yields 0 or 1, so one of the first two sprites is picked at random.
				thisCell.GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().sprite = hexCellSprites[UnityEngine.Random.Range(0, 2)];
				thisCell.GetComponent<WalkableNodeCell>().ActivateLavaAnimation(false);
				break;
			case 1:
				thisCell.GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().sprite = hexCellSprites[UnityEngine.Random.Range(2, 4)];
				thisCell.GetComponent<WalkableNodeCell>().isWalkable = false;
				thisCell.GetComponent<WalkableNodeCell>().isLava = true;
				thisCell.GetComponent<WalkableNodeCell>().ActivateLavaAnimation(true);
				thisCell.GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().flipX = false;
				break;
			case 2:
				thisCell.GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().sprite = hexCellSprites[4];
				thisCell.GetComponent<WalkableNodeCell>().isWalkable = false;
				thisCell.GetComponent<WalkableNodeCell>().isEntrance = true;
				break;
		}
	}

	/// <summary>
	/// Rejection sampling over indices 0 to 86, since the upper bound of Range is exclusive.
	/// Excluded numbers are redrawn, and the same index can be returned more than once. A count of
	/// 0 returns an empty array at once.
	/// </summary>
	private int[] GetPositionsForLava(int numberOfLavaRoots)
	{
		int[] returnArray = new int[numberOfLavaRoots];
		int auxI = 0;
		while (numberOfLavaRoots > 0)
		{
			int newPosition = UnityEngine.Random.Range(0, 87);
			// These numbers match the names PointNotInExclusiveList refuses, so roots and
			// spreading avoid the same cells.
			if (newPosition != 0 && newPosition != 1 && newPosition != 5 && newPosition != 6 && newPosition != 74 && newPosition != 75 && newPosition != 80
				&& newPosition != 81 && newPosition != 82 && newPosition != 86 && newPosition != 87)
			{
				returnArray[auxI] = newPosition;
				numberOfLavaRoots--;
				auxI++;
			}
		}
		return returnArray;
	}

	/// <summary>
	/// Same sampling as GetPositionsForLava, but with the larger exclusion set that
	/// PointNotInExclusiveListForBossLevel also uses by name.
	/// </summary>
	private int[] GetPositionsForLavalBoss(int numberOfLavaRoots)
	{
		int[] returnArray = new int[numberOfLavaRoots];
		int auxI = 0;
		while (numberOfLavaRoots > 0)
		{
			int newPosition = UnityEngine.Random.Range(0, 87);
			if (newPosition != 0 && newPosition != 1 && newPosition != 5 && newPosition != 6 && newPosition != 72 && newPosition != 73 && newPosition != 74
				&& newPosition != 64 && newPosition != 65 && newPosition != 66 && newPosition != 67 && newPosition != 55 && newPosition != 56 && newPosition != 57
				&& newPosition != 58 && newPosition != 59 && newPosition != 46 && newPosition != 47 && newPosition != 48 && newPosition != 49 && newPosition != 50
				&& newPosition != 38 && newPosition != 39 && newPosition != 40 && newPosition != 41 && newPosition != 30 && newPosition != 31 && newPosition != 32)
			{
				returnArray[auxI] = newPosition;
				numberOfLavaRoots--;
				auxI++;
			}
		}
		return returnArray;
	}

	/// <summary>
	/// Depth-limited random spread. Each neighbour of the start has a 1-in-7 chance to take
	/// objectType and then spread further with one less step. With numberOfRamifications 3, tiles
	/// can reach at most three steps away. Cells may be hit more than once, and each hit resets and
	/// repaints them.
	/// </summary>
	private void ExpandTileRamifications(FlatHexPoint expandFromThisPoint, int numberOfRamifications, int objectType)
	{
		if (numberOfRamifications > 0)
		{
			var neighbors = grid.GetNeighbors(expandFromThisPoint);
			foreach (var neighbour in neighbors)
			{
				if (UnityEngine.Random.Range(0, 7) == 0 && PointNotInExclusiveList(neighbour))
				{

					EnableObjectWithImage(grid[neighbour].gameObject, objectType);
					ExpandTileRamifications(neighbour, numberOfRamifications - 1, objectType);
				}
			}
		}
	}

	/// <summary>
	/// Identical spread to ExpandTileRamifications, except that the boss exclusion list decides
	/// which neighbours may change.
	/// </summary>
	private void ExpandTileRamificationsBossLevel(FlatHexPoint expandFromThisPoint, int numberOfRamifications, int objectType)
	{
		if (numberOfRamifications > 0)
		{
			var neighbors = grid.GetNeighbors(expandFromThisPoint);
			foreach (var neighbour in neighbors)
			{
				if (UnityEngine.Random.Range(0, 7) == 0 && PointNotInExclusiveListForBossLevel(neighbour))
				{
					EnableObjectWithImage(grid[neighbour].gameObject, objectType);
					ExpandTileRamificationsBossLevel(neighbour, numberOfRamifications - 1, objectType);
				}
			}
		}
	}

	/// <summary>
	/// Compares the cell's GameObject name, not its grid coordinate. A cell is protected only when
	/// its name equals one of these numbers as text.
	/// </summary>
	private bool PointNotInExclusiveList(FlatHexPoint thisPoint)
	{
		if (grid[thisPoint].name.Equals("0") || grid[thisPoint].name.Equals("1") || grid[thisPoint].name.Equals("5") || grid[thisPoint].name.Equals("6")
			|| grid[thisPoint].name.Equals("74") || grid[thisPoint].name.Equals("75") || grid[thisPoint].name.Equals("80") || grid[thisPoint].name.Equals("81")
			|| grid[thisPoint].name.Equals("82") || grid[thisPoint].name.Equals("86") || grid[thisPoint].name.Equals("87"))
		{
			return false;
		}
		return true;
	}

	private bool PointNotInExclusiveListForBossLevel(FlatHexPoint thisPoint)
	{
		if (grid[thisPoint].name.Equals("0") || grid[thisPoint].name.Equals("1") || grid[thisPoint].name.Equals("5") || grid[thisPoint].name.Equals("6")
			|| grid[thisPoint].name.Equals("72") || grid[thisPoint].name.Equals("73") || grid[thisPoint].name.Equals("74") || grid[thisPoint].name.Equals("64")
			|| grid[thisPoint].name.Equals("65") || grid[thisPoint].name.Equals("66") || grid[thisPoint].name.Equals("67") || grid[thisPoint].name.Equals("55")
			|| grid[thisPoint].name.Equals("56") || grid[thisPoint].name.Equals("57") || grid[thisPoint].name.Equals("58") || grid[thisPoint].name.Equals("59")
			|| grid[thisPoint].name.Equals("46") || grid[thisPoint].name.Equals("47") || grid[thisPoint].name.Equals("48") || grid[thisPoint].name.Equals("49")
			|| grid[thisPoint].name.Equals("50") || grid[thisPoint].name.Equals("38") || grid[thisPoint].name.Equals("39") || grid[thisPoint].name.Equals("40")
			|| grid[thisPoint].name.Equals("41") || grid[thisPoint].name.Equals("30") || grid[thisPoint].name.Equals("31") || grid[thisPoint].name.Equals("32"))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Spawns the NPC pool at height 1500, the same spot ResetAllNPC returns them to. Every NPC
	/// starts with child 0's grid point as its position. NpcList[i] refers to the newly added
	/// object only when the list was empty before the call.
	/// </summary>
	private void BuildNPCs(int numberOfNPC)
	{
		for (int i = 0; i < numberOfNPC; i++)
		{
			NpcList.Add((GameObject)Instantiate(CharacterPrefab, new Vector3(0, 1500f, 0), Quaternion.identity));
			NpcList[i].GetComponent<Character>().currentPositionCell = transform.GetChild(0).GetComponent<WalkableNodeCell>().myFlatHexPoint;
			NpcList[i].GetComponent<Character>().isPlayer = false;
		}
	}

	/// <summary>
	/// Moves each NPC back to the pool spot and clears hasSpawn before the character's own reset.
	/// </summary>
	public void ResetAllNPC()
	{
		for (int i = 0; i < NpcList.Count; i++)
		{
			NpcList[i].GetComponent<Character>().transform.position = new Vector3(0, 1500f, 0);
			NpcList[i].GetComponent<Character>().hasSpawn = false;
			NpcList[i].GetComponent<Character>().ResetCharacter();
		}
	}

	/// <summary>
	/// Writes one string per NPC under tag npc plus its index, with seven fields in the order
	/// LoadNPC reads them. The cell is stored as numberInGrid. LoadNPC turns that number back into
	/// a position through transform.GetChild, so it must equal the cell's child index.
	/// </summary>
	public void SaveNPC()
	{
		for (int i = 0; i < NpcList.Count; i++)
		{
			string saveString = NpcList[i].GetComponent<Character>().hasSpawn + ";" + grid[NpcList[i].GetComponent<Character>().currentPositionCell].GetComponent<WalkableNodeCell>().numberInGrid + ";" + NpcList[i].GetComponent<Character>().typeOfCharacter + ";"
				+ NpcList[i].GetComponent<Character>().healthPoints + ";" + NpcList[i].GetComponent<Character>().IsStunned() + ";" + NpcList[i].GetComponent<Character>().GetStunTimer() + ";" + NpcList[i].GetComponent<Character>().GetSpawnDemonTimer();
			ES2.Save<string>(saveString, "game.txt?tag=npc" + i);
		}
	}

	/// <summary>
	/// Expects NpcList to hold as many NPCs as when SaveNPC ran. Unlike the tile loader, it loads
	/// each npc tag without an Exists check. BuildNPC is called after all fields are set.
	/// </summary>
	public void LoadNPC()
	{
		for (int i = 0; i < NpcList.Count; i++)
		{
			string loadString = ES2.Load<string>("game.txt?tag=npc" + i);
			NpcList[i].GetComponent<Character>().hasSpawn = GetBoolFromString(loadString, 0);
			NpcList[i].GetComponent<Character>().currentPositionCell = transform.GetChild(GetIntFromString(loadString, 1)).GetComponent<WalkableNodeCell>().myFlatHexPoint;
			NpcList[i].GetComponent<Character>().typeOfCharacter = GetIntFromString(loadString, 2);
			NpcList[i].GetComponent<Character>().healthPoints = GetIntFromString(loadString, 3);
			NpcList[i].GetComponent<Character>().SetIsStunned(GetBoolFromString(loadString, 4));
			NpcList[i].GetComponent<Character>().SetStunTimer(GetIntFromString(loadString, 5));
			NpcList[i].GetComponent<Character>().SetSpawnDemonTimer(GetIntFromString(loadString, 6));
			NpcList[i].GetComponent<Character>().BuildNPC();
		}
	}

	public void InsertMainPlayer()
	{
		// Stopping the player's movement and tweens first keeps an unfinished move from dragging
		// the player away from the new cell.
		CancelPreviousMove();
		// The map is looked up by child 6's local position to get its grid point. The world
		// position adds characterVecCompensator so the sprite sits on the cell.
		Player1.GetComponent<Character>().currentPositionCell = map[transform.GetChild(6).gameObject.transform.localPosition];
		Player1.transform.position = transform.GetChild(6).position + characterVecCompensator;
		Player1.GetComponent<Character>().ShowCharacter();
		// Marking child 6 occupied keeps other placements from using the player's start cell.
		transform.GetChild(6).gameObject.GetComponent<WalkableNodeCell>().isOcupied = true;
		gameManager.UpdatePlayerHealth();
	}

	/// <summary>
	/// Places the ending ray on child 57, or on child 66 when the player is already standing on 57.
	/// The chosen cell becomes the ending cell.
	/// </summary>
	public void InsertEndingRays()
	{
		gameManager.HolyLightEndingAudio.Play();
		if (Player1.GetComponent<Character>().currentPositionCell.Equals(transform.GetChild(57).GetComponent<WalkableNodeCell>().myFlatHexPoint))
		{
			transform.GetChild(66).GetComponent<WalkableNodeCell>().AngelRayWin.SetActive(true);
			transform.GetChild(66).GetComponent<WalkableNodeCell>().isEnding = true;
		} else
		{
			transform.GetChild(57).GetComponent<WalkableNodeCell>().AngelRayWin.SetActive(true);
			transform.GetChild(57).GetComponent<WalkableNodeCell>().isEnding = true;
		}
	}

	private void CancelPreviousMove()
	{
		Player1.GetComponent<Character>().StopMoving();
		// LeanTween.cancel on a GameObject cancels every tween running on that object.
		LeanTween.cancel(Player1);
	}


	public void GenerateNewMapTestOnly()
	{
		GenerateEasyLevel();
		InsertMainPlayer();
		SpawnGroupsOfEnemies(5, 1); // 1 -> Imp
		SpawnGroupsOfEnemies(3, 2); // 2 -> Zombie
		SpawnGroupsOfEnemies(2, 3); // 3 -> Black Eye
	}

	/// <summary>
	/// Levels below 23 get a normal layout; later levels get the boss layout. The brackets below do
	/// not overlap, so exactly one runs. For example, level 9 falls in 8 to 10 and gets four Imp
	/// groups and two Zombie groups. Level 0 or less falls into the first bracket.
	/// </summary>
	public void GenerateDungeon1AccordingToLevel()
	{
		int levelToBuild = gameManager.GetCurrentDungeonLevel();
		if (levelToBuild < 23)
		{
			GenerateEasyLevel();
		}
		else
		{
			GenerateBossLevel();
		}
		InsertMainPlayer();
		if (levelToBuild <= 1)
		{
			SpawnGroupsOfEnemies(3, 1); // 1 -> Imp
		}
		if (levelToBuild > 1 && levelToBuild <= 2)
		{
			SpawnGroupsOfEnemies(4, 1); // 1 -> Imp
		}
		if (levelToBuild > 2 && levelToBuild <= 4)
		{
			SpawnGroupsOfEnemies(3, 1); // 1 -> Imp
			SpawnGroupsOfEnemies(1, 2); // 2 -> Zombie
		}
		if (levelToBuild > 4 && levelToBuild <= 7)
		{
			SpawnGroupsOfEnemies(4, 1); // 1 -> Imp
			SpawnGroupsOfEnemies(1, 2); // 2 -> Zombie
		}
		if (levelToBuild > 7 && levelToBuild <= 10)
		{
			SpawnGroupsOfEnemies(4, 1); // 1 -> Imp
			SpawnGroupsOfEnemies(2, 2); // 2 -> Zombie
		}
		if (levelToBuild > 10 && levelToBuild <= 13)
		{
			SpawnGroupsOfEnemies(5, 1); // 1 -> Imp
			SpawnGroupsOfEnemies(2, 2); // 2 -> Zombie
		}
		if (levelToBuild > 13 && levelToBuild <= 16)
		{
			SpawnGroupsOfEnemies(5, 1); // 1 -> Imp
			SpawnGroupsOfEnemies(2, 2); // 2 -> Zombie
			SpawnGroupsOfEnemies(1, 3); // 3 -> Black Eye
		}
		if (levelToBuild > 16 && levelToBuild <= 19)
		{
			SpawnGroupsOfEnemies(5, 1); // 1 -> Imp
			SpawnGroupsOfEnemies(2, 2); // 2 -> Zombie
			SpawnGroupsOfEnemies(2, 3); // 3 -> Black Eye
		}
		if (levelToBuild > 19 && levelToBuild <= 22)
		{
			SpawnGroupsOfEnemies(6, 1); // 1 -> Imp
			SpawnGroupsOfEnemies(2, 2); // 2 -> Zombie
			SpawnGroupsOfEnemies(2, 3); // 3 -> Black Eye
		}
		// Boss levels place single enemies on fixed cells by type number instead of random groups.
		if (levelToBuild > 22)
		{
			SpawnEnemyAt(6, 74);
			SpawnEnemyAt(2, 72);	//Zombie
			SpawnEnemyAt(2, 59);	//Zombie
			SpawnEnemyAt(3, 73);	//Black Eye
			SpawnEnemyAt(3, 67);    //Black Eye
		}
	}

	/// <summary>
	/// Same structure and level brackets as GenerateDungeon1AccordingToLevel, with a heavier enemy
	/// mix and different boss-level types.
	/// </summary>
	public void GenerateDungeon2AccordingToLevel()
	{
		int levelToBuild = gameManager.GetCurrentDungeonLevel();
		if (levelToBuild < 23)
		{
			GenerateEasyLevel();
		}
		else
		{
			GenerateBossLevel();
		}
		InsertMainPlayer();
		if (levelToBuild <= 1)
		{
			SpawnGroupsOfEnemies(4, 1); // 1 -> Imp
		}
		if (levelToBuild > 1 && levelToBuild <= 2)
		{
			SpawnGroupsOfEnemies(4, 1); // 1 -> Imp
			SpawnGroupsOfEnemies(1, 2); // 2 -> Zombie
		}
		if (levelToBuild > 2 && levelToBuild <= 4)
		{
			SpawnGroupsOfEnemies(4, 1); // 1 -> Imp
			SpawnGroupsOfEnemies(2, 2); // 2 -> Zombie
		}
		if (levelToBuild > 4 && levelToBuild <= 7)
		{
			SpawnGroupsOfEnemies(3, 1); // 1 -> Imp
			SpawnGroupsOfEnemies(2, 2); // 2 -> Zombie
			SpawnGroupsOfEnemies(1, 4);	// 4 -> Devil
		}
		if (levelToBuild > 7 && levelToBuild <= 10)
		{
			SpawnGroupsOfEnemies(3, 1); // 1 -> Imp
			SpawnGroupsOfEnemies(2, 2); // 2 -> Zombie
			SpawnGroupsOfEnemies(2, 4); // 4 -> Devil
		}
		if (levelToBuild > 10 && levelToBuild <= 13)
		{
			SpawnGroupsOfEnemies(3, 2); // 2 -> Zombie
			SpawnGroupsOfEnemies(3, 4); // 4 -> Devil
			SpawnGroupsOfEnemies(1, 3); // 3 -> Black Eye
		}
		if (levelToBuild > 13 && levelToBuild <= 16)
		{
			SpawnGroupsOfEnemies(3, 2); // 2 -> Zombie
			SpawnGroupsOfEnemies(4, 4); // 4 -> Devil
			SpawnGroupsOfEnemies(1, 3); // 3 -> Black Eye
		}
		if (levelToBuild > 16 && levelToBuild <= 19)
		{
			SpawnGroupsOfEnemies(3, 2); // 2 -> Zombie
			SpawnGroupsOfEnemies(3, 4); // 4 -> Devil
			SpawnGroupsOfEnemies(1, 5); // 5 -> Fat Dude
			SpawnGroupsOfEnemies(2, 3); // 3 -> Black Eye

		}
		if (levelToBuild > 19 && levelToBuild <= 22)
		{
			SpawnGroupsOfEnemies(3, 2); // 2 -> Zombie
			SpawnGroupsOfEnemies(3, 4); // 4 -> Devil
			SpawnGroupsOfEnemies(2, 5); // 5 -> Fat Dude
			SpawnGroupsOfEnemies(2, 3); // 3 -> Black Eye
		}
		if (levelToBuild > 22)
		{
			SpawnEnemyAt(7, 74);
			SpawnEnemyAt(4, 72);
			SpawnEnemyAt(4, 59);
			SpawnEnemyAt(4, 73);
			SpawnEnemyAt(4, 67);
		}
	}

	/// <summary>
	/// Same brackets again, but every level starts with a Black Eye and a Devil group. Level 20,
	/// for instance, gets eight Imp groups among five spawn calls.
	/// </summary>
	public void GenerateDungeon3AccordingToLevel()
	{
		int levelToBuild = gameManager.GetCurrentDungeonLevel();
		if (levelToBuild < 23)
		{
			GenerateEasyLevel();
		}
		else
		{
			GenerateBossLevel();
		}
		InsertMainPlayer();
		if (levelToBuild <= 1)
		{
			SpawnGroupsOfEnemies(1, 3); // 3 -> Black Eye
			SpawnGroupsOfEnemies(1, 4); // 4 -> Devil
		}
		if (levelToBuild > 1 && levelToBuild <= 2)
		{
			SpawnGroupsOfEnemies(1, 3); // 3 -> Black Eye
			SpawnGroupsOfEnemies(1, 4); // 4 -> Devil
			SpawnGroupsOfEnemies(2, 1); // 1 -> Imp
		}
		if (levelToBuild > 2 && levelToBuild <= 4)
		{
			SpawnGroupsOfEnemies(1, 3); // 3 -> Black Eye
			SpawnGroupsOfEnemies(1, 4); // 4 -> Devil
			SpawnGroupsOfEnemies(4, 1); // 1 -> Imp
		}
		if (levelToBuild > 4 && levelToBuild <= 7)
		{
			SpawnGroupsOfEnemies(1, 3); // 3 -> Black Eye
			SpawnGroupsOfEnemies(1, 4); // 4 -> Devil
			SpawnGroupsOfEnemies(4, 1); // 1 -> Imp
			SpawnGroupsOfEnemies(1, 2); // 2 -> Zombie
		}
		if (levelToBuild > 7 && levelToBuild <= 10)
		{
			SpawnGroupsOfEnemies(1, 3); // 3 -> Black Eye
			SpawnGroupsOfEnemies(1, 4); // 4 -> Devil
			SpawnGroupsOfEnemies(4, 1); // 1 -> Imp
			SpawnGroupsOfEnemies(2, 2); // 2 -> Zombie
		}
		if (levelToBuild > 10 && levelToBuild <= 13)
		{
			SpawnGroupsOfEnemies(1, 3); // 3 -> Black Eye
			SpawnGroupsOfEnemies(2, 4); // 4 -> Devil
			SpawnGroupsOfEnemies(2, 1); // 1 -> Imp
			SpawnGroupsOfEnemies(2, 2); // 2 -> Zombie
		}
		if (levelToBuild > 13 && levelToBuild <= 16)
		{
			SpawnGroupsOfEnemies(1, 3); // 3 -> Black Eye
			SpawnGroupsOfEnemies(2, 4); // 4 -> Devil
			SpawnGroupsOfEnemies(2, 1); // 1 -> Imp
			SpawnGroupsOfEnemies(2, 2); // 2 -> Zombie
			SpawnGroupsOfEnemies(1, 5); // 5 -> Fat Dude
		}
		if (levelToBuild > 16 && levelToBuild <= 19)
		{
			SpawnGroupsOfEnemies(2, 3); // 3 -> Black Eye
			SpawnGroupsOfEnemies(2, 4); // 4 -> Devil
			SpawnGroupsOfEnemies(5, 1); // 1 -> Imp
			SpawnGroupsOfEnemies(2, 2); // 2 -> Zombie
			SpawnGroupsOfEnemies(2, 5); // 5 -> Fat Dude
		}
		if (levelToBuild > 19 && levelToBuild <= 22)
		{
			SpawnGroupsOfEnemies(2, 3); // 3 -> Black Eye
			SpawnGroupsOfEnemies(2, 4); // 4 -> Devil
			SpawnGroupsOfEnemies(8, 1); // 1 -> Imp
			SpawnGroupsOfEnemies(2, 2); // 2 -> Zombie
			SpawnGroupsOfEnemies(2, 5); // 5 -> Fat Dude
		}
		if (levelToBuild > 22)
		{
			SpawnEnemyAt(8, 74);
			SpawnEnemyAt(3, 72);
			SpawnEnemyAt(3, 59);
			SpawnEnemyAt(4, 73);
			SpawnEnemyAt(4, 67);
		}
	}

	/// <summary>
	/// Only 0 and 1 build a training layout with dummies on fixed cells. Any other value skips both
	/// and only places the player.
	/// </summary>
	public void GenerateTrainingDungeon(int trainingDungeonChoosen)
	{
		if (trainingDungeonChoosen == 0)
		{
			GenerateTrainingLevel1();
			SpawnEnemyAt(TypeOfCharacter.Dummy, 28);
			SpawnEnemyAt(TypeOfCharacter.Dummy, 15);
			SpawnEnemyAt(TypeOfCharacter.Dummy, 56);
			SpawnEnemyAt(TypeOfCharacter.Dummy, 49);
		}
		if (trainingDungeonChoosen == 1)
		{
			GenerateTrainingLevel2();
			SpawnEnemyAt(TypeOfCharacter.Dummy, 27);
			SpawnEnemyAt(TypeOfCharacter.Dummy, 9);
		}
		// Runs after the layout and dummies, so the player is placed on a grid that is already
		// built.
		InsertMainPlayer();
	}
}
