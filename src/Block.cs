/*
 * Drives one tile of a match-3 board that lives in the shared Match3.Map grid. Init places the
 * tile relative to the board centre and grows it in; while fallMode is empty, FixedUpdate eases it
 * toward its cell, and once MakeFall sets a mode it plays that mode's exit motion until a 60-step
 * countdown destroys it. A click only counts on the block that is already Cursor2Target: it resets
 * the per-click counters, then CheckTiles, NextStep and CheckExpBonus run in that order. Dragging
 * moves through the static PreDrag, DragBlock and MakeChange fields, and OnMouseOver on another
 * block then swaps the two.
 */
using System.Collections.Generic;
using UnityEngine;

public class Block : MonoBehaviour
{
	#region Public var

	/// <summary>
	/// Compared against "foe" for tooltips, traps and lair AI, and against "lair" by lair AI.
	/// </summary>
	public string Type = "object";
	/// <summary>
	/// Sound name passed to Lib.SFX when a click on this block is accepted.
	/// </summary>
	public string SFX = "Block";
	/// <summary>
	/// CheckHit lowers this; the remaining value picks the damage sprite, and at 0 or below the
	/// block breaks. GoldBonus is paid only if it is still at or below 0 when falling starts.
	/// </summary>
	public int HP = 1;
	/// <summary>
	/// When true, CheckAction damages through CheckHit; when false, the block breaks at once
	/// through BreakIt.
	/// </summary>
	public bool HitByClick = true;
	public float Chance = 100f;

	/// <summary>
	/// Particle amount scale for Game.it.Parts; a non-lethal hit uses a fifth of it.
	/// </summary>
	public float PartsMulty = 1f;
	/// <summary>
	/// Spray size for particles; each exit mode scales it (0.5x for hits and gold, 2x for the boss
	/// hit).
	/// </summary>
	public Vector2 PartsSprayer = new Vector2 (0.5f, 0.5f);

	[HideInInspector]
	public Vector2Int Place;
	/// <summary>
	/// Cell of the last accepted click; only the block at this cell runs DropBomb, and
	/// CreateDropBlock compares against it.
	/// </summary>
	public static Vector2Int LastPlace;
	/// <summary>
	/// Reset to (-1,-1) on each click and set to LastPlace when a drop spawns there, so DropLoot
	/// skips a block whose Place equals it and a loot drop does not also claim the cell a bonus
	/// block filled.
	/// </summary>
	public static Vector2Int DroppedHere;

	[TextArea (3, 5)]
	public string INFO = "";

	[Header ("Bonuses and Penalties")]
	public bool EnergyMinus = true;
	public int Price = 100;

	#endregion

	#region Local var

	/// <summary>
	/// Half the grid size minus 0.5, plus Match3 Offset; subtracting it centres the grid on its
	/// parent. With Size.x 8 and Offset 0, cell 0 sits at -3.5 and cell 7 at 3.5.
	/// </summary>
	private Vector2 offset;
	private Transform trans;

	private Vector3 startScale;
	/// <summary>
	/// Starts at 10 and drops by delta*0.15 each fixed step; while positive, the scale eases from
	/// zero back to startScale.
	/// </summary>
	private float scaleTimer = 10f;

	private Transform target;
	private SpriteRenderer rend;
	/// <summary>
	/// Sprite set; Init stores the current sprite as idle, and hurt, hurt2, hurt3, hurted, crush
	/// and charge are shown only when assigned.
	/// </summary>
	public AnimBlock anim;

	/// <summary>
	/// Set when a dragged block is released; until this block's next Update clears it and turns its
	/// collider back on, OnMouseOver on any other block swaps the two places.
	/// </summary>
	public static Block MakeChange;
	/// <summary>
	/// Block under the latest mouse press; Update promotes it to DragBlock once the pointer has
	/// moved far enough.
	/// </summary>
	public static Block PreDrag;
	public static Block DragBlock;
	public static Vector2 OldMousePos;

	/// <summary>
	/// Passed to CheckTiles and SelectCheckTiles.
	/// </summary>
	public bool NoCombo;
	/// <summary>
	/// Read once through CheckBomb, which zeroes it.
	/// </summary>
	public Vector2Int BombRadius;
	/// <summary>
	/// Inventory key in Game.I; when set, a click spends one for a power-10 hit, or without one is
	/// penalised through NeedTrigger.
	/// </summary>
	public string NeedTool;

	/// <summary>
	/// Configured exit mode that BreakIt passes to MakeFall; an empty value means Faller's arc.
	/// </summary>
	public string FallMode;
	[HideInInspector]
	public string fallMode;
	/// <summary>
	/// Horizontal step for the hurt and loot modes; it starts at 0.05 and grows 1.05x or 1.125x
	/// every fixed step.
	/// </summary>
	private float speed;

	/// <summary>
	/// Velocity for the default free-fall branch; if GravityUp is zero it grows 1.1x per step.
	/// </summary>
	private Vector2 Speed;
	private Vector3 TurnSpeed;
	/// <summary>
	/// MakeFall sets it to 60 and each falling FixedUpdate lowers it; at 0 the object is destroyed,
	/// so every exit lasts at most 60 fixed steps.
	/// </summary>
	private int fallTimer;
	/// <summary>
	/// Guards one-time effects inside a fall mode, such as the hit on the hero or the hide jump.
	/// </summary>
	private bool onceFall;
	private float GravityUp;
	private float Gravity;

	/// <summary>
	/// Behaviour key for WorkAI, which acts only while OnAI is also true.
	/// </summary>
	public string AI;
	[HideInInspector]
	public bool OnAI;
	public GameObject parts;
	/// <summary>
	/// DropLoot picks one entry at random; a null entry spawns nothing.
	/// </summary>
	public GameObject[] loot;
	/// <summary>
	/// Set by CheckHit; lair AI stays idle until the block has been hit.
	/// </summary>
	private bool isHurted;

	public bool NoExpInCombo;
	/// <summary>
	/// Added to Match3.ExpCount at MakeFall time, varied by up to ±10%.
	/// </summary>
	public int ExpPlus;
	public int Attack;
	public int GoldBonus;
	private bool onceGold;

	/// <summary>
	/// Last Match3.Steps value seen, so WorkAI acts at most once per step.
	/// </summary>
	public int Step;
	/// <summary>
	/// Set on an accepted click; get2 uses it to choose between vanishing and tumbling off.
	/// </summary>
	private bool clicked;
	public bool Debug;
	/// <summary>
	/// Makes MakeFall a one-shot per block.
	/// </summary>
	private bool fallOnce;
	/// <summary>
	/// Counts AI steps: the first shows the charge sprite, and later steps act.
	/// </summary>
	private int timeAI;

