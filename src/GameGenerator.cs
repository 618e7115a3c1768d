/*
 * Builds a hex board of sprite cells once in Awake, then re-skins it for each kind of level.
 * BuildGrid creates one cell per grid point under root and stores each cell's point and visit
 * index on its WalkableNodeCell. SetLayerOrder then gives every child cell a draw order that falls
 * as the child index rises. The easy and boss generators reset NPCs and restore every base tile
 * with a random flip. They then place lava and props, and they repeat the whole pass until
 * isPossibleToGetToEnding succeeds. SaveGameLevel writes one semicolon-joined state string per
 * child tile, and touch handlers stay subscribed while the component is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using Gamelogic.Grids;
using Gamelogic;
using System.Linq;
using HedgehogTeam.EasyTouch;
using TMPro;
using System;

public partial class GameGenerator : GridBehaviour<FlatHexPoint>
{
    private List<GameObject> NpcList = new List<GameObject>();

    bool playerCanAction = true;

	private GameManager gameManager;
	public SpriteCell cellPrefab;

    public GameObject root;

    public int width;
    public int height;

    public float SpacingX;
    public float SpacingY;

    private FlatHexGrid<SpriteCell> grid;
    private IMap3D<FlatHexPoint> map;

    public Sprite[] hexCellSprites;
    public Sprite[] bloodGroundSprites;
    public Sprite[] skeletonPropSprites;

    public GameObject Player1;
    public GameObject Player2;
    public GameObject Player3;
    public GameObject Player4;

    public Vector3 characterVecCompensator;

    public GameObject CharacterPrefab;
    private List<FlatHexPoint> PlayerPointsInRange = new List<FlatHexPoint>();
    private List<FlatHexPoint> PointsInRange = new List<FlatHexPoint>();
    private List<FlatHexPoint> PointsInWarlockRange = new List<FlatHexPoint>();
    private List<FlatHexPoint> PointsInDemonMasterRange = new List<FlatHexPoint>();

    private List<FlatHexPoint> PlayerRangedListPoint = new List<FlatHexPoint>();
    private List<FlatHexPoint> PlayerRangedWarlockListPoint = new List<FlatHexPoint>();

    private List<FlatHexPoint> PointsInDemonBoss1Range = new List<FlatHexPoint>();


    private FlatHexPoint lastPointMainSelection;
    private bool hasLastSelectionMain;

    private int currentDungeonTime  = 120;
    private bool lastCharacterCompletedAction = false;

    private bool canStartCountingDown = false;

    public FlatHexGrid<SpriteCell> GetGrid()
    {
        return grid;
    }

    public IMap3D<FlatHexPoint> GetMap()
    {
        return map;
    }

    /// <summary>
    /// Returns playerCanAction; this getter and SetPlayerCanMove are named for moving but read and
    /// write that one flag.
    /// </summary>
    public bool CanPlayerMove()
    {
        return playerCanAction;
    }

    public void SetPlayerCanMove(bool value)
    {
        this.playerCanAction = value;
    }

    private void OnEnable()
    {
        // Handlers are added on each enable and removed on disable, so switching the object off
        // and on does not stack duplicate subscriptions.
        EasyTouch.On_SimpleTap += On_SimpleTap;
        EasyTouch.On_LongTap += On_LongTap;
        EasyTouch.On_LongTapEnd += On_LongTapEnd;
    }

    private void OnDisable()
    {
        UnsubscribeEvent();
    }

    private void OnDestroy()
    {
        // Repeats the removal done in OnDisable; in C#, removing a delegate that is not subscribed
        // leaves the event unchanged, so running both removals is harmless.
        UnsubscribeEvent();
    }

    private void UnsubscribeEvent()
    {
        EasyTouch.On_SimpleTap -= On_SimpleTap;
        EasyTouch.On_LongTap -= On_LongTap;
        EasyTouch.On_LongTapEnd -= On_LongTapEnd;
    }

    void Awake()
    {
        // Needs an object tagged manager that carries a GameManager; FindGameObjectWithTag returns
        // null when none exists, and GetComponent on that null throws.
        gameManager = GameObject.FindGameObjectWithTag("manager").GetComponent<GameManager>();
		transform.position = new Vector3(0, -340, 0);
		BuildGrid();
        BuildNPCs(20);
    }

    void BuildGrid()
    {
        int count = 0;

		// Joins eight size-5 diamonds into one shape, each followed by a (0,1) translate; the grid
		// holds one SpriteCell slot per point of the result.
		grid = FlatHexGrid<SpriteCell>.BeginShape()
		   .Diamond(5).Translate(0,1)
		   .Union().Diamond(5).Translate(0, 1)
		   .Union().Diamond(5).Translate(0, 1)
           .Union().Diamond(5).Translate(0, 1)
           .Union().Diamond(5).Translate(0, 1)
           .Union().Diamond(5).Translate(0, 1)
           .Union().Diamond(5).Translate(0, 1)
           .Union().Diamond(5).Translate(0, 1)
		   .EndShape();

        // Vector2.Scale multiplies per axis, so cell dimensions (100, 80) with SpacingX 1 and
        // SpacingY 0.75 give a step of (100, 60) between cell centres.
        map = new FlatHexMap(Vector2.Scale(cellPrefab.Dimensions, new Vector2(SpacingX, SpacingY)))
            .AnchorCellCenter()
            .To3DXY();

        // count follows the grid's enumeration order, so the n-th point visited gets the name "n"
        // and numberInGrid n. The level builders fetch cells by transform.GetChild(index), which
        // relies on the children being in this same order.
        foreach (var p in grid)
        {
			SpriteCell cell = Instantiate(cellPrefab);
            Vector3 pos = map[p];

            cell.transform.parent = root.transform;
			cell.transform.localPosition = pos;
            cell.name = count.ToString();
            grid[p] = cell;

            cell.GetComponent<WalkableNodeCell>().myFlatHexPoint = p;
			cell.GetComponent<WalkableNodeCell>().numberInGrid = count;

            count++;
        }

        // Must run after every cell exists, since it walks this object's children and their tagged
        // sprites.
        SetLayerOrder();
    }

    private void SetLayerOrder()
    {
        int sortOrder = 0;
        int firstOrder = 50;
        int retval = 0;

        // Each child's base order drops by 10, starting at 50, so earlier cells draw over later
        // ones: child 0 gets 50, child 3 gets 20, and child 7 gets -20.
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            for (int j = 0; j < gameObject.transform.GetChild(i).childCount; j++)
            {
                // Offsets within one cell are hexsprite +0, pentagram and prop1 +1, bloodground
                // and prop2 +2, pentaspikes and hero_remains +3, and chest +5. For example, a
                // chest on child 3 gets 25.
                if (gameObject.transform.GetChild(i).GetChild(j).gameObject.tag == "hexsprite")
                {
                    gameObject.transform.GetChild(i).GetChild(j).gameObject.GetComponent<SpriteRenderer>().sortingOrder = firstOrder;
                }
                if (gameObject.transform.GetChild(i).GetChild(j).gameObject.tag == "bloodground")
                {
                    gameObject.transform.GetChild(i).GetChild(j).gameObject.GetComponent<SpriteRenderer>().sortingOrder = firstOrder + 2;
                }
                if (gameObject.transform.GetChild(i).GetChild(j).gameObject.tag == "pentagram")
                {
                    gameObject.transform.GetChild(i).GetChild(j).gameObject.GetComponent<SpriteRenderer>().sortingOrder = firstOrder + 1;
                }
                if (gameObject.transform.GetChild(i).GetChild(j).gameObject.tag == "pentaspikes")
                {
                    gameObject.transform.GetChild(i).GetChild(j).gameObject.GetComponent<Renderer>().sortingOrder = firstOrder + 3;
                }
                if (gameObject.transform.GetChild(i).GetChild(j).gameObject.tag == "prop1")
                {
                    gameObject.transform.GetChild(i).GetChild(j).gameObject.GetComponent<Renderer>().sortingOrder = firstOrder + 1;
                }
                if (gameObject.transform.GetChild(i).GetChild(j).gameObject.tag == "prop2")
                {
                    gameObject.transform.GetChild(i).GetChild(j).gameObject.GetComponent<Renderer>().sortingOrder = firstOrder + 2;
                }
                if (gameObject.transform.GetChild(i).GetChild(j).gameObject.tag == "hero_remains")
                {
                    gameObject.transform.GetChild(i).GetChild(j).gameObject.GetComponent<Renderer>().sortingOrder = firstOrder + 3;
                }
				if (gameObject.transform.GetChild(i).GetChild(j).gameObject.tag == "chest")
                {
					gameObject.transform.GetChild(i).GetChild(j).gameObject.GetComponent<Renderer>().sortingOrder = firstOrder + 5;
                }
            }
            sortOrder++;
            firstOrder = firstOrder - 10;
            if (sortOrder == 5 * retval + retval)
            {
                firstOrder = 50 - (10 * retval);
            }
        }
    }

    /// <summary>
    /// Returns true for even values: 4 gives true, and -3 gives false because -3 % 2 is -1.
    /// </summary>
    bool PairOrNot(int value)
    {
        return (value % 2 == 0);
    }

    public void GenerateEasyLevel()
    {
        // NPCs are reset before any tile is re-imaged, so each regeneration attempt starts from
        // the same state.
        ResetAllNPC();

        int childCounter = 0;
        foreach (Transform child in transform.GetChildren())
        {
            foreach (Transform child1 in child.GetChildren())
            {
                if (child1.tag == "hexsprite")
                {
                    // Image 0 is applied to the parent cell once for each hexsprite child, which
                    // resets every base tile before lava is placed.
                    EnableObjectWithImage(child.gameObject, 0);
                    // The integer overload of Random.Range excludes its upper bound, so it returns
                    // 0 or 1 and the tile is flipped half the time.
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        child1.gameObject.GetComponent<SpriteRenderer>().flipX = true;
                    }
                    else
                    {
                        child1.gameObject.GetComponent<SpriteRenderer>().flipX = false;
                    }
                }
            }

            childCounter++;
        }

        
        // The integer Range(2, 4) yields 2 or 3, which is the number of lava source cells.
        int[] lavaPositions = GetPositionsForLava(UnityEngine.Random.Range(2, 4));

        for (int i = 0; i < lavaPositions.Length; i++)
		{
            EnableObjectWithImage(transform.GetChild(lavaPositions[i]).gameObject, 1);
            // Each source cell is looked up through its stored point and spreads outward using the
            // arguments 3 and 1.
            ExpandTileRamifications(transform.GetChild(lavaPositions[i]).GetComponent<WalkableNodeCell>().myFlatHexPoint,3,1);
        }

        EnableObjectWithImage(transform.GetChild(81).gameObject, 2); //entrace

        GenerateProps(false);
        // A layout with no route to the ending is discarded, and the method calls itself again.
        // Each failed attempt adds a stack frame, and the earlier frame ends only after a later
        // attempt passes.
        if (!isPossibleToGetToEnding())
        {
            GenerateEasyLevel();
        }
  
    }

	public void SetEntrancePoint()
	{
        // Applies only the image-2 assignment to child 81 and leaves the rest of the board as it
        // is.
        EnableObjectWithImage(transform.GetChild(81).gameObject, 2); //entrace
	}

    public void SaveGameLevel()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // One record per child tile holds six fields in a fixed order: isLava, isEnding,
            // pentagram-of-fire flag, its timer, isChest, and isClose. Any reader must split on
            // ';' and take the fields back in this order.
            string data = transform.GetChild(i).GetComponent<WalkableNodeCell>().isLava + ";" +
                          transform.GetChild(i).GetComponent<WalkableNodeCell>().isEnding + ";" +
                          transform.GetChild(i).GetComponent<WalkableNodeCell>().GetHasPentaOfFire() + ";" +
                          transform.GetChild(i).GetComponent<WalkableNodeCell>().GetPentaOfFireTimer() + ";" +
                          transform.GetChild(i).GetComponent<WalkableNodeCell>().isChest + ";" +
                          transform.GetChild(i).GetComponent<WalkableNodeCell>().isClose;


            // The tile index is part of the tag, so tile i overwrites only its own entry in
            // game.txt on each save.
            ES2.Save(data, "game.txt?tag=saveTile" + i);
        }
    }

    /// <summary>
    /// Follows the easy-level steps but uses the boss lava position and spread methods, and it does
    /// not set child 81 to image 2.
    /// </summary>
    public void GenerateBossLevel()
    {
		ResetAllNPC();
		int childCounter = 0;
        foreach (Transform child in transform.GetChildren())
        {
            foreach (Transform child1 in child.GetChildren())
            {
                if (child1.tag == "hexsprite")
                {
                    EnableObjectWithImage(child.gameObject, 0);
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        child1.gameObject.GetComponent<SpriteRenderer>().flipX = true;
                    }
                    else
                    {
                        child1.gameObject.GetComponent<SpriteRenderer>().flipX = false;
                    }
                }
            }


            childCounter++;
        }
        
		int[] lavaPositions = GetPositionsForLavalBoss(UnityEngine.Random.Range(2, 4));

		for (int i = 0; i < lavaPositions.Length; i++)
		{
			EnableObjectWithImage(transform.GetChild(lavaPositions[i]).gameObject, 1);
            ExpandTileRamificationsBossLevel(transform.GetChild(lavaPositions[i]).GetComponent<WalkableNodeCell>().myFlatHexPoint, 3, 1);
		}
        GenerateProps(false);

		// Same retry as the easy level: the method calls itself until isPossibleToGetToEnding
		// returns true.
		if (!isPossibleToGetToEnding())
		{
			GenerateBossLevel();
		}
    }

    /// <summary>
    /// Only resets NPCs and the base tiles; it places no lava, props or entrance, and it runs no
    /// reachability check.
    /// </summary>
    private void GenerateTrainingLevel1()
	{
		ResetAllNPC();
		int childCounter = 0;
		foreach (Transform child in transform.GetChildren())
		{
			foreach (Transform child1 in child.GetChildren())
			{
				if (child1.tag == "hexsprite")
				{
					EnableObjectWithImage(child.gameObject, 0);
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						child1.gameObject.GetComponent<SpriteRenderer>().flipX = true;
					}
					else
					{
						child1.gameObject.GetComponent<SpriteRenderer>().flipX = false;
					}
				}
			}


			childCounter++;
		}
    }

	/// <summary>
	/// Starts like GenerateTrainingLevel1, then applies image 1, the image the random levels use
	/// for lava, to a fixed set of cells.
	/// </summary>
	private void GenerateTrainingLevel2()
	{
		ResetAllNPC();
		int childCounter = 0;
		foreach (Transform child in transform.GetChildren())
		{
			foreach (Transform child1 in child.GetChildren())
			{
				if (child1.tag == "hexsprite")
				{
					EnableObjectWithImage(child.gameObject, 0);
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						child1.gameObject.GetComponent<SpriteRenderer>().flipX = true;
					}
					else
					{
						child1.gameObject.GetComponent<SpriteRenderer>().flipX = false;
					}
				}
			}


			childCounter++;
		}
        // These 21 child indexes are fixed, so they depend on the cell order from BuildGrid.
        // Unlike the random levels, no spreading, props or reachability check follow.
        EnableObjectWithImage(transform.GetChild(62).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(54).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(55).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(47).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(48).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(40).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(41).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(33).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(34).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(70).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(63).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(64).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(50).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(43).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(42).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(53).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(45).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(46).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(32).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(24).gameObject, 1);
        EnableObjectWithImage(transform.GetChild(25).gameObject, 1);
    }
}
