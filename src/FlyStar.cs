/*
 * Moves a star piece over a Match3 grid: it hops to a random free cell each step and counts
 * touches until it opens. Init must run first, because it caches the renderer, text and transform,
 * scales MaxTouch and computes the grid-to-local offset. StepWork is called each step to relocate
 * the star and decay Touch, and TouchWork counts a touch on its cell. Update eases position and
 * scale each frame while no menu is open.
 */
using UnityEngine;
using TMPro;

public class FlyStar : MonoBehaviour
{
	[HideInInspector]
	public int isComplete = 0;

	[HideInInspector]
	public bool isSelected;

	public GameObject PartsFX;
	public int ID = 1;
	public int Touch = 0;
	public int MaxTouch = 5;
	public int GoldBonus = 1;

	public Vector3 Offset = new Vector3(-0.5f, -0.5f, -0.1f);

	[HideInInspector]
	public Vector2Int Place;

	[HideInInspector]
	public SpriteRenderer rend;
	[HideInInspector]
	public TMP_Text textMesh;

	Transform trans;
	Vector2 offset;

	bool isTouched;

	Vector3 initScale;

	public Sprite WinSprite;

	//------------------------------
	public void Init()
	{
		if (!Match3.it)
		{
			Destroy(gameObject);
			return;
		}

		textMesh = transform.Find("Text").GetComponent<TMP_Text>();
		rend = GetComponent<SpriteRenderer>();

		ReColor();

		// CeilToInt rounds up, so MaxTouch 5 with StarMult 1.1 becomes 6.
		MaxTouch = Mathf.CeilToInt(MaxTouch * Match3.it.StarMult);

		trans = transform;
		initScale = trans.localScale;
		// Centres the grid: with Size.x 8 and both offsets zero, the x offset is 3.5, so cell 0
		// sits at -3.5 and cell 7 at 3.5.
		offset = new Vector2(Match3.it.Size.x * 0.5f - 0.5f + Match3.it.Offset.x + Offset.x, 
			Match3.it.Size.y * 0.5f - 0.5f + Match3.it.Offset.y+ Offset.y);

		Place = new Vector2Int(-100, -100);

		StepWork();
		// Speed 1 makes Lerp land on the target, so the star appears on its cell instead of
		// sliding in.
		RePosition(1f);
	}
	//------------------------------
	void Update()
	{
		if (Game.Menus.Count > 0)
		{
			return;
		}

		RePosition(Game.delta * 0.2f);
		SelectWork();
	}
	//------------------------------
	private void RePosition(float _speed)
	{
		Vector3 _pos = new Vector3(Place.x - offset.x, Place.y - offset.y, -1.5f + Offset.z);
		trans.localPosition = Vector3.Lerp(trans.localPosition, _pos, _speed);
	}
	//------------------------------
	public void StepWork()
	{
		Place = FindEmptySector();
		isSelected = false;

		// A step with no touch since the last step lowers Touch by one; a touched step only clears
		// the flag.
		if (!isTouched)
		{
			Touch--;
		}
		else
		{
			isTouched = false;
		}

		Touch = Mathf.Clamp(Touch, 0, MaxTouch);

		if (Touch <= 0)
		{
			textMesh.text = string.Empty;
		}
		else
		{
			if (isComplete <= 0)
			{
				// Shows the touches still needed, e.g. MaxTouch 6 and Touch 2 displays 4.
				textMesh.text = string.Empty + (MaxTouch - Touch);
			}
			else
			{
				textMesh.text = "!";
			}
		}

		ReColor();
	}
	//------------------------------
	public void TouchWork(Vector2Int _place)
	{
		if (Place != _place)
		{
			return;
		}

		Touch++;
		isTouched = true;

		Touch = Mathf.Clamp(Touch, 0, MaxTouch);

		if (isComplete <= 0)
		{
			if (MaxTouch == Touch)
			{
				CompleteInit();
				// With MaxTouch now 1, Touch 1 keeps the text "!" after the next step.
				Touch = 1;

				if (Match3.it.Star1.isComplete == 1
				 && Match3.it.Star2.isComplete == 1
				 && Match3.it.Star3.isComplete == 1)
				{
					Message.it.Run(Lang.T("StarAll"));
				}
				else
				{
					Message.it.Run(Lang.T(name));
				}

				Game.it.CreateText(Lang.T("Open Star"), trans.position + new Vector3(0, 0, -3f), new Color(0f, 1f, 0.75f,1), Random.Range(-5, 5), 0.35f);
			}
		}
		else
		{
			// Once the star is complete, each touch on its cell adds GoldBonus to the pending
			// HeroFX.GetGold and spawns PartsFX.
			Game.it.CreateText("+" + GoldBonus +" "+ Lang.T("Gold"), trans.position + new Vector3(0, 0, -3f), new Color(1f, 0.9f, 0f, 0.75f), Random.Range(-5, 5), 0.25f);

			HeroFX.GetGold += GoldBonus;

			Game.Last = Instantiate(PartsFX);
			Game.Last.transform.position = trans.position + new Vector3(0, 0, -2f);
		}
	}
	//------------------------------
	private Vector2Int FindEmptySector()
	{
		var _sectors = new System.Collections.Generic.List<Vector2Int>();

		for (int i = 0; i < Match3.it.Size.x; i++)
		{
			for (int j = 0; j < Match3.it.Size.y; j++)
			{
				// Skips the current cell, so the star moves whenever another unlocked cell exists.
				if ((Match3.LockMap[i, j] == null)
				 && ((Place.x != i) || (Place.y != j)))
				{
					_sectors.Add(new Vector2Int(i, j));
				}
			}
		}

		// Если пустых секторов нет, оставить на месте
		if (_sectors.Count <= 0)
		{
			_sectors.Add(Place);
		}

		if (_sectors.Count > 0)
		{
			int rand = Random.Range(0, _sectors.Count);
			return _sectors[rand];
		}

		return Vector2Int.zero;
	}
	//------------------------------
	private void ReColor(float _manual = 0)
	{
		Color c = rend.color;

		// ReColor is only called with the default here, so alpha is 0.8 when Touch is nonzero and
		// 0.3 otherwise.
		if (_manual <= 0.001f)
		{
			if (Touch != 0)
			{
				c.a = 0.8f;
			}
			else
			{
				c.a = 0.3f;
			}
		}
		else
		{
			c.a = _manual;
		}

		rend.color = c;
	}
	//------------------------------
	public void CompleteInit()
	{
		isComplete = 1;
		if (WinSprite)
		{
			rend.sprite = WinSprite;
		}
		MaxTouch = 1;
		Touch = Mathf.Clamp(Touch, 0, MaxTouch);
	}
	//------------------------------
	public void SelectWork()
	{
		if (isSelected)
		{
			// Scale eases toward 120% while selected and 90% otherwise; StepWork clears isSelected
			// each step.
			trans.localScale = Vector3.Lerp(trans.localScale, initScale*1.2f, Game.delta * 0.15f);
		}
		else
		{
			trans.localScale = Vector3.Lerp(trans.localScale, initScale * 0.9f, Game.delta * 0.15f);
		}
	}
	//------------------------------
} // End of class