	[Header ("Get Options?")]
	public string GetMode;
	public int GetOption;
	private bool ToCheckProgress;

	[HideInInspector]
	public GameObject Cursor;
	[HideInInspector]
	public SpriteRenderer CursorRend;
	[HideInInspector]
	public GameObject CursorHelp;

	#endregion

	#region Bonuses

	/// <summary>
	/// Energy change from the combo size: val = BlockCount - 2, with negatives forced to -1 and
	/// values above 1 capped at 1. So 1 block gives -1, 2 blocks 0, and 3 or more +1. With
	/// NeedTrigger, a positive value drops to 0 and then loses one more: 1 block gives -2, 3 blocks
	/// -1.
	/// </summary>
	public void CheckBonus ()
	{
		// After a loss sets EscapeTimer to 100, no further energy changes or defeat messages run.
		if (Match3.EscapeTimer > 0) {
			return;
		}

		Vector3 VEC = Vector3.zero;
		string txt = "";
		int val = 0;

		if (EnergyMinus) {
			val = -(2 - Match3.BlockCount);
			if (val < 0)
				val = -1;
			if (val > 1)
				val = 1;
			if (Match3.NeedTrigger) {
				if (val > 0) {
					val = 0;
				}
				val--;
			}
			if (val < 0) {
				Game.QuakeStart (35, 35);
			}
			HeroFX.Energy = HeroFX.Energy + val;
			Match3.EnPlus += val;

			// Energy below zero ends the level with result "energy". Energy is set back to 0
			// before returning, so the later clamp and floating text are skipped.
			if (HeroFX.Energy < 0) {
				Game.QuakeStart (70, 70);
				Match3.ResultMode = "energy";
				Match3.ResultText = Lang.T ("Low Energy!");
				Message.it.Run (Match3.ResultText);
				Match3.EscapeTimer = 100;
				Match3.it.CheckCompleteStars ();
				Curtains Cur = Match3.Curtains.gameObject.GetComponent<Curtains> ();
				Cur.ReColor ("tired", new Color (1, 0.7f, 0, 1));
				Match3.Curtains.CrossFade ("close", 0.02f);
				Game.PlaySFX (Lib.SFX ("Fall"), 1, 1, false);
				HeroFX.Energy = 0;
				return;
			}
			HeroFX.Energy = Mathf.Clamp (HeroFX.Energy, 0, HeroFX.MaxEnergy);
			VEC = trans.position + new Vector3 (0, -0.5f, -1);
			Color Col = new Color (1, 0.3f, 0.1f, 1);
			// The prefix covers only zero and gains: 0 shows "-0" in yellow and +1 shows green. A
			// negative val carries its own minus sign, shown orange-red, or deeper red when a
			// missing tool caused it.
			if (val >= 0) {
				if (val == 0) {
					txt = "-";
					Col = new Color (0.85f, 0.85f, 0.25f, 1);
				} else {
					txt = "+";
					Col = new Color (0.1f, 1, 0.2f, 1);
				}
			} else {
				if (Match3.NeedTrigger)
					Col = new Color (1, 0.05f, 0.1f, 1);
			}
			Game.it.CreateText (txt + val + " " + Lang.T ("Energy"), VEC, Col,
				Random.Range (-10, 10), 0.45f);
		}
	}

	/// <summary>
	/// Experience from combo size: BlockCount - 2, halved and truncated above 1. So 3 blocks give
	/// 1, 4 give 1, 6 give 2 and 12 give 5. One- or two-block clicks add nothing, and the result is
	/// clamped to 0..100. ExpCount, reset on each click, can already hold ExpPlus from MakeFall,
	/// and the whole total is added to GetEXP and shown.
	/// </summary>
	public void CheckExpBonus ()
	{
		int val = Match3.BlockCount - 2;

		if (val > 1) {
			val = (int)(val * 0.5f);
		}

		if (NoExpInCombo)
			val = 0;

		Match3.ExpCount += Mathf.Clamp (val, 0, 100);

		if (Match3.ExpCount > 0) {
			HeroFX.GetEXP = HeroFX.GetEXP + Match3.ExpCount;
			Game.it.CreateText ("+" + Match3.ExpCount + " " + Lang.T ("EXP"),
				trans.position, new Color (1, 1, 0.1f, 1), Random.Range (-10, 10), 0.55f);
		}
	}

	#endregion

	/// <summary>
	/// Requires Place and anim to be set. The block starts ten units back along Match3.Move from
	/// its cell at zero scale; FixedUpdate then slides and grows it into place.
	/// </summary>
	public void Init ()
	{
		trans = transform;
		rend = GetComponent<SpriteRenderer> ();
		anim.idle = rend.sprite;

		offset = new Vector2 (
			(Match3.it.Size.x * 0.5f - 0.5f) + Match3.it.Offset.x,
			(Match3.it.Size.y * 0.5f - 0.5f) + Match3.it.Offset.y);
		trans.parent = Match3.it.transform;
		trans.localPosition = new Vector2 (
			(Place.x - offset.x) + (Match3.Move.x * -10),
			(Place.y - offset.y) + (Match3.Move.y * -10));
		startScale = trans.localScale;
		trans.localScale = Vector3.zero;

		fallMode = "";
		MaskOn (true);
		CursorsInit ();
	}

	void Start ()
	{

	}

	public void SetPlace (Vector2Int place)
	{
		Place = place;
	}

	/// <summary>
	/// MakeChange is cleared here on the released block's next Update, which also turns its
	/// collider back on, ending the window in which another block's OnMouseOver may swap.
	/// </summary>
	void Update ()
	{
		if (MakeChange == this) {
			MakeChange = null;
			GetComponent<Collider2D> ().enabled = true;
		}
		//Drag
		if (Game.Menus.Count > 0) {
			return;
		}
		if (!Match3.it) {
			return;
		}
		if (fallMode != "") {
			return;
		}
		// The drag test runs once per press: moving more than 0.7 world units while holding
		// promotes the block to DragBlock if energy remains, or shakes and warns otherwise.
		// PreDrag is cleared either way.
		if (PreDrag == this && !DragBlock) {
			if (Input.GetMouseButtonDown (0)) {
				OldMousePos = Game.MouseWorld;
			} else {
				if (Input.GetMouseButton (0)) {
					if (Vector2.Distance (Game.MouseWorld, OldMousePos) > 0.7f) {
						if (HeroFX.Energy > 0) {
							DragBlock = this;
							// With its own collider off, mouse events reach the block beneath the
							// dragged one.
							GetComponent<Collider2D> ().enabled = false;
						} else {
							Game.QuakeStart (70, 50);
							Game.PlaySFX (Lib.SFX ("Punch"), 1, 1, false);
							Message.it.Run (Lang.T ("No Energy To Move Blocks!"));
						}
						PreDrag = null;
						Match3.it.ResetCursors ();
					}
				}
			}
		}
		// Releasing the button ends the drag and opens the swap window through MakeChange.
		if (DragBlock == this && !Input.GetMouseButton (0) && DragBlock) {
			MakeChange = this;
			DragBlock = null;
		}
	}

