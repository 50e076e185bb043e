/*
 * Runs one match-3 board level: it builds a grid of Block objects sized by Size, places Locker
 * obstacles from the lockMap strings, and shows task counters and three FlyStar objects. A tap
 * goes through CheckTiles, which flood-fills same-named neighbours into Choosed, damages lockers
 * beside the tapped cell, applies bonuses and item pickups, chains bomb blasts into bombTest,
 * picks which fall-line blocks will drop out, and runs block actions. NextStep then advances the
 * step counters, runs each block's step logic, drops those fall-line blocks, compacts the grid
 * toward the drain edge and refills empty cells. The board state is static (Map, LockMap, Choosed,
 * Move, Steps, it), so other components can read and change it. Awake must run before Start,
 * because CreateTile reads the tasks that Awake sets up. FixedUpdate checks the tasks on every
 * tick; once every count reaches zero, a 100-tick escape countdown pays out the rewards, opens the
 * result menu and destroys the board.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Match3 : MonoBehaviour
{
	#region VAR

	/// <summary>
	/// Quest level number, used to read saved stars in Start and to raise the stored progress under
	/// QUESTNAME on a win.
	/// </summary>
	public static int QUESTNUM;

	/// <summary>
	/// Board grid indexed [x, y]; a cell is null only between a block leaving and
	/// FallTiles/MakeNewTiles refilling it.
	/// </summary>
	public static Block[,] Map;
    /// <summary>
    /// True for cells highlighted by SelectCheckTiles; ResetCursors clears it.
    /// </summary>
    public static bool[,] MapSelect;
	/// <summary>
	/// Spawn pool; GetRandomTask matches task names against these prefabs, and Blocks[0] is the
	/// fallback when CreateTile ends with no candidate.
	/// </summary>
	public Block[] Blocks;
	/// <summary>
	/// Per-cell match power written by the flood fill; a value above 0 marks a matched cell. It is
	/// rebuilt on every CheckTiles and SelectCheckTiles call.
	/// </summary>
	public static int[,] Choosed;
	/// <summary>
	/// Number of blasts covering each cell, rebuilt by CheckExplosives and JustNext; NewFallTest
	/// leaves out cells with a value above 0.
	/// </summary>
	static int[,] bombTest;
	/// <summary>
	/// Blocks on FallLine that NextStep will drop out of the board; DoNotFallThatBlock removes
	/// entries from it.
	/// </summary>
	public static Block[] fallTest;
	/// <summary>
	/// The tapped cell; every flood-fill step compares neighbours with this cell's block name, not
	/// with the current cell's.
	/// </summary>
	Vector2Int UseTile;

	public static Match3 it;

    /// <summary>
    /// Grid width and height in cells; every array here is sized from it.
    /// </summary>
    public Vector2Int Size = new Vector2Int(6, 4);
    /// <summary>
    /// Unit drain direction set by ChangeMove; NextStep scales it by 0.05 as the drop velocity.
    /// </summary>
    public static Vector2Int Move;
    /// <summary>
    /// Row or column at the drain edge: row 0 when draining down or frozen, top row when up, column
    /// 0 when left, last column when right.
    /// </summary>
    int FallLine;

    /// <summary>
    /// Drain mode: 1 up, 2 left, 3 right, -1 frozen, any other value down. While frozen no fall
    /// line drops, but FallTiles still compacts downward.
    /// </summary>
    public int MoveMod;
    /// <summary>
    /// Mode restored by NextStep when timeStop runs out.
    /// </summary>
    [HideInInspector] public int oldMoveMod;

    /// <summary>
    /// Remaining frozen steps; NextStep counts it down.
    /// </summary>
    [HideInInspector] public int timeStop = 0;
    /// <summary>
    /// Number of steps the board stays frozen at the start, applied in Awake through StopTime.
    /// </summary>
    public int WaitOnStart = 2;

    /// <summary>
    /// Board shift used by the border, the mask and the bomb markers.
    /// </summary>
    public Vector2 Offset;
    /// <summary>
    /// Position of BackTrans captured when the escape begins, then reapplied on every tick so it
    /// stays still.
    /// </summary>
    Vector3 BackPos;

    // Progress
    public static int EscapeTimer = 0;
    public static int EscapeDir = 1;
    public static int Steps = 0;
    public static int HPPlus = 0;
    public static int EnPlus = 0;
    /// <summary>
    /// Stays empty until the first win; AllCompleteTasks uses it to run its win setup only once.
    /// </summary>
    public static string ResultMode;
    public static string ResultText;

    // Tasks
    public GameObject TaskBoss;
    /// <summary>
    /// Each entry's obj name is matched against block names; num is the remaining count, timer
    /// blocks respawn picks, and type is def, step, lock or okay.
    /// </summary>
    public TaskClass[] Tasks;
    [HideInInspector] public Animation TaskBossAnim;
    public static GameObject GoldGO;
	/// <summary>
	/// Marker that follows Cursor2Target; parked at -100 when there is no target.
	/// </summary>
	public static Transform Cursor2;
	/// <summary>
	/// Shows the sprite of the tool the target block needs.
	/// </summary>
	public static SpriteRenderer CursorNeed;
    public static Block Cursor2Target;
    /// <summary>
    /// Key into Game.I where quest progress is stored; empty skips saving.
    /// </summary>
    public static string QUESTNAME = string.Empty;

    // Interface
    public GameObject ExitButton;
    public Transform BackTrans;
    [HideInInspector] public TMP_Text ProgressText;
    [HideInInspector] public TMP_Text NeedText;

    /// <summary>
    /// Optional Code component on the same object; NextStep feeds it the step totals.
    /// </summary>
    [HideInInspector] public Code CodeWork;

    // BACKGR
    public GameObject Background;

    // Lockers
    public string[] lockMap;
    /// <summary>
    /// Locker per cell or null. A locked cell stops the flood fill and cannot receive a swap.
    /// </summary>
    public static Locker[,] LockMap;

    // Curtains
    public static Animator Curtains;
    [HideInInspector] public FlyStar Star1;
    [HideInInspector] public FlyStar Star2;
    [HideInInspector] public FlyStar Star3;
    public float StarMult = 1f;

    /// <summary>
    /// Per-prefab override of the spawn chance, matched by prefab reference in TestOtherChance.
    /// </summary>
    public ItemClass[] OtherChance;

    /// <summary>
    /// Incremented once for each cell the flood fill takes from a real tap.
    /// </summary>
    public static int BlockCount;
    public static int ExpCount;
    public static bool NeedTrigger;
    /// <summary>
    /// Remaining count of the step task, passed to CodeWork every step.
    /// </summary>
    int StepsForCheck = 0;

    /// <summary>
    /// The single help overlay; HelpInit replaces it.
    /// </summary>
    [HideInInspector] GameObject HelpObject;
    #endregion

    #region standart
    void Awake()
    {
        // Set first, because the code below and other components reach the board through it.
        it = this;
        ResultMode = string.Empty;
        HeroFX.it.oldSteps = -111;
        // Lost Callbacks
        Block.MakeChange = null;
        Block.DragBlock = null;
        Block.PreDrag = null;

        // The inspector mode is applied first, so StopTime saves it as oldMoveMod. Example:
        // MoveMod 0 and WaitOnStart 2 give mode -1 for two NextStep calls, then mode 0 again.
        ChangeMove(MoveMod);
        StopTime(WaitOnStart);
        EscapeTimer = 0;
        EscapeDir = 1;

        // Cursor
        Game.Last = Instantiate(Resources.Load("(Cursor2)")) as GameObject;
        Cursor2 = Game.Last.transform;
        Cursor2.parent = transform;
        Game.Last = Instantiate(Resources.Load("(CursorNeed)")) as GameObject;
        CursorNeed = Game.Last.GetComponent<SpriteRenderer>();
        CursorNeed.transform.parent = transform;
        // Parked off-screen until CheckCursor2 has a target that needs a tool.
        CursorNeed.transform.position = new Vector3(-100, -100, -100); 

        // Border - Mask
        Game.Last = Instantiate(Resources.Load("(Border)")) as GameObject;
        Game.Last.transform.parent = transform;
        Game.Last.transform.localPosition = new Vector3(-Offset.x, -Offset.y, 1.5f);
        SpriteRenderer rendSP = Game.Last.GetComponent<SpriteRenderer>();
        // Border size grows by 0.5 per cell plus a 0.25 rim; a 6 x 4 board gives 3.25 x 2.25.
        rendSP.size = new Vector2(Size.x * 0.5f + 0.25f, Size.y * 0.5f + 0.25f);

        Game.Last = Instantiate(Resources.Load("(Mask)")) as GameObject;
        Game.Last.transform.parent = transform;
        Game.Last.transform.localPosition = new Vector3(-Offset.x, -Offset.y, 1.5f);
        // For a 6 x 4 board the mask scale is (3.2 * 6.3, 2.2 * 6.3) = (20.16, 13.86).
        Game.Last.transform.localScale = new Vector2((Size.x * 0.5f + 0.2f) * 6.3f, (Size.y * 0.5f + 0.2f) * 6.3f);

        // Curtains
        Game.Last = Instantiate(Resources.Load("(Curtains)")) as GameObject;
        Game.Last.transform.parent = transform;
        Game.Last.transform.localPosition = new Vector3(0, 0, -5);
        Curtains = Game.Last.GetComponent<Animator>();
        Curtains.CrossFade("open", 0.02f);

        // Background
        if (Background)
        {
            // The prefab reference is replaced by its instance. After this, BackTrans's own sprite
            // is hidden so only the spawned background shows.
            Background = Instantiate(Background);
            Background.transform.parent = BackTrans;
            Background.transform.localPosition = new Vector3(0, -0.02f, 0);
            if (BackTrans)
            {
                SpriteRenderer spR = BackTrans.GetComponent<SpriteRenderer>();
                if (spR)
                {
                    spR.enabled = false;
                }

            }
        }

        BonusReset();
        // GetItems is emptied and then swapped for a new list, so items from an earlier level are
        // not carried over.
        HeroFX.GetItems.Clear();
        HeroFX.GetItems = new List<IdNum>();
        GoldGO = Resources.Load("[Gold]") as GameObject;

        // Must run before InitField in Start, since CreateTile reads the task names, types and
        // counts.
        TasksInit();

        CodeWork = GetComponent<Code>();
    }

    // Use this for initialization
    void Start()
    {
        // Runs in Start rather than Awake so that TasksInit has already replaced the task prefabs
        // with named instances.
        InitField();
        // EXIT
        ExitButton = Instantiate(ExitButton);
        ExitButton.SetActive(false);
        ExitButton.transform.parent = transform;
        ExitButton.transform.localPosition = new Vector3(12, 12, -2.75f);
        ExitButton.SetActive(true);

        // STARS

        Game.Last = Instantiate(Resources.Load("(Star1)")) as GameObject;
        Game.Last.transform.parent = transform;
        Game.Last.name = "Star1";
        Star1 = Game.Last.GetComponent<FlyStar>();
        Star1.Init();

        Game.Last = Instantiate(Resources.Load("(Star2)")) as GameObject;
        Game.Last.transform.parent = transform;
        Game.Last.name = "Star2";
        Star2 = Game.Last.GetComponent<FlyStar>();
        Star2.Init();

        Game.Last = Instantiate(Resources.Load("(Star4)")) as GameObject;
        Game.Last.transform.parent = transform;
        Game.Last.name = "Star3";
        Star3 = Game.Last.GetComponent<FlyStar>();
        Star3.Init();

        // x, y and z give the saved completion of Star1, Star2 and Star3 for this quest; a value
        // above 0 shows that star as already earned.
        Vector3Int _Complete = HeroFX.it.GetStars(QUESTNUM);
        if (_Complete.x > 0)
        {
            Star1.CompleteInit();
        }
        if (_Complete.y > 0)
        {
            Star2.CompleteInit();
        }
        if (_Complete.z > 0)
        {
            Star3.CompleteInit();
        }
    }

    void InitField()
    {
		// All grids are recreated for the current Size, which drops any blocks from an earlier
		// field.
		Map = new Block[Size.x, Size.y];
        LockMap = new Locker[Size.x, Size.y];
        MapSelect = new bool[Size.x, Size.y];
        for (int px = 0; px < Size.x; px++)
        {
            for (int py = 0; py < Size.y; py++)
            {
                // Map is new, so every cell is filled here, in x-major order; CreateTile's scan
                // for task blocks therefore sees only the cells made so far.
                if (!Map[px, py])
                {
                    CreateTile(px, py);
                }
				LockMap[px, py] = null;
                MapSelect[px, py] = false;
            }
        }

        // Rows beyond Size.y and characters beyond Size.x are ignored. Example: row 0 "..1" puts a
        // 2-HP locker at (2, 0) when Size.x is 3 or more. Characters the switch does not know
        // create nothing.
        if (lockMap.Length > 0)
        {
            for (int ny = 0; ny < Size.y; ny++)
            {
                if (lockMap.Length <= ny) break;
                for (int nx = 0; nx < lockMap[ny].Length; nx++)
                {
                    if (nx >= Size.x) break;
                    
                    char LChar = lockMap[ny][nx];
                    CreateLocker(LChar, nx, ny);
                }
            }
        }

        // Lights the task hints on the new blocks and clears any selection.
        SelectNTaskUpdate();
    }


    void FixedUpdate()
    {
		// Runs on every tick, so a task that reaches zero is swapped to its done icon at once, and
		// a win starts as soon as all tasks are done.
		TasksWork();

        if (EscapeTimer > 0)
        {
            // During the escape, input feedback is hidden; the exit button is destroyed once, and
            // BackPos is captured only at that moment.
            ResetCursor();
            if (ExitButton)
            {
                BackPos = BackTrans.position;
                Destroy(ExitButton);
            }
            BackTrans.position = BackPos;
            EscapeTimer--;
            // When the countdown ends, collected items and experience are applied, HP and Energy
            // end at their maximum whatever they were, the result menu opens and the board
            // destroys itself.
            if (EscapeTimer <= 0)
            {
                BonusItems();
                HeroFX.it.PlusEXP();
                HeroFX.anim.Play("idle");
                if (HeroFX.HP <= 0)
                {
                    HeroFX.HP = 1;
                }
                HeroFX.HP = HeroFX.MaxHP;
                HeroFX.Energy = HeroFX.MaxEnergy;
                print("HeroFX.HP: " + HeroFX.HP);

                Game.it.OpenMenu("ResultMenu");
                Destroy(gameObject);
            }
        }
        else
        {
            CheckCursor2();
        }
    }
    #endregion

    public void CreateTile(int x, int y)
    {
		// Becomes true if any existing cell already holds a block named like a task object; the
		// spawn then draws from the whole pool, otherwise it tries task blocks first.
		bool newTypeBlock = false;
		Block useBlock = null;
		for (int px = 0; px < Size.x; px++)
        {
			for (int py = 0; py < Size.y; py++)
            {
				for (int ts = 0; ts < Tasks.Length; ts++)
                {
					if (Map[px, py] && Tasks[ts].obj.name == Map[px, py].gameObject.name)
                    {
						newTypeBlock = true;
						break;
					}
				}
			}
			if (newTypeBlock)
            {
				break;
			}
		}

        // Up to 100 tries; each one picks a candidate and keeps it when a roll in 0.1..99.9 is at
        // or below its chance. A task pick gets 40. A pool pick gets 5 if its name is any task,
        // including one at 0, or else its OtherChance or own Chance.
        for (int i = 0; i < 100; i++)
        {
			if (newTypeBlock)
            {
                useBlock = Blocks[Random.Range(0, Blocks.Length)];
			}
            else
            {
				useBlock = GetRandomTask();
            }

            // No task block is available, so the remaining tries draw from the whole pool.
            if (useBlock == null)
            {
				newTypeBlock = true;
            }
            else
            {
                float _chanceN = 0;
                if (newTypeBlock)
				{
                    if (GetTaskCount(useBlock.gameObject.name) <= -1)
                    {
                        _chanceN = TestOtherChance(useBlock.gameObject, useBlock.Chance);
					}
					else
					{
                        _chanceN = 5;
                    }
				}
				else
				{
                    _chanceN = 40;
				}

                if (Random.Range(0.1f, 99.9f) <= _chanceN)
				{
					break;
				}
            }
        }

        // After 100 rejections the last candidate is kept anyway; Blocks[0] is used only when that
        // last candidate was null.
        if (useBlock)
        {
            NewSpawn(useBlock, x, y);
        }
        else
        {
            print("Create Default Block Zero for Correction");
            NewSpawn(Blocks[0], x, y);
        }
    }

    /// <summary>
    /// Linear search by prefab reference; the first matching entry wins, and def is returned when
    /// none matches.
    /// </summary>
    public float TestOtherChance(GameObject obj, float def)
    {
        for (int i = 0; i < OtherChance.Length; i++)
        {
            if (OtherChance[i].id == obj)
            {
                return OtherChance[i].num;
            }
        }
        return def;
    }

    void CreateLocker(char chr, int x, int y)
    {
        GameObject srcLock = null;
        int HPcnt = 1;

        // Digits '1' to '9' map to 2 to 10 HP; any other character keeps 1 HP.
        switch (chr)
        {
            case '1': HPcnt = 2; break;
            case '2': HPcnt = 3; break;
            case '3': HPcnt = 4; break;
            case '4': HPcnt = 5; break;
            case '5': HPcnt = 6; break;
            case '6': HPcnt = 7; break;
            case '7': HPcnt = 8; break;
            case '8': HPcnt = 9; break;
            case '9': HPcnt = 10; break;
        }

        // Example: '5' gives a 6-HP Locker_w5, '9' a 10-HP Locker_w9, 'w' a 1-HP Locker_w. 'r' and
        // 'm' get 1 HP.
        switch (chr)
        {
            case 'w': srcLock = Lib.OTHER("Locker_w"); break;
            case '1':
            case '2':
            case '3':
            case '4':
                srcLock = Lib.OTHER("Locker_w");
                break;
            case '5':
            case '6':
            case '7':
            case '8':
                srcLock = Lib.OTHER("Locker_w5");
                break;
            case '9':
                srcLock = Lib.OTHER("Locker_w9");
                break;
            case 'r': srcLock = Lib.OTHER("Locker_r"); break;
            case 'm': srcLock = Lib.OTHER("Locker_m"); break;
        }

        if (srcLock)
        {
            Game.Last = Instantiate(srcLock);
            // The prefab name is copied so that the name comparisons with tasks and blocks don't
            // see a clone suffix.
            Game.Last.name = srcLock.name;
            LockMap[x, y] = Game.Last.GetComponent<Locker>();
            LockMap[x, y].SetPlace(new Vector2Int(x, y));
            LockMap[x, y].Init();
            LockMap[x, y].ReHP(HPcnt);
        }
    }

    /// <summary>
    /// Order matters. Task respawn timers tick first. CheckExplosives then zeroes Choosed on
    /// blasted cells so Match3BaseFunctions skips them. NewFallTest needs the fresh bombTest.
    /// Lockers are damaged only around the tapped cell, not around the whole matched group.
    /// </summary>
    public void CheckTiles(Vector2Int vector, bool _noCombo, int pow = 1)
    {
        LastTaskBlockWork();
        UseTile = vector;
        Choosed = new int[Size.x, Size.y];
        CheckMatch3(UseTile.x, UseTile.y, _noCombo, pow);
        CheckLockers(UseTile.x, UseTile.y, "near");
        GetItemFunction();
        CheckExplosives();
        NewFallTest();
        Match3BaseFunctions();
    }

    /// <summary>
    /// Does nothing while frozen (-1). Example: mode 0 copies the bottom row, and mode 3 copies
    /// column Size.x-1. A cell hit by a blast gets null, so that block stays put. bombTest must
    /// already exist.
    /// </summary>
    public void NewFallTest()
    {
        if (MoveMod != -1)
        {
            if (Move.y != 0)
            {
                fallTest = new Block[Size.x];
                for (int s = 0; s < Size.x; s++)
                {
                    if (bombTest[s, FallLine] <= 0)
                    {
                        fallTest[s] = Map[s, FallLine];
                    }
                    else
                    {
                        fallTest[s] = null;
                    }
                }
            }
            else
            {
                fallTest = new Block[Size.y];
                for (int s = 0; s < Size.y; s++)
                {
                    if (bombTest[FallLine, s] <= 0)
                    {
                        fallTest[s] = Map[FallLine, s];
                    }
                    else
                    {
                        fallTest[s] = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Recursive four-way flood fill. It stops at locked and visited cells, and writes pow into
    /// each cell it takes. Example: tapping red (0,0), with red at (1,0) and (1,1), marks three
    /// cells and adds 3 to BlockCount. With _noCombo only the tapped cell is marked. The tapped
    /// cell must hold a block.
    /// </summary>
    void CheckMatch3(int x, int y, bool _noCombo, int pow = 1, bool _noBlockCount = false)
    {
        if (LockMap[x, y]) return;
        if (Choosed[x, y] > 0) return;
        Choosed[x, y] += pow;
        
        if (!_noBlockCount)
        {
            BlockCount++;
        }
        
        if (_noCombo) return;

        if (x > 0)
        {
            if (Map[x - 1, y])
            {
                if (Map[UseTile.x, UseTile.y].name == Map[x - 1, y].name)
                {
                    CheckMatch3(x - 1, y, _noCombo, pow, _noBlockCount);
                }
            }
        }
        if (x < Size.x - 1)
        {
            if (Map[x + 1, y])
            {
                if (Map[UseTile.x, UseTile.y].name == Map[x + 1, y].name)
                {
                    CheckMatch3(x + 1, y, _noCombo, pow, _noBlockCount);
                }
            }
        }

        if (y > 0)
        {
            if (Map[x, y - 1])
            {
                if (Map[UseTile.x, UseTile.y].name == Map[x, y - 1].name)
                {
                    CheckMatch3(x, y - 1, _noCombo, pow, _noBlockCount);
                }
            }
        }
        if (y < Size.y - 1)
        {
            if (Map[x, y + 1])
            {
                if (Map[UseTile.x, UseTile.y].name == Map[x, y + 1].name)
                {
                    CheckMatch3(x, y + 1, _noCombo, pow, _noBlockCount);
                }
            }
        }
    }

    /// <summary>
    /// Only the four orthogonal neighbours of (x, y) get CrushHP; diagonals and the cell itself are
    /// untouched.
    /// </summary>
    public void CheckLockers(int x, int y, string _mode)
    {
        if (x > 0)
        {
            if (LockMap[x - 1, y])
            {
                LockMap[x - 1, y].CrushHP(_mode);
            }
        }
        if (x < Size.x - 1)
        {
            if (LockMap[x + 1, y])
            {
                LockMap[x + 1, y].CrushHP(_mode);
            }
        }

        if (y > 0)
        {
            if (LockMap[x, y - 1])
            {
                LockMap[x, y - 1].CrushHP(_mode);
            }
        }
        if (y < Size.y - 1)
        {
            if (LockMap[x, y + 1])
            {
                LockMap[x, y + 1].CrushHP(_mode);
            }
        }
    }

    /// <summary>
    /// Scans x-major. The first matched cell alone gets CheckBonus. CheckGetItem runs on the
    /// matched cells in order until one returns true, and then the scan stops.
    /// </summary>
    void GetItemFunction()
    {
        bool _useBonus = false;
        for (int px = 0; px < Size.x; px++)
        {
            for (int py = 0; py < Size.y; py++)
            {
                if (Choosed[px, py] > 0)
                {
                    if (!_useBonus)
                    {
                        _useBonus = true;
                        Map[px, py].CheckBonus();
                    }
                    if (Map[px, py].CheckGetItem())
                    {
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Passes each matched cell's power to its block; cells cleared by CheckExplosives are 0 by now
    /// and skipped.
    /// </summary>
    void Match3BaseFunctions()
    {
        int px = 0;
        int py = 0;
        for (px = 0; px < Size.x; px++)
        {
            for (py = 0; py < Size.y; py++)
            {
                if (Choosed[px, py] > 0)
                {
                    Map[px, py].CheckAction(Choosed[px, py]);
                }
            }
        }
    }

    /// <summary>
    /// Clears every reference to bl, so NextStep will not drop it from the fall line.
    /// </summary>
    public void DoNotFallThatBlock(Block bl)
    {
        if (fallTest == null) return;
        if (fallTest.Length == 0) return;

        for (int fi = 0; fi < fallTest.Length; fi++)
        {
            if (fallTest[fi] == bl)
            {
                fallTest[fi] = null;
            }
        }
    }

    public void CheckStars(Vector2Int _place)
    {
        Star1.TouchWork(_place);
        Star2.TouchWork(_place);
        Star3.TouchWork(_place);
    }

    /// <summary>
    /// All three flags are cleared first, so passing false simply deselects them all.
    /// </summary>
    public void SelectStars(Vector2Int _place, bool _select)
    {
        Star1.isSelected = false;
        Star2.isSelected = false;
        Star3.isSelected = false;
        if (_select)
        {
            if (Star1.Place == _place)
            {
                Star1.isSelected = true;
            }
            if (Star2.Place == _place)
            {
                Star2.isSelected = true;
            }
            if (Star3.Place == _place)
            {
                Star3.isSelected = true;
            }
        }
    }

    /// <summary>
    /// isStep is false for JustNext, so the step task is not decremented on turns without a tap.
    /// </summary>
    public void NextStep(bool isStep = true)
    {
        Steps++;
        Star1.StepWork();
        Star2.StepWork();
        Star3.StepWork();

        if (isStep)
        {
            MakeStep();
        }

        if (CodeWork)
        {
            CodeWork.WorkIt(Steps, StepsForCheck);
        }
        
        // First pass: each block runs its step logic once.
        for (int px = 0; px < Size.x; px = px + 1)
        {
            for (int py = 0; py < Size.y; py = py + 1)
            {
                if (Map[px, py] != null)
                {
                    Map[px, py].CheckStep();
                }
            }
        }

        // Up to five extra passes rerun step logic on OnAI blocks whose Step still differs from
        // Steps after the first pass, and log each rerun.
        for (int i = 0; i < 5; i = i + 1)
        {
            for (int px = 0; px < Size.x; px = px + 1)
            {
                for (int py = 0; py < Size.y; py = py + 1)
                {
                    if (Map[px, py] != null && Map[px, py].OnAI && Map[px, py].Step != Steps)
                    {
                        Map[px, py].CheckStep();
                        if (Map[px, py] != null)
                        {
                            print("(!!!) >>" + i + "<< Check Correction: " + Map[px, py].gameObject.name + " " + px + " " + py + " "  + Map[px, py].Step + " " + Map[px, py].OnAI);
                        }
                    }
                }
            }
        }

		if (MoveMod != -1)
        {
		    // An entry is skipped when Map no longer holds that block at its Place, because it
		    // moved or was replaced during the step logic. fallTest must have been filled earlier,
		    // since it is read without a null check.
		    for (int fi = 0; fi < fallTest.Length; fi++)
            {
                if (fallTest[fi] != null)
                {
                    Vector2Int fV = fallTest[fi].Place;
				    if (fallTest[fi] != Map[fV.x, fV.y])
                    {
                        continue;
                    }
                    Map[fV.x, fV.y].ExpPlus = 0;
                    Map[fV.x, fV.y].MakeFall("fall", new Vector2(Move.x * 0.05f, Move.y * 0.05f), 0, 0);
                }
            }
		}

        FallTiles();

        // The freeze ends after the drop check. Example: StopTime(2) keeps the fall line in place
        // for two NextStep calls, and the third call drops again.
        if (timeStop > 0)
        {
            timeStop--;
            if (timeStop <= 0)
            {
                ChangeMove(oldMoveMod);
            }
        }

		// Any child block not falling and absent from Map is logged and sent through Faller. This
		// takes blocks times cells comparisons.
		Block[] blocks = GetComponentsInChildren<Block>();
		foreach (Block b in blocks)
        {
			if (b.fallMode == string.Empty)
            {
				bool _noPointBlock = true;
				for (int pickx = 0; pickx < Size.x; pickx++)
                {
					for (int picky = 0; picky < Size.y; picky++)
                    {
						if (Map[pickx, picky] == b)
                        {
							_noPointBlock = false;
							break;
						}
					}
					if (!_noPointBlock)
                    {
						break;
					}
				}
				if (_noPointBlock)
                {
					print("*** WARNING WRONG ERROR BLOCK (!!!) *** : " + b.gameObject.name + " " + b.Step + " " + b.OnAI + " " + b.fallMode);
					b.Faller();
				}
			}
		}

        // Switches on OnAI for any block still lacking it, including this step's spawns, so they
        // join step logic from the next step.
        for (int px = 0; px < Size.x; px = px + 1)
        {
            for (int py = 0; py < Size.y; py = py + 1)
            {
                if (Map[px, py] && !Map[px, py].OnAI)
                {
                    Map[px, py].OnAI = true;
                }
            }
        }
    }

	/// <summary>
	/// A turn without a tap: an empty bombTest lets the whole fall line drop, the step task is not
	/// decremented, and Energy and EnPlus each drop by 1.
	/// </summary>
	public void JustNext()
    {
        bombTest = new int[Size.x, Size.y];
        NewFallTest();
		NextStep(false);
        HeroFX.Energy--;
        EnPlus--;
    }

	/// <summary>
	/// Blast areas are gathered first. Markers are spawned next, and only then are hit cells
	/// unmatched and damaged, so the hit counts are final before CheckHit runs.
	/// </summary>
	void CheckExplosives()
    {
        bombTest = new int[Size.x, Size.y];
		
		int px = 0;
        int py = 0;
        for (px = 0; px < Size.x; px++)
        {
            for (py = 0; py < Size.y; py++)
            {
                if (!LockMap[px, py] && Choosed[px, py] > 0)
                {
                    Vector2Int explSide = Map[px, py].CheckBomb();
                    if (explSide != Vector2Int.zero)
                    {
                        CheckBomb(Map[px, py].Place, explSide);
                    }
                }
            }
        }
		
		// Centers the grid on the origin. Example: 6 x 4 with zero Offset gives (2.5, 1.5), so
		// cell (0, 0) sits at (-2.5, -1.5).
		Vector2 _MathOffset = new Vector2(Size.x * 0.5f - 0.5f + Offset.x, Size.y * 0.5f - 0.5f + Offset.y);
		
        for (px = 0; px < Size.x; px++)
        {
            for (py = 0; py < Size.y; py++)
            {
                if (bombTest[px, py] > 0)
                {
                    Game.Last = Instantiate(Resources.Load("(ShowBomb)") as GameObject);
                    Game.Last.name = "(ShowBomb)";
                    Game.Last.transform.parent = transform;
                    // z rises with px - py plus a small random jitter, which sets the draw order
                    // of overlapping markers.
                    Game.Last.transform.localPosition = new Vector3(px - _MathOffset.x, py - _MathOffset.y, (px - py) * 0.1f + Random.Range(0f, 0.025f));
                }
            }
        }

        for (px = 0; px < Size.x; px++)
        {
            for (py = 0; py < Size.y; py++)
            {
                if (bombTest[px, py] > 0 && !LockMap[px, py])
                {
                    // A blasted cell leaves the match set so its block gets CheckHit with the
                    // blast count instead of CheckAction.
                    Choosed[px, py] = 0;
                    Map[px, py].CheckHit(bombTest[px, py]);
                }
            }
        }
    }

    /// <summary>
    /// Covers the rectangle pos ± vec2, clipped to the board, including the bomb's own cell.
    /// Example: vec2 (1, 0) at (2, 1) hits (1,1), (2,1) and (3,1). Lockers take "bomb" damage,
    /// bombs inside the area chain from their own Place, and each covered block adds 1 per blast.
    /// </summary>
    void CheckBomb(Vector2Int pos, Vector2Int vec2)
    {
        for (int px = pos.x - vec2.x; px <= pos.x + vec2.x; px++)
        {
            for (int py = pos.y - vec2.y; py <= pos.y + vec2.y; py++)
            {
                if (px < 0 || px > Size.x - 1) continue;
                if (py < 0 || py > Size.y - 1) continue;

                if (LockMap[px, py])
                {
                    LockMap[px, py].CrushHP("bomb");
                }
                else if (Map[px, py] != null)
                {
                    Vector2Int _In = Map[px, py].CheckBomb();
                    if (_In != Vector2Int.zero)
                    {
                        CheckBomb(Map[px, py].Place, _In);
                    }
                    bombTest[px, py]++;
                }
            }
        }
    }

	void FallTiles()
    {
		int px = 0;
        int py = 0;
		// Modes 1, 3 and 2 slide blocks up, right and left; -1 and every other value slide them
		// down.
		switch (MoveMod)
				{
					case 1:
						for (px = 0; px < Size.x; px++)
        				{
            				for (py = Size.y - 1; py >= 0; py--)
            				{
                				if (Map[px, py])
								{
	                				// Cells are scanned from the destination edge, and each block
	                				// moves to the first empty cell nearer that edge. Later checks
	                				// copy a null, which the if guard skips. Example, bottom-up
	                				// with mode 0: [A, null, B, null] becomes [A, B, null, null].
	                				for (int y = Size.y-1; y > py; y--)
    				            	{
        	        					if (Map[px, y] == null)
										{
											Map[px, y] = Map[px, py];
                        					Map[px, py] = null;
											if (Map[px, y])
											{
                            					Map[px, y].SetPlace(new Vector2Int(px, y));
											}
                    					}
                					}
								}
            				}
        				}
						break;
					case 3:
						for (py = 0; py < Size.y; py++)
        				{
            				for (px = Size.x - 1; px >= 0; px--)
            				{
                				if (Map[px, py])
								{
	                				for (int x = Size.x-1; x > px; x--)
    				            	{
        	        					if (Map[x, py] == null)
										{
											Map[x, py] = Map[px, py];
                        					Map[px, py] = null;
											if (Map[x, py])
											{
                            					Map[x, py].SetPlace(new Vector2Int(x, py));
											}
                    					}
                					}
								}
            				}
        				}
						break;
					case 2:
						for (py = 0; py < Size.y; py++)
        				{
            				for (px = 0; px < Size.x; px++)
            				{
                				if (Map[px, py])
								{
	                				for (int x = 0; x < px; x++)
    				            	{
        	        					if (Map[x, py] == null)
										{
											Map[x, py] = Map[px, py];
                        					Map[px, py] = null;
											if (Map[x, py])
											{
                            					Map[x, py].SetPlace(new Vector2Int(x, py));
											}
                    					}
                					}
								}
            				}
        				}
						break;

					default:
						for (px = 0; px < Size.x; px++)
        				{
            				for (py = 0; py < Size.y; py++)
            				{
                				if (Map[px, py])
								{
	                				for (int y = 0; y < py; y++)
    				            	{
        	        					if (Map[px, y] == null)
										{
											Map[px, y] = Map[px, py];
                        					Map[px, py] = null;

											if (Map[px, y])
											{
                            					Map[px, y].SetPlace(new Vector2Int(px, y));
											}
                    					}
                					}
								}
            				}
        				}
						break;
				}

		// Empty cells left at the far edge are refilled here.
		MakeNewTiles();
    }

    public void MakeNewTiles()
    {
        for (int px = 0; px < Size.x; px++)
        {
            for (int py = 0; py < Size.y; py++)
            {
                if (Map[px, py] == null)
                {
                    CreateTile(px, py);
                }
            }
        }

        // New blocks need their task hint set, and the selection is cleared.
        SelectNTaskUpdate();
    }
	
    public void ChangeMove(int m)
    {
        MoveMod = m;
        // Setting a real mode ends any freeze. Setting -1 keeps the timeStop count that StopTime
        // has just set.
        if (m != -1) timeStop = 0;
		switch (MoveMod)
        {
            case -1:
                Move = new Vector2Int(0, -1);
                FallLine = 0;
                break;
            case 1:
                Move = new Vector2Int(0, 1);
                FallLine = Size.y - 1;
                break;
            case 2:
                Move = new Vector2Int(-1, 0);
                FallLine = 0;
                break;
            case 3:
                Move = new Vector2Int(1, 0);
                FallLine = Size.x - 1;
                break;
            default:
                Move = new Vector2Int(0, -1);
                FallLine = 0;
                break;
        }
    }

    /// <summary>
    /// Swaps the blocks in cells A and B and pulls both forward by 2 on z. Place is written
    /// directly, without SetPlace. It refuses a locked B or the same cell. With eatIt, B's block
    /// gets NewFall("eat") and A is left empty. If A is empty, B becomes empty.
    /// </summary>
    public void ChangePlaces(Vector2Int blA, Vector2Int blB, bool eatIt = false)
    {
        if (LockMap[blB.x, blB.y]) return;
        if (blA == blB) return;

        Block bA = null;
        if (Map[blA.x, blA.y])
        {
            bA = Map[blA.x, blA.y];
            bA.Place = blB;
            bA.transform.Translate(new Vector3(0, 0, -2), Space.World);
        }
        
		Block bB = null;
        if (!eatIt)
        {
            if (Map[blB.x, blB.y])
            {
                bB = Map[blB.x, blB.y];
                bB.Place = blA;
                bB.transform.Translate(new Vector3(0, 0, -2), Space.World);
            }
        }
		else
		{
			if (Map[blB.x, blB.y])
            {
				Map[blB.x, blB.y].NewFall("eat");
            }
		}

		Map[blA.x, blA.y] = bB;
        Map[blB.x, blB.y] = bA;
    }

    public void NewSpawn(Block bl, int x, int y)
    {
        // Any block still in the cell is sent through Faller before being overwritten.
        if (Map[x, y])
        {
			Map[x, y].Faller();
        }

        Game.Last = Instantiate(bl.gameObject);
        // Named like the prefab so that name matches against tasks and other blocks keep working.
        Game.Last.name = bl.gameObject.name;

        Map[x, y] = Game.Last.GetComponent<Block>();
        Map[x, y].SetPlace(new Vector2Int(x, y));
        Map[x, y].Init();
    }

    /// <summary>
    /// Freezes the drain for n steps; n of 0 or less leaves the mode as it is. oldMoveMod is saved
    /// only when not already frozen, so nested calls keep the first real mode.
    /// </summary>
    public void StopTime(int n)
    {
        if (n <= 0) return;
        // A later call replaces the counter rather than adding to it. Example: mode 3,
        // StopTime(4), then StopTime(2) while frozen leaves timeStop 2 and oldMoveMod 3.
        timeStop = n;
        if (MoveMod != -1)
        {
            oldMoveMod = MoveMod;
            ChangeMove(-1);
        }
    }

    /// <summary>
    /// Adds each collected entry to Game.I by id, so repeated ids add up. Ids with no slot are only
    /// logged.
    /// </summary>
    public void BonusItems()
    {
        for (int i = 0; i < HeroFX.GetItems.Count; i++)
        {
            if (Game.I.ContainsKey(HeroFX.GetItems[i].id))
            {
                Game.I[HeroFX.GetItems[i].id] += HeroFX.GetItems[i].num;
                print("ITEM: " + HeroFX.GetItems[i].id + " " + Game.I[HeroFX.GetItems[i].id]);
            }
			else
			{
                print("THERE'S NO ITEM SLOT FOR: " + HeroFX.GetItems[i].id);
			}
        }
    }

    #region Tasks
    public void TasksInit()
    {
        // Vertical shift of the task column; it moves lower when a boss takes the top of the
        // panel.
        float _Correct = -0.3f;
        if (TaskBoss)
        {
            _Correct = -1.75f;
        }
        
        for (int i = 0; i < Tasks.Length; i++)
        {
            Tasks[i].type = "def";
            string _name = Tasks[i].obj.name;
            // The prefab reference in the task is replaced by a named instance parented to the
            // board.
            Tasks[i].obj = Instantiate(Tasks[i].obj);
            Tasks[i].obj.name = _name;
            Tasks[i].obj.transform.parent = transform;
            Vector3 _ScaleOri = Tasks[i].obj.transform.localScale;

            if (Tasks[i].obj.name == "(Boss)")
            {
                if (TaskBoss)
                {
                    _name = TaskBoss.name;
                    TaskBoss = Instantiate(TaskBoss);
                    TaskBoss.name = _name;
                    TaskBoss.transform.parent = transform;

                    EventFX evf = TaskBoss.GetComponent<EventFX>();
                    if (evf)
                    {
                        TaskBoss.transform.localPosition = new Vector3(5f, -0.8f, -2.5f) + evf.PosCorrect;
                    }
                    else
                    {
                        TaskBoss.transform.localPosition = new Vector3(5f, -0.8f, -2.5f);
                    }
                    Vector3 _ScF = TaskBoss.transform.localScale;
                    // x scale is negated so the boss faces the other way.
                    TaskBoss.transform.localScale = new Vector3(-_ScF.x, _ScF.y, _ScF.z);

                    TaskBossAnim = TaskBoss.GetComponent<Animation>();
                }
                else
                {
                    print("WARNING! NO BOSS HERE: " + gameObject.name);
                    // With no boss the count is set to 0, so TasksWork marks this task done on the
                    // next tick.
                    Tasks[i].num = 0;
                }
            }

            Tasks[i].obj.transform.localScale = new Vector3(_ScaleOri.x * 0.75f, _ScaleOri.y * 0.75f, _ScaleOri.z);
            // Icons stack by index. Example: 3 tasks and no boss put index 0 at y = (0 - 1.2) *
            // 0.8 - 0.3 - 0.25 = -1.51, with each next one 0.8 higher.
            Tasks[i].obj.transform.localPosition = new Vector3(4.6f, (i - Tasks.Length * 0.4f) * 0.8f + _Correct - 0.25f, -2.5f);

            if (Tasks[i].obj.name == "(Step)")
            {
                Tasks[i].type = "step";
                StepsForCheck = Tasks[i].num;
            }

            // A locker icon marks a lock task; its behaviour scripts are removed and its collider
            // disabled, so the icon is only a picture.
            Locker _Lock = Tasks[i].obj.GetComponent<Locker>();
            if (_Lock)
            {
                Tasks[i].type = "lock";
                _Lock.enabled = false;
                Destroy(_Lock);
            }

            Block _Block = Tasks[i].obj.GetComponent<Block>();
            if (_Block)
            {
                _Block.enabled = false;
                Destroy(_Block);
            }

            Collider2D _Coll = Tasks[i].obj.GetComponent<Collider2D>();
            if (_Coll)
            {
                _Coll.enabled = false;
            }

            Game.Last = Instantiate(Resources.Load("(Text2)")) as GameObject;
            Game.Last.transform.parent = Tasks[i].obj.transform;
            Game.Last.transform.localPosition = new Vector3(0.125f, 0, -0.1f);
            Tasks[i].textObj = Game.Last.GetComponent<TMP_Text>();
            Tasks[i].textObj.text = "x " + Tasks[i].num;
        }

        if (!TaskBoss)
        {
            Game.Last = Instantiate(Resources.Load("(Text3)")) as GameObject;
            Game.Last.transform.parent = transform;
            int _ly = Tasks.Length;
            // Example with 3 tasks: (3 - 1.2) * 0.8 - 0.7 = 0.74.
            Game.Last.transform.localPosition = new Vector3(4.75f, (_ly - _ly * 0.4f) * 0.8f - 0.7f, -2.5f);
            TMP_Text txtTaskTxt = Game.Last.GetComponent<TMP_Text>();
            txtTaskTxt.text = Lang.T("Tasks") + ":";
        }
    }

    /// <summary>
    /// Tasks at 0 or below are counted as done on every tick. An empty Tasks array counts as all
    /// done, which starts the win at once.
    /// </summary>
    public void TasksWork()
    {
        int _countOf = 0;
        for (int i = 0; i < Tasks.Length; i++)
        {
            if (Tasks[i].num <= 0)
            {
                // The icon is swapped only once, because afterwards its name is "(Okay)". From
                // then on, blocks with the old name no longer match this task in GetTaskCount.
                if (Tasks[i].obj.name != "(Okay)")
                {
                    Tasks[i].num = 0;
                    GameObject load_Okay = Resources.Load("(Okay)") as GameObject;
                    Vector3 oldPos = Tasks[i].obj.transform.localPosition;
                    Transform oldParent = Tasks[i].obj.transform.parent;

                    // The text is detached before the old icon is destroyed, so it survives and
                    // moves onto the new icon at the same place.
                    Tasks[i].textObj.transform.parent = null;
                    Destroy(Tasks[i].obj);
                    Tasks[i].obj = Instantiate(load_Okay);
                    Tasks[i].obj.name = load_Okay.name;
                    Tasks[i].obj.transform.parent = oldParent;
                    Tasks[i].obj.transform.localPosition = oldPos;
                    Tasks[i].textObj.transform.parent = Tasks[i].obj.transform;

                    Tasks[i].textObj.color = new Color(0.2f, 1f, 0f, 1f);

                    Tasks[i].textObj.text = Lang.T("Complete!");
                    Tasks[i].textObj.transform.localScale = Tasks[i].textObj.transform.localScale * 0.5f;
                    Tasks[i].textObj.transform.localPosition += new Vector3(-0.1f, 0, 0);
                    Tasks[i].type = "okay";
                }
                
                _countOf++;
            }
            else
            {
                Tasks[i].textObj.text = "x " + Tasks[i].num;
            }
            
        }

        if (_countOf == Tasks.Length)
        {
            AllCompleteTasks();
        }
    }

    /// <summary>
    /// Every task with that name and count above 0 is reduced, and stays clamped at 0. Example: num
    /// 2 and _num 5 give 0.
    /// </summary>
    public void TaskMinus(string _name, int _num = 1)
    {
        for (int t = 0; t < Tasks.Length; t++)
        {
            if (Tasks[t].obj.name == _name && Tasks[t].num > 0)
            {
                Tasks[t].num = Tasks[t].num - _num;
                if (Tasks[t].num < 0)
                {
                    Tasks[t].num = 0;
                }
            }
        }
    }

    /// <summary>
    /// Called once per tap from CheckTiles. A timer set by GetRandomTask to 2 or 3 keeps that task
    /// out of task picks for that many taps.
    /// </summary>
    public void LastTaskBlockWork()
    {
        for (int t = 0; t < Tasks.Length; t++)
        {
            if (Tasks[t].timer > 0)
            {
                Tasks[t].timer--;
            }
        }
    }

    /// <summary>
    /// Returns the first matching task's count, or -1 when no task has that name. CreateTile relies
    /// on -1 to tell non-task blocks apart.
    /// </summary>
    public int GetTaskCount(string _name)
    {
        for (int t = 0; t < Tasks.Length; t++)
        {
            if (Tasks[t].obj.name == _name)
            {
                return Tasks[t].num;
            }
        }
        return -1;
    }

    /// <summary>
    /// Only def tasks with count above 0 and no running timer can be picked, and the pick is
    /// uniform among them. Null is returned when no task qualifies or no pool prefab has its name.
    /// </summary>
    public Block GetRandomTask()
    {
        List<int> tsCheck = new List<int>();
        for (int t = 0; t < Tasks.Length; t++)
        {
            if (Tasks[t].type == "def")
            {
                if (Tasks[t].num > 0 && Tasks[t].timer <= 0)
                {
                    tsCheck.Add(t);
                }
            }
        }
        int RealTask = -1;

        if (tsCheck.Count > 0)
        {
            RealTask = tsCheck[Random.Range(0, tsCheck.Count)];
        }
        
        if (RealTask > -1)
        {
            for (int b = 0; b < Blocks.Length; b++)
            {
                if (Tasks[RealTask].obj.name == Blocks[b].gameObject.name)
                {
                    Tasks[RealTask].timer = Random.Range(2, 4);
                    return Blocks[b];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// While the escape runs, later calls only slide the boss right at 5 units per second. So the
    /// win setup and the quest save below run only on the first call.
    /// </summary>
    public void AllCompleteTasks()
    {
        if (EscapeTimer > 0)
        {
            if (TaskBoss)
            {
                TaskBoss.transform.localPosition += new Vector3(Time.fixedDeltaTime * 5f, 0, 0);
            }
            return;
        }
		
        if (Game.isEmpty(ResultMode))
        {
            Game.QuakeStart(70, 70);
            CheckCompleteStars();
            ResultMode = "win";
            ResultText = Lang.T("You are Winner!");
            Message.it.Run(ResultText);
            EscapeTimer = 100;
            Curtains _CurtainCode = Curtains.gameObject.GetComponent<Curtains>();
            _CurtainCode.ReColor("win", new Color(0, 0.5f, 0.1f, 1));
            Curtains.CrossFade("close", 0.02f);
            EscapeDir = -1;
        }

        if (!Game.isEmpty(QUESTNAME))
        {
		    // Stored progress only rises. If QUESTNUM is exactly one above the stored value and
		    // LastSubLevelTest is 1, that test moves to 2. The key must already exist in Game.I.
		    if (QUESTNUM > Game.I[QUESTNAME])
			{
                if (QUESTNUM - Game.I[QUESTNAME] == 1 && HeroFX.LastSubLevelTest == 1)
                {
                    HeroFX.LastSubLevelTest = 2;
                }
				Game.I[QUESTNAME] = QUESTNUM;
			}
        }

    }

    public void CheckCompleteStars()
    {
        HeroFX.it.CompleteStars = new Vector3Int(Star1.isComplete, Star2.isComplete, Star3.isComplete);
    }
    #endregion
	
	public bool FindBlock(string _name)
    {
		for (int px = 0; px < Size.x; px++)
        {
            for (int py = 0; py < Size.y; py++)
            {
                if (Map[px, py] && Map[px, py].gameObject.name == _name)
				{
					return true;
				}
            }
		}
		return false;
    }

    /// <summary>
    /// Only the first step task with a count above 0 is decremented, and StepsForCheck follows it.
    /// </summary>
    public void MakeStep()
    {
        for (int t = 0; t < Tasks.Length; t++)
        {
            if (Tasks[t].type == "step" && Tasks[t].num > 0)
            {
                Tasks[t].num--;
                StepsForCheck = Tasks[t].num;
                return;
            }
        }
    }

    public void BonusReset()
    {
        HPPlus = 0;
        EnPlus = 0;
        Steps = 0;
        HeroFX.GetEXP = 0;
        HeroFX.GetGold = 0;
        HeroFX.GetItems.Clear();
    }

    /// <summary>
    /// Called on every tick while playing, so the marker follows a moving target. The tool sprite
    /// sits up and left of it, and is parked when no tool is needed.
    /// </summary>
    public void CheckCursor2()
    {
        if (Cursor2Target)
        {
            Cursor2.position = Cursor2Target.transform.position + new Vector3(0, 0, -3.9f);

            if (!Game.isEmpty(Cursor2Target.NeedTool))
            {
                CursorNeed.transform.position = Cursor2Target.transform.position + new Vector3(-0.5f, 0.5f, -4f);
                CursorNeed.sprite = Lib.SPRITE(Cursor2Target.NeedTool);
            }
            else
            {
                CursorNeed.transform.position = new Vector3(-100, -100, -100);
            }
        }
    }

    /// <summary>
    /// Does nothing when there is no target, leaving both markers where they are.
    /// </summary>
    public void ResetCursor()
    {
        if (Cursor2Target)
        {
            Cursor2Target = null;
            Cursor2.position = new Vector3(-100, -100, -100);
            CursorNeed.transform.position = new Vector3(-100, -100, -100);
        }
    }

    /// <summary>
    /// Unlike the escape path, this restores HP and Energy without applying items or experience.
    /// </summary>
    public void DeleteIt()
    {
        HeroFX.HP = HeroFX.MaxHP;
        HeroFX.Energy = HeroFX.MaxEnergy;
        Destroy(gameObject);
    }

    /// <summary>
    /// A block shows its hint only while a task with its name still has a count above 0.
    /// </summary>
    public void SelectNTaskUpdate()
    {
        for (int px = 0; px < Size.x; px++)
        {
            for (int py = 0; py < Size.y; py++)
            {
                if (Map[px, py])
                {
                    if (GetTaskCount(Map[px, py].name) > 0)
                    {
                        Map[px, py].CursorHelp.SetActive(true);
                    }
                    else
                    {
                        Map[px, py].CursorHelp.SetActive(false);
                    }
                }
            }
        }

        ResetCursors();
    }

    public void ResetCursors()
    {
        ResetCursor();

        for (int px = 0; px < Size.x; px++)
        {
            for (int py = 0; py < Size.y; py++)
            {
                if (Map[px, py])
                {
                    MapSelect[px, py] = false;
                    Map[px, py].Cursor.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// A preview of a tap. The same flood fill runs with BlockCount left unchanged, and the matched
    /// cells get cursors. Tool-needing blocks show Select or Cancel depending on whether Game.I has
    /// that tool. Blocks without NeedTool keep their current cursor sprite.
    /// </summary>
    public void SelectCheckTiles(Vector2Int _vector, bool _noCombo)
    {
        SelectStars(_vector, true);
        UseTile = _vector;
        Choosed = new int[Size.x, Size.y];
        CheckMatch3(UseTile.x, UseTile.y, _noCombo, 1, true);

        for (int px = 0; px < Size.x; px++)
        {
            for (int py = 0; py < Size.y; py++)
            {
                if (Map[px, py])
                {
                    if (Choosed[px, py] > 0)
                    {
                        MapSelect[px, py] = true;
                        Map[px, py].Cursor.SetActive(true);

                        if (!Game.isEmpty(Map[px, py].NeedTool))
                        {
                            if (Game.I[Map[px, py].NeedTool] > 0)
                            {
                                Map[px, py].CursorRend.sprite = Lib.SPRITE("Select");
                            }
                            else
                            {
                                Map[px, py].CursorRend.sprite = Lib.SPRITE("Cancel");
                            }
                        }
                    }
                    else
                    {
                        MapSelect[px, py] = false;
                        Map[px, py].Cursor.SetActive(false);
                    }
                }
            }
        }
    }

    public void HelpInit(string _str)
    {
        // The old overlay is removed even when the new resource path loads nothing.
        if (HelpObject)
        {
            Destroy(HelpObject);
        }

        GameObject _help = Resources.Load(_str) as GameObject;
        if (_help == null) return;

        HelpObject = Instantiate(_help);
        HelpObject.name = _help.name;
        HelpObject.transform.parent = transform;
        HelpObject.transform.localPosition = new Vector3(0, 0, -2.5f);
    }
}