	/// <summary>
	/// Runs the grid movement while fallMode is empty and the exit animation otherwise. Open menus
	/// freeze both, and blocks remove themselves once Match3 is gone.
	/// </summary>
	void FixedUpdate ()
	{
		if (Game.Menus.Count > 0) {
			return;
		}
		if (!Match3.it) {
			Destroy (this.gameObject);
			return;
		}
		if (fallMode == "") {
			TipsText ();
			// Depth rises with y and falls with x: cell (3,1) gets z 0.8 and cell (0,5) gets 1.5,
			// so blocks to the right and lower draw in front.
			Vector3 pos3 = new Vector3 ((Place.x - offset.x), (Place.y - offset.y),
				((Place.x - Place.y) * -0.1f) + 1);
			if (DragBlock == this) {
				trans.position = Vector3.Lerp (trans.position,
					new Vector3 (Game.MouseWorld.x, Game.MouseWorld.y + 0.2f, -5),
					Game.delta * 0.25f);
			} else {
				trans.localPosition = Vector3.Lerp (trans.localPosition, pos3, Game.delta * 0.15f);
			}
			if (scaleTimer > 0) {
				scaleTimer -= Game.delta * 0.15f;
				trans.localScale = Vector3.Lerp (trans.localScale, startScale, Game.delta * 0.15f);
			}
		} else {
			// Gold is paid once, at the first falling step, and only for a block broken down to HP
			// 0 or below.
			if (!onceGold) {
				onceGold = true;
				if (HP <= 0) {
					if (GoldBonus > 0) {
						HeroFX.GetGold += GoldBonus;
						Game.it.PartsCount (Match3.GoldGO, GoldBonus, trans.position, PartsSprayer * 0.5f);
					}
				}
			}
			fallTimer--;
			if (fallTimer <= 0) {
				Destroy (this.gameObject);
				return;
			}
			Vector3 DestVec;
			switch (fallMode) {
			case "toRight":
				trans.position += new Vector3 (0.5f, 0, 0);
				break;
			// With a boss task, the block flies to a point right of the camera and grows to 5x.
			// When fallTimer drops under 25, it counts one off the "(Boss)" task once and plays
			// hit feedback, and it is removed early if a boss animator exists. Without a boss it
			// falls back to sliding right.
			case "toEvent":
				if (Match3.it.TaskBoss) {
					DestVec = Camera.main.transform.position + new Vector3 (4.5f, 0, 1);
					trans.position = Vector3.MoveTowards (trans.position,
						DestVec, Time.fixedDeltaTime * 20f);
					trans.localScale = Vector3.Lerp (trans.localScale, new Vector3 (5, 5, 1), 4 * Time.fixedDeltaTime);
					if (!onceFall && fallTimer < 25) {
						onceFall = true;
						Match3.it.TaskMinus ("(Boss)", 1);
						HeroFX.HP -= Attack;
						Game.QuakeStart (70, 50);
						Game.PlaySFX (Lib.SFX ("Punch"), 1, 1, false);
						Game.it.CreateText ("" + Lang.T ("Cool!"), DestVec,
							new Color (0.1f, 0.7f, 1f, 1f), Random.Range (-15, 15), 1f);
						if (parts != null) {
							Game.it.Parts (parts, PartsMulty, trans.position, PartsSprayer * 2);
						}
						if (Match3.it.TaskBossAnim) {
							Match3.it.TaskBossAnim.Play ("hurt");
							Destroy (this.gameObject);
						}
					}
				} else {
					fallMode = "toRight";
				}
				break;
			// Both modes run left toward the hero, rising toward the hero's body for loot and
			// dropping below it for hurt, and speeding up each step. Once past the hero's x, loot
			// makes the hero jump, while hurt deals Attack damage and may end the level.
			case "hurt":
			case "loot":
				Vector3 pos = trans.position;

				if (!onceFall) {
					if (HeroFX.body) {
						if (pos.x < HeroFX.body.position.x) {
							if (parts) {
								Game.it.Parts (parts, PartsMulty, trans.position, PartsSprayer * 0.5f);
							}
							if (fallMode == "loot") {
								HeroFX.anim.Play ("jump");
								// Destroy takes effect at the end of the frame, so the code after
								// it still runs this step.
								Destroy (this.gameObject);
								return;
							} else {
								Destroy (this.gameObject);
								// A hero already at 0 HP takes no further hits.
								if (HeroFX.HP <= 0) {
									return;
								}
								Game.QuakeStart (70, 50);
								HeroFX.HP -= Attack;
								Match3.HPPlus -= Attack;
								HeroFX.it.oldSteps = -111;
								Game.PlaySFX (Lib.SFX ("Punch"), 1, 1, false);
								Vector3 posText = HeroFX.it.transform.position +
												  new Vector3 (0, 4.5f + Random.Range (-0.5f, 0.5f), -1);
								Game.it.CreateText ("-" + Attack + " " + Lang.T ("Health"),
									posText, new Color (1f, 0.1f, 0.2f, 1f), Random.Range (-5, 5), 0.45f);

								if (HeroFX.HP <= 0) {
									if (Match3.EscapeTimer > 0) {
										return;
									}
									HeroFX.anim.Play ("dead");
									Game.QuakeStart (70, 70);
									Game.PlaySFX (Lib.SFX ("Fall"), 1, 1, false);
									Match3.ResultMode = "dead";
									Match3.ResultText = Lang.T ("Low Health!");
									Message.it.Run (Match3.ResultText);
									Match3.it.CheckCompleteStars ();
									Match3.EscapeTimer = 100;
									Curtains Cur = Match3.Curtains.gameObject.GetComponent<Curtains> ();
									Cur.ReColor ("lose", new Color (0.9f, 0, 0, 1));
									Match3.Curtains.CrossFade ("close", 0.02f);
									HeroFX.HP = 0;
									return;
								} else {
									HeroFX.anim.Play ("hurt");
								}
								onceFall = true;
							}
						}
					}
				}
				if (fallMode == "loot") {
					pos.y = Mathf.Lerp (pos.y, HeroFX.body.position.y + 0.25f, Game.delta * 0.15f);
					speed *= 1.125f;
				} else {
					pos.y = Mathf.Lerp (pos.y, HeroFX.body.position.y - 0.25f, Game.delta * 0.15f);
					speed *= 1.05f;
				}
				pos.x -= speed;
				trans.position = pos;
				break;
			// Sprays particles one unit behind the block once, then parks it far off-screen until
			// fallTimer destroys it.
			case "hide":
			case "get":
				if (!onceFall) {
					onceFall = true;
					if (parts) {
						pos = new Vector3 (trans.position.x, trans.position.y, trans.position.z + 1);
						Game.it.Parts (parts, PartsMulty, pos, PartsSprayer);
					}
					trans.position = new Vector3 (1000, 1000, 2000);
				}
				break;
			// A clicked block vanishes like get. One removed any other way switches to "aaahhh!"
			// with a random velocity and spin, which the default branch plays as a tumble.
			case "get2":
				if (!onceFall) {
					onceFall = true;
					if (clicked) {
						if (parts) {
							pos = new Vector3 (trans.position.x, trans.position.y, trans.position.z + 1);
							Game.it.Parts (parts, PartsMulty, pos, PartsSprayer);
							trans.position = new Vector3 (1000, 1000, 2000);
						}
					} else {
						Speed = new Vector2 (Random.Range (-0.3f, 0.3f), Random.Range (-0.3f, 0.3f));
						TurnSpeed = new Vector3 (0f, 0f, Random.Range (-5f, 5f));
						GravityUp = 0.01f;
						fallMode = "aaahhh!";
					}
				}
				break;
			// Drifts slowly upward, moving much faster in its last 20 steps.
			case "stop":
				if (fallTimer <= 20) {
					trans.Translate (Vector3.up * 0.6f * Game.delta);
				}
				trans.Translate (Vector3.up * 0.015f * Game.delta);
				break;
			// Eases toward the transform set in target by the eat or crow AI while shrinking to
			// nothing.
			case "eat":
				if (target) {
					DestVec = target.position + new Vector3 (0, 0, 1f);
					trans.position = Vector3.Lerp (trans.position, DestVec, Game.delta * 0.1f);
				}
				trans.localScale = Vector3.Lerp (trans.localScale, Vector3.zero, Game.delta * 0.03f);
				break;
			// Handles "fall", "aaahhh!" and any other mode. When GravityUp is nonzero, Gravity
			// becomes more negative each step, bending Speed into a downward arc.
			default:
				trans.Translate (Speed * Game.delta, Space.World);
				trans.Rotate (TurnSpeed, Space.World);
				if (GravityUp != 0) {
					Gravity -= GravityUp * Game.delta;
				} else {
					Speed *= 1.1f;
				}
				Speed.y += Gravity * Game.delta;
				break;
			}
		}
	}

	/// <summary>
	/// Makes this block the selected target unless it is falling, energy or health is exhausted, or
	/// its cell is locked.
	/// </summary>
	void OnCursorEnter ()
	{
		if (fallMode != "")
			return;
		if (HeroFX.Energy < 0)
			return;
		if (HeroFX.HP <= 0)
			return;
		if (Match3.LockMap [Place.x, Place.y] != null)
			return;

		Match3.Cursor2Target = this;
	}

	/// <summary>
	/// Completes a drag: when a released block is pending in MakeChange, it swaps places with the
	/// block under the pointer, and JustNext advances the turn.
	/// </summary>
	void OnMouseOver ()
	{
		if (Match3.LockMap [Place.x, Place.y] != null) {
			return;
		}
		//MOVING BLOCKS
		if (MakeChange == null)
			return;
		if (MakeChange == this)
			return;
		Match3.it.ChangePlaces (MakeChange.Place, Place, false);
		Match3.it.JustNext ();
	}

	/// <summary>
	/// Called every idle fixed step, but only the selected block shows a tip. INFO replaces the
	/// generated text; otherwise the tip lists the tool need, foe attack and no-energy flag, or
	/// says "Normal Block" when none apply.
	/// </summary>
	void TipsText ()
	{
		if (Match3.Cursor2Target == null)
			return;
		if (trans == Match3.Cursor2Target.transform) {
			string str = "";
			if (INFO == "") {
				if (!Game.isEmpty (NeedTool)) {
					str += Lang.T ("Hard Block") + "\n---\n" + Lang.T ("Need tool:") + "\n" + Lang.T (NeedTool) + "\n";
				}
				if (Type == "foe") {
					str += Lang.T ("Foe:") + ":\n";
					str += Lang.T ("Attack") + ": " + Attack + "\n";
				}
				if (!EnergyMinus) {
					str += "---\n" + Lang.T ("No Use Energy");
				}
				if (Game.isEmpty (str)) {
					str += Lang.T ("Normal Block");
				}
				Tips.it.Show (str, 0.5f);
			} else {
				str = Lang.T (INFO);
				if (!EnergyMinus) {
					str += "\n---\n" + Lang.T ("No Use Energy");
				}
				Tips.it.Show (str, 0.5f);
			}
		}
	}

	#region  Shop

	/// <summary>
	/// The sell mode pays 10% rounded up: Price 100 gives 10, and Price 15 gives ceil(1.5) = 2.
	/// </summary>
	public void GetTips (Button _btn = null)
	{
		string str = "" + Lang.T (this.gameObject.name) + "\n\n";
		float mlt = 1;
		if (_btn) {
			if (_btn.PressMyContentMode == "SellIt") {
				mlt = 0.1f;
			}
		}
		str += Lang.T ("Price") + ": " + Mathf.CeilToInt (Price * mlt) + " " + Lang.T ("Gold");
		Tips.it.Show (str, 0.1f);
	}

	/// <summary>
	/// The inventory is keyed by the GameObject name. Selling at zero count is refused; otherwise
	/// the gold is added with the same 10% rule, and the count and the button label are updated.
	/// </summary>
	public void SellIt (Button _btn)
	{
		if (Game.I [this.gameObject.name] <= 0) {
			Game.PlaySFX (Lib.SFX ("Menu Clap2"), 1, 1, false);
			Message.it.Run (Lang.T ("You have sold that resource!"));
			return;
		}
		float mlt = 1;
		if (_btn) {
			if (_btn.PressMyContentMode == "SellIt") {
				mlt = 0.1f;
			}
		}
		HeroFX.Gold += Mathf.CeilToInt (Price * mlt);
		Game.I [this.gameObject.name]--;
		Game.PlaySFX (Lib.SFX ("Menu Clap2"), 1, 1, false);
		_btn.Text.text = "" + Game.I [this.gameObject.name];
	}

	#endregion

	#region Clicks

	void OnMouseDown ()
	{
		PreDrag = this;
	}

	/// <summary>
	/// Two-stage click: the first click on a block only selects it and highlights tiles through
	/// SelectCheckTiles, and a second click on the same block acts.
	/// </summary>
	void OnMouseUpAsButton ()
	{
		if (Match3.EscapeTimer > 0) {
			return;
		}
		bool isWrongFrom = false;
		if (Match3.Cursor2Target == null) {
			isWrongFrom = true;
		}
		if (Match3.Cursor2Target != null) {
			if (Match3.Cursor2Target.transform != trans) {
				isWrongFrom = true;
			}
		}
		if (isWrongFrom) {
			OnCursorEnter ();
			Match3.it.SelectCheckTiles (Place, NoCombo);
			return;
		}
		if (fallMode != "")
			return;
		if (HeroFX.Energy < 0)
			return;
		if (HeroFX.HP <= 0)
			return;
		if (Match3.LockMap [Place.x, Place.y] != null)
			return;
		Game.PlaySFX (Lib.SFX (SFX), Random.Range (0.8f, 1f), Random.Range (0.8f, 1.2f), false);
		clicked = true;
		Match3.it.CheckStars (Place);
		// Per-click totals start from zero here; CheckTiles, MakeFall and CheckBonus fill them
		// during this click.
		Match3.HPPlus = 0;
		Match3.EnPlus = 0;
		Match3.ExpCount = 0;
		Match3.BlockCount = 0;
		Match3.NeedTrigger = false;
		LastPlace = Place;
		DroppedHere = new Vector2Int (-1, -1);
		//Check Code
		Code script = GetComponent<Code> ();
		if (script) {
			Match3.it.NewFallTest ();
			script.UseIt ();
			return;
		}
		if (Game.isEmpty (NeedTool)) {
			click ();
			return;
		} else {
			// With the tool in stock, one is spent for a power-10 hit. Without it, NeedTrigger is
			// set, which CheckBonus turns into an extra energy loss, and a normal power-1 click
			// still proceeds.
			if (Game.I [NeedTool] > 0) {
				Vector3 pos = trans.position + new Vector3 (0, 0.1f, -1);
				Game.it.CreateText ("- " + NeedTool, pos, new Color (0.1f, 0.8f, 0.9f, 1), Random.Range (-10, 10), 1);
				ToolFX (NeedTool);
				Game.I [NeedTool]--;
				click (10);
				return;
			} else {
				Message.it.Run (Lang.T ("Need tool:") + " " + Lang.T (NeedTool));
				Match3.NeedTrigger = true;
				Game.QuakeStart (70, 50);
				Match3.it.NewFallTest ();
				click ();
				return;
			}
		}
	}

	/// <summary>
	/// Experience is computed last, after CheckTiles and NextStep have filled BlockCount and
	/// ExpCount.
	/// </summary>
	void click (int pow = 1)
	{
		Match3.it.CheckTiles (Place, NoCombo, pow);
		next ();
		CheckExpBonus ();
	}

	void next ()
	{
		Match3.it.NextStep (true);
	}

	/// <summary>
	/// Hit entry point for the board: damaging blocks lose pow HP, others break outright.
	/// </summary>
	public void CheckAction (int pow = 1)
	{
		if (HitByClick) {
			CheckHit (pow);
		} else {
			BreakIt ();
		}
	}

	/// <summary>
	/// Only blocks still on the grid run their AI each step.
	/// </summary>
	public void CheckStep ()
	{
		//To next step
		if (fallMode != "")
			return;
		WorkAI ();
	}

	#endregion

	#region  Other

	/// <summary>
	/// The sprite follows the remaining HP: hurted is the base, hurt replaces it at 2 or more,
	/// hurt3 at 3 or more, and hurt2 at exactly 1. For example, 4 HP hit by 1 shows hurt3 if
	/// assigned, otherwise hurt.
	/// </summary>
	public void CheckHit (int hp)
	{
		HP -= hp;
		isHurted = true;
		if (anim.hurted)
			rend.sprite = anim.hurted;
		if (HP >= 2) {
			if (anim.hurt)
				rend.sprite = anim.hurt;
		}
		if (HP >= 3) {
			if (anim.hurt3)
				rend.sprite = anim.hurt3;
		}
		if (HP == 1) {
			if (anim.hurt2)
				rend.sprite = anim.hurt2;
		}
		if (Debug)
			print ("^^^^^^^^^^^^ Debug: HP " + HP);
		if (HP <= 0) {
			if (Debug)
				print ("^^^^^^^^^^^^ Debug: ok1");
			if (anim.crush) {
				rend.sprite = anim.crush;
			}
			if (!HitByClick) {
				if (Debug)
					print ("^^^^^^^^^^^^ Debug: ok2");
				// Clearing FallMode makes BreakIt use Faller's arc instead of the configured mode.
				FallMode = "";
			}
			BreakIt ();
		} else {
			if (Debug)
				print ("^^^^^^^^^^^^ Debug: ok3");
			Vector3 pos = new Vector3 (trans.position.x, trans.position.y, trans.position.z - 1);
			Game.it.Parts (parts, PartsMulty * 0.2f, pos, PartsSprayer * 0.5f);
		}
	}

	/// <summary>
	/// The order matters: task count, then bonus drop, then loot, and the fall last. Drops
	/// overwrite this cell in Match3.Map, so MakeFall leaves the new block in place. Blocks named
	/// "(Boss)" do not count against their task here.
	/// </summary>
	void BreakIt ()
	{
		if (Match3.it) {
			if (this.gameObject.name != "(Boss)") {
				Match3.it.TaskMinus (this.gameObject.name, 1);
			}
		}
		DropBomb ();
		DropLoot (Place.x, Place.y);
		if (Game.isEmpty (FallMode)) {
			Faller ();
		} else {
			MakeFall (FallMode);
		}
	}

	/// <summary>
	/// Launches the block upward (0.15 to 0.185) with a random spin; GravityUp 0.0025 then bends it
	/// back down.
	/// </summary>
	public void Faller ()
	{
		MakeFall ("fall", new Vector2 (
			Random.Range (-0.1f, 0.1f),
			Random.Range (0.15f, 0.185f)), Random.Range (-15f, 15f), 0.0025f);
	}

	public Vector2Int CheckBomb ()
	{
		Vector2Int get = BombRadius;
		BombRadius = Vector2Int.zero;
		return get;
	}

	/// <summary>
	/// Exits caused by AI grant no experience.
	/// </summary>
	public void NewFall (string txt)
	{
		ExpPlus = 0;
		MakeFall (txt);
	}

	/// <summary>
	/// Takes the block off the grid once. Its collider is disabled, and its Map cell is cleared
	/// only if it still points here, since a swap or drop may have filled it. The mask stays on
	/// only for a "fall" with no turn, so spinning blocks can show outside the board mask.
	/// </summary>
	public void MakeFall (string fm, Vector2 sp = new Vector2 (), float trn = 0, float gr = 0)
	{
		if (fallOnce)
			return;
		if (fm == "fall" && trn == 0) {
		} else {
			MaskOn (false);
		}
		fallOnce = true;
		speed = 0.05f;
		GetComponent<Collider2D> ().enabled = false;
		if (Match3.Map [Place.x, Place.y] == this) {
			Match3.Map [Place.x, Place.y] = null;
		}
		fallMode = fm;
		Vector3 EVec;
		if (fallMode == "toEvent") {
			EVec = trans.localEulerAngles;
			EVec.z -= 45f;
			trans.localEulerAngles = EVec;
		}
		Speed = sp;
		TurnSpeed = new Vector3 (0, 0, trn);
		GravityUp = gr;
		fallTimer = 60;
		// Pulls the block 1.5 units toward the camera so the exit draws above the grid.
		trans.Translate (new Vector3 (0, 0, -1.5f));
		if (ExpPlus > 0) {
			// ExpPlus 10 adds between 9 and 11.
			Match3.ExpCount = Match3.ExpCount + Mathf.RoundToInt (ExpPlus * Random.Range (0.9f, 1.1f));
		}
	}

	/// <summary>
	/// Loads the prefab named "fx_" plus the tool name from Resources and places it just in front
	/// of the block.
	/// </summary>
	void ToolFX (string name)
	{
		name = "fx_" + name;
		Game.Last = Instantiate (Resources.Load (name)) as GameObject;
		Vector3 New_Vec = new Vector3 (0, 0.1f, -1.5f);
		Game.Last.transform.localPosition = trans.position + New_Vec;
	}

	/// <summary>
	/// Runs once per Match3.Steps value, and only when AI is set and OnAI is true.
	/// </summary>
	void WorkAI ()
	{
		if (Step == Match3.Steps)
			return;
		Step = Match3.Steps;
		if (Game.isEmpty (AI))
			return;
		if (OnAI == false)
			return;
		Vector2Int NewPos = new Vector2Int (0, 0);
		switch (AI) {
		case "lair":
			if (isHurted == false)
				break;
			// Up to six tries at a random neighbour clamped to the board. The block's own cell and
			// foe or lair neighbours are skipped; the first other pick is knocked out with Faller,
			// and loot is dropped there.
			for (int i = 0; i <= 5; i++) {
				NewPos = Place + new Vector2Int (Random.Range (-1, 2), Random.Range (-1, 2));
				NewPos.x = Mathf.Clamp (NewPos.x, 0, Match3.it.Size.x - 1);
				NewPos.y = Mathf.Clamp (NewPos.y, 0, Match3.it.Size.y - 1);
				if (NewPos == Place)
					continue;
				if (Match3.LockMap [Place.x, Place.y] == null) {
					if (Match3.Map [NewPos.x, NewPos.y]) {
						if (Match3.Map [NewPos.x, NewPos.y].Type == "foe")
							continue;
						if (Match3.Map [NewPos.x, NewPos.y].Type == "lair")
							continue;
						Match3.Map [NewPos.x, NewPos.y].Faller ();
					}
				}
				DropLoot (NewPos.x, NewPos.y);
				break;
			}
			break;
		case "teleport":
			Match3.it.ChangePlaces (Place, new Vector2Int (
				Random.Range (0, Match3.it.Size.x), Random.Range (0, Match3.it.Size.y)),
				false);
			break;
		case "eat":
		case "move":
			if (Match3.it.timeStop > 0)
				return;
			NewPos = Place;
			if (anim.charge) {
				rend.sprite = anim.charge;
			}
			// Each try shifts x by -1..1, and y too if that left the block in place, clamped to
			// the board. If five tries all land on the block's own cell, it does not move.
			for (int i = 0; i < 5; i++) {
				NewPos.x += Random.Range (-1, 2);
				if (NewPos == Place)
					NewPos.y += Random.Range (-1, 2);
				NewPos.x = Mathf.Clamp (NewPos.x, 0, Match3.it.Size.x - 1);
				NewPos.y = Mathf.Clamp (NewPos.y, 0, Match3.it.Size.y - 1);
				if (NewPos != Place)
					break;
				print ("OTHER TRYING: " + i);
			}
			if (NewPos == Place)
				return;
			// Eat marks the displaced block with target so its "eat" exit flies into this block.
			if (AI == "eat") {
				if (Match3.Map [NewPos.x, NewPos.y])
					Match3.Map [NewPos.x, NewPos.y].target = trans;
				Match3.it.ChangePlaces (Place, NewPos, true);
			} else {
				Match3.it.ChangePlaces (Place, NewPos, false);
			}
			break;
		// The first step shows the charge sprite. From the second on, each step tries to jump onto
		// a random unlocked "item" block, which flies into it; only a successful grab resets the
		// count and the sprite.
		case "crow":
			if (Match3.it.timeStop > 0)
				return;
			timeAI++;
			if (timeAI == 1) {
				if (anim.charge) {
					rend.sprite = anim.charge;
				}
			}
			if (timeAI > 1) {
				Block NewFriend = AttackOnBlock ("item");
				if (NewFriend) {
					NewFriend.target = trans;
					Match3.it.DoNotFallThatBlock (this);
					Match3.it.ChangePlaces (Place, NewFriend.Place, true);
					timeAI = 0;
					if (anim.idle) {
						rend.sprite = anim.idle;
					}
				}

			}
			break;
		// Charges on the first step and leaves the grid on the second in "hurt" mode, running at
		// the hero with a strike effect, pulled just in front of the camera.
		case "hurt":
			if (Match3.it.timeStop > 0)
				return;
			if (Match3.LockMap [Place.x, Place.y])
				return;
			timeAI++;
			if (timeAI == 1) {
				if (anim.charge) {
					rend.sprite = anim.charge;
				}
			}
			if (timeAI > 1) {
				Match3.it.DoNotFallThatBlock (this);
				NewFall ("hurt");
				Game.Last = Instantiate (Lib.OTHER ("StrikeFX"));
				Game.Last.transform.parent = trans;
				Game.Last.transform.localPosition = new Vector3 (0, 0, 0.1f);
				Vector3 new_pos = trans.position;
				new_pos.z = Camera.main.transform.position.z + 1.5f;
				trans.position = new_pos;
			}
			break;
		// Teleports to a random cell every step and attacks from the second step on.
		case "hurtTele":
			if (Match3.it.timeStop > 0)
				return;
			Match3.it.ChangePlaces (Place, new Vector2Int (
				Random.Range (0, Match3.it.Size.x), Random.Range (0, Match3.it.Size.y)),
				false);
			timeAI++;
			if (timeAI == 1) {
				if (anim.charge) {
					rend.sprite = anim.charge;
				}
			}
			if (timeAI > 1) {
				Match3.it.DoNotFallThatBlock (this);
				NewFall ("hurt");
			}
			break;
		}
	}

	/// <summary>
	/// Spawns one random loot entry at (x, y) if it lies on the board, except when this block's own
	/// cell already received a drop this click.
	/// </summary>
	public void DropLoot (int x, int y)
	{
		if (loot.Length > 0) {
			if (x < 0 || x >= Match3.it.Size.x || y < 0 || y >= Match3.it.Size.y)
				return;
			print ("ok3 >>>" + Match3.Map [Place.x, Place.y]);
			if (Place != DroppedHere) {
				print ("ok4");
				int rand = Random.Range (0, loot.Length);
				if (loot [rand]) {
					print ("ok5");
					CreateDropBlock (loot [rand], x, y);
				}
			}
		}
	}

	/// <summary>
	/// Only the clicked block awards bonuses, chosen by combo size. A 1-block click gives Health at
	/// exactly 1 HP or Energy at 0 energy, and a 2 to 4 block click does so at 3 or less; Energy
	/// wins when both apply, and either returns early. Otherwise 3 gives a gravity block, 4 a line
	/// bomb, 5 or 6 a 3x3 bomb, and 7 or more BombAll.
	/// </summary>
	public void DropBomb ()
	{
		if (LastPlace != Place)
			return;

		GameObject NewToAdd = null;
		if (Match3.BlockCount == 1) {
			if (HeroFX.HP == 1) {
				if (!Match3.it.FindBlock ("Health"))
					NewToAdd = Lib.OTHER ("Health");
			}
			if (HeroFX.Energy == 0) {
				if (!Match3.it.FindBlock ("Energy"))
					NewToAdd = Lib.OTHER ("Energy");
			}
			if (NewToAdd != null) {
				CreateDropBlock (NewToAdd, LastPlace.x, LastPlace.y);
				return;
			}
		}
		if (Match3.BlockCount >= 2 && Match3.BlockCount < 5) {
			if (HeroFX.HP <= 3) {
				if (!Match3.it.FindBlock ("Health"))
					NewToAdd = Lib.OTHER ("Health");
			}
			if (HeroFX.Energy <= 3) {
				if (!Match3.it.FindBlock ("Energy"))
					NewToAdd = Lib.OTHER ("Energy");
			}
			if (NewToAdd != null) {
				CreateDropBlock (NewToAdd, LastPlace.x, LastPlace.y);
				return;
			}
		}
		if (Match3.BlockCount == 3) {
			// Values 0..99 mod 4 hit each case 25 times, so each gravity direction has a 25%
			// chance.
			switch (Random.Range (0, 100) % 4) {
			case 0:
				NewToAdd = Lib.OTHER ("GravityD");
				break;
			case 1:
				NewToAdd = Lib.OTHER ("GravityL");
				break;
			case 2:
				NewToAdd = Lib.OTHER ("GravityR");
				break;
			case 3:
				NewToAdd = Lib.OTHER ("GravityUp");
				break;
			}
		}
		if (Match3.BlockCount == 4) {
			// Values 51..99 pick BombH (49%), and 0..50 pick BombV (51%).
			if (Random.Range (0, 100) > 50) {
				NewToAdd = Lib.OTHER ("BombH");
			} else {
				NewToAdd = Lib.OTHER ("BombV");
			}
		}
		if (Match3.BlockCount == 5 || Match3.BlockCount == 6) {
			NewToAdd = Lib.OTHER ("Bomb3x3");
		}
		if (Match3.BlockCount >= 7) {
			NewToAdd = Lib.OTHER ("BombAll");
		}
		if (NewToAdd != null) {
			CreateDropBlock (NewToAdd, LastPlace.x, LastPlace.y);
		}
	}

	/// <summary>
	/// A prob of 100 or more always spawns and 0 never does. The new block replaces whatever Map
	/// holds at (x, y) and starts at this block's position, 1.5 units forward. Since Init scales it
	/// to zero and sets only the local offset, it then eases from here into its cell.
	/// </summary>
	void CreateDropBlock (GameObject obj, int x, int y)
	{
		float prob = Match3.it.TestOtherChance (obj, 100);
		if (Random.Range (0.1f, 99.9f) > prob) {
			return;
		}
		if (LastPlace.x == x && LastPlace.y == y) {
			DroppedHere = LastPlace;
		}
		Match3.Choosed [x, y] = 0;
		Game.Last = Instantiate (obj);
		Game.Last.name = obj.name;
		Match3.Map [x, y] = Game.Last.GetComponent<Block> ();
		Match3.Map [x, y].SetPlace (new Vector2Int (x, y));
		Match3.Map [x, y].Init ();
		Game.Last.transform.position = transform.position + new Vector3 (0f, 0f, -1.5f);
	}

	/// <summary>
	/// Collects unlocked blocks whose GetMode matches and returns one at random, or null when none
	/// match.
	/// </summary>
	public Block AttackOnBlock (string str)
	{
		List<Block> blok = new List<Block> ();
		for (int x = 0; x < Match3.it.Size.x; x++) {
			for (int y = 0; y < Match3.it.Size.y; y++) {
				if (Match3.LockMap [x, y] != null)
					continue;
				if (Match3.Map [x, y]) {
					if (Match3.Map [x, y].GetMode == str) {
						blok.Add (Match3.Map [x, y]);
					}
				}
			}
		}
		if (blok.Count > 0) {
			return blok [Random.Range (0, blok.Count)];
		}
		return null;
	}

	/// <summary>
	/// Applies the pickup effect for blocks whose configured mode is "get" or "get2"; only "item"
	/// returns true. Health and energy gains are clamped to their maximums, and a trap knocks every
	/// unlocked foe off the board.
	/// </summary>
	public bool CheckGetItem ()
	{
		if (FallMode != "get" && FallMode != "get2")
			return false;
		switch (GetMode) {
		case "hp":
			HeroFX.HP += 3;
			HeroFX.HP = Mathf.Clamp (HeroFX.HP, 0, HeroFX.MaxHP);
			Game.it.CreateText ("+" + 3 + " " + Lang.T ("Health"),
				trans.position + new Vector3 (0f, 0f, -3f), new Color (1, 0.4f, 0.8f, 1), Random.Range (-10, 10), 0.42f);
			break;
		case "en":
			HeroFX.Energy += 3;
			HeroFX.Energy = Mathf.Clamp (HeroFX.Energy, 0, HeroFX.MaxEnergy);
			Game.it.CreateText ("+" + 3 + " " + Lang.T ("Energy"),
				trans.position + new Vector3 (0f, 0f, -3f), new Color (0.1f, 1, 0.2f, 1), Random.Range (-10, 10), 0.42f);
			break;
		case "item":
			if (Match3.BlockCount <= 1) {
				Message.it.Run ("+ " + Lang.T (this.gameObject.name));
			} else {
				Message.it.Run ("+ " + Lang.T (this.gameObject.name) + " ( x" + Match3.BlockCount + " )");
			}
			GetItem (this.gameObject.name, Match3.BlockCount);
			return true;
		case "trap":
			Game.it.CreateText ("" + Lang.T ("Trap!"), trans.position + new Vector3 (0f, 1f, 0f),
				new Color (1f, 0.25f, 0.1f, 1f), Random.Range (-10, 10), 1f);
			Game.QuakeStart (70, 50);
			for (int x = 0; x < Match3.it.Size.x; x++) {
				for (int y = 0; y < Match3.it.Size.y; y++) {
					if (Match3.LockMap [x, y] != null)
						continue;
					if (Match3.Map [x, y]) {
						if (Match3.Map [x, y].Type == "foe") {
							if (Match3.it) {
								Match3.it.TaskMinus (Match3.Map [x, y].gameObject.name, 1);
							}
							Game.it.Parts (parts, PartsMulty, Match3.Map [x, y].transform.position, PartsSprayer * 0.5f);
							Match3.Map [x, y].HP = 0;
							Match3.Map [x, y].Faller ();
						}
					}
				}
			}
			break;
		case "gravity":
			Game.it.CreateText ("" + Lang.T ("Gravity!"), trans.position + new Vector3 (0f, 0.5f, 0f),
				new Color (1f, 1f, 0f, 1f), Random.Range (-10, 10), 1f);
			Game.QuakeStart (50, 50);
			Match3.it.ChangeMove (GetOption);
			break;
		case "stop":
			Game.it.CreateText ("" + Lang.T ("Wait!"), trans.position,
				new Color (1f, 1f, 0f, 1f), Random.Range (-10, 10), 1f);
			Game.QuakeStart (50, 50);
			Match3.it.StopTime (GetOption);
			// Energy is capped at MaxEnergy but has no lower clamp here.
			HeroFX.Energy += GetOption;
			Match3.EnPlus += GetOption;
			if (HeroFX.Energy > HeroFX.MaxEnergy) {
				HeroFX.Energy = HeroFX.MaxEnergy;
			}
			Vector3 GetVec = trans.position + new Vector3 (0, -0.5f, 0);
			Game.it.CreateText ("+" + GetOption + " " + Lang.T ("Energy"), GetVec,
				new Color (0.1f, 1f, 0.2f, 1), Random.Range (-10, 10), 0.45f);
			break;
		}
		return false;
	}

	/// <summary>
	/// Adds num to an existing entry with the same id, or appends a new one.
	/// </summary>
	void GetItem (string txt, int num)
	{
		for (int i = 0; i < HeroFX.GetItems.Count; i++) {
			if (HeroFX.GetItems [i].id == txt) {
				HeroFX.GetItems [i].num = HeroFX.GetItems [i].num + num;
				return;
			}
		}
		IdNum newItem = new IdNum ();
		newItem.id = txt;
		newItem.num = num;
		HeroFX.GetItems.Add (newItem);
	}

	#endregion

	/// <summary>
	/// If the direction marker pointed at this block, it moves to the first block with the same
	/// name, scanning x then y; when none exists it is left unchanged.
	/// </summary>
	void OnDestroy ()
	{
		if (Direction.targetBlock == transform) {
			for (int x = 0; x < Match3.it.Size.x; x++) {
				for (int y = 0; y < Match3.it.Size.y; y++) {
					if (Match3.Map [x, y] != null) {
						if (Match3.Map [x, y].gameObject.name == this.gameObject.name) {
							Direction.targetBlock = Match3.Map [x, y].transform;
							return;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies to every child renderer present at call time. Init calls this before CursorsInit, so
	/// the cursors are not masked then, while a later MaskOn(false) from MakeFall does reach them.
	/// </summary>
	public void MaskOn (bool _on)
	{
		SpriteRenderer[] rends = GetComponentsInChildren<SpriteRenderer> ();
		foreach (var r in rends) {
			if (_on) {
				r.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
			} else {
				r.maskInteraction = SpriteMaskInteraction.None;
			}
		}
	}

	/// <summary>
	/// Creates two hidden child markers from Resources, the cursor at z -1 and the helper at -1.5,
	/// so they draw in front of the block.
	/// </summary>
	public void CursorsInit ()
	{
		Cursor = Instantiate (Resources.Load ("(Cursor)")) as GameObject;
		CursorRend = Cursor.GetComponent<SpriteRenderer> ();
		Cursor.transform.parent = transform;
		Cursor.transform.localPosition = new Vector3 (0, 0, -1);
		Cursor.transform.localScale = new Vector3 (1, 1, 1);
		Cursor.SetActive (false);
		CursorHelp = Instantiate (Resources.Load ("(CursorHelp)")) as GameObject;
		CursorHelp.transform.parent = transform;
		CursorHelp.transform.localPosition = new Vector3 (0, 0, -1.5f);
		CursorHelp.transform.localScale = new Vector3 (1, 1, 1);
		CursorHelp.SetActive (false);
	}
}
