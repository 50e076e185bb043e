/*
 * Holds the hero's rank, experience, health, energy, gold and per-level star flags in static
 * fields shared across scenes, and drives the HUD bars and alerts from them each frame.
 * DefaultInit resets that state. LoadIt only records a save name; the next Awake reads values from
 * PlayerPrefs under that prefix, and SaveIt writes them under the same keys. Outside a Match3
 * board with no menu open, Update turns EXP into rank-ups. GetArray and SetArray fill and read
 * item lists for MenuList buttons.
 */
using UnityEngine;
using TMPro;

public class HeroFX : MonoBehaviour
{
	//INVARIABLES

	public static int Rang = 1;
	public static int EXP = 0;

	public static int HP = 10;
	public static int MaxHP = 10;
	public static int Energy = 10;
	public static int MaxEnergy = 10;

	public static int Gold = 0;
	public static int GetGold = 0;

	public static int GetEXP = 0;

	public static Transform body;
	public static Animator anim;

	/// <summary>
	/// Gathered items as id and count pairs, listed by the "GetItems" menu mode.
	/// </summary>
	public static System.Collections.Generic.List<IdNum> GetItems = new System.Collections.Generic.List<IdNum>();

	public static bool afterLoad = false;

	//Vector3Int for stars - xyz as XYZ
	public static Vector3Int[] Stars;
	[HideInInspector]
	public Vector3Int CompleteStars;

	public static int _Rang = 0;
	public static int _EXP;

	public static int _MaxHP;

	public static int _MaxEnergy;
	public static int _Gold;

	public static string loadedName;
	public static int LastSubLevelTest;

	[HideInInspector]
	public float oldSteps = -111f;

	string mode;
	string oldMode;

	public string GlobalData;
	public NPC data;

	HUDFX hudFX;
	/// <summary>
	/// Starts at a value other than -1, 0 or 1, so the first DiffText call sees a change and fills
	/// the label.
	/// </summary>
	int _diff = 4221;
	public GameObject HPAlarm;
	public GameObject EnAlarm;

	public GameObject HPPlus;
	public TMP_Text HPPlusText;
	public GameObject EnPlus;
	public TMP_Text EnPlusText;

	public TMP_Text DiffName;

	public Bar2D HPBar;
	public Bar2D EnBar;

	float alertHTimer;
	float alertETimer;

	public static HeroFX it;

	//------------------------------
	public static void DefaultInit()
	{
		afterLoad = false;

		Rang = 1;
		EXP = 0;

		MaxHP = 10;
		HP = MaxHP;
		MaxEnergy = 10;
		Energy = MaxEnergy;

		Gold = 0;

		print("&&&&&&&&&&&& RESET STARS");
		// default Size of stars
		Stars = new Vector3Int[150];
		for (int i = 0; i < Stars.Length; i++)
		{
			Stars[i] = Vector3Int.zero;
		}
	}
	//------------------------------
	public static void LoadIt(string name)
	{
		afterLoad = true;
		loadedName = name;
	}
	//------------------------------
	private void AfterLoad()
	{
		if (!afterLoad)
		{
			return;
		}

		// Keys are the save name plus a field name, matching SaveIt; PlayerPrefs.GetInt returns 0
		// for a missing key.
		Rang = PlayerPrefs.GetInt(loadedName + "Rang");
		EXP = PlayerPrefs.GetInt(loadedName + "EXP");

		print("EXP: " + EXP);

		MaxHP = PlayerPrefs.GetInt(loadedName + "MaxHP");
		HP = MaxHP;
		MaxEnergy = PlayerPrefs.GetInt(loadedName + "MaxEnergy");
		Energy = MaxEnergy;

		Gold = PlayerPrefs.GetInt(loadedName + "Gold");

		print("&&&&&&&&&&&& LOAD STARS");
		LoadStars(loadedName);
	}
	//------------------------------
	public void SaveIt(string name)
	{
		PlayerPrefs.SetInt(name + "Rang", Rang);
		PlayerPrefs.SetInt(name + "EXP", EXP);

		PlayerPrefs.SetInt(name + "MaxHP", MaxHP);
		PlayerPrefs.SetInt(name + "MaxEnergy", MaxEnergy);
		PlayerPrefs.SetInt(name + "Gold", Gold);

		SaveStars(name);
	}
	//------------------------------
	void Awake()
	{
		it = this;

		body = transform.Find("Body");
		anim = GetComponent<Animator>();

		// Maxima are computed from the current rank and difficulty first; AfterLoad runs last, so
		// saved values overwrite them when a load is pending.
		DataInit();

		SetMaxHP();
		SetMaxEnergy();

		HP = MaxHP;
		Energy = MaxEnergy;

		AfterLoad();
	}
	//------------------------------
	private void DataInit()
	{
		// A GlobalData key takes NPC data from the Data store and applies it to the Customizer;
		// otherwise data falls back to this object's NPC component unless one is already assigned.
		if (!Game.isEmpty(GlobalData))
		{
			data = Data.it.GetNPCData(GlobalData);
			InitCustomizer();
			return;
		}

		if (!data)
		{
			data = GetComponent<NPC>();
		}
	}
	//------------------------------
	private void InitCustomizer()
	{
		if (data)
		{
			Customizer mecust = GetComponent<Customizer>();
			if (mecust != null && mecust.Core != null)
			{
				mecust.dataType = "NPC";
				mecust.dataNPC = data;
				mecust.ReInit();
			}
		}
	}
	//------------------------------
	void Start()
	{
		// Parenting to the main camera keeps the hero fixed relative to the view.
		transform.parent = Camera.main.transform;
		hudFX = GetComponent<HUDFX>();
	}
	//------------------------------
	void Update()
	{
		DiffText();

		// DiffText runs before this check, so the difficulty label also updates while a menu is
		// open; everything below pauses.
		if (Game.Menus.Count > 0)
		{
			return;
		}

		CheckEXP();
		ToLastLevelMenu();

		// Clamping affects only the bars; HP and Energy keep whatever value they hold.
		int _ttlHP = Mathf.Clamp(HP, 0, MaxHP);
		int _ttlEn = Mathf.Clamp(Energy, 0, MaxEnergy);

		// BARS SETS
		HPBar.SetNumbers(string.Empty, _ttlHP, MaxHP);
		EnBar.SetNumbers(string.Empty, _ttlEn, MaxEnergy);

		AlertWork();
		AlertPlus();
	}
	//------------------------------
	private void ToLastLevelMenu()
	{
		// CheckEXP runs just before this, and this does nothing while EXP still reaches the
		// threshold. Otherwise a pending toLastLevelIcon request saves the game, clears the flag
		// and presses LastLevelIcon, unless LastSubLevelTest is 2.
		int _nextEXP = GetNext();
		if (EXP < _nextEXP && Game.Menus.Count <= 0)
		{
			if (Game.toLastLevelIcon)
			{
				Game.it.SAVE();
			}

			if (Game.toLastLevelIcon)
			{
				if (Game.LastLevelIcon)
				{
					Game.toLastLevelIcon = false;
					if (LastSubLevelTest != 2)
					{
						Button.LastButton = Game.LastLevelIcon;
						Game.LastLevelIcon.SendMessage("PressIt", null, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}
	//------------------------------
	public void GetArray(MenuList ML)
	{
		// Fills the shared MenuList.LastArray from the list named by ML.Mode: NPC items, a Data
		// container for equipment slots, or gathered items, with LastNames getting labels such as
		// "x3". Any other mode leaves LastArray untouched.
		if (ML.Mode == "items")
		{
			MenuList.LastArray = new string[data.items.Length];
			for (int i = 0; i < MenuList.LastArray.Length; i++)
			{
				MenuList.LastArray[i] = data.items[i];
			}
		}

		if (ML.Mode == "Head" || ML.Mode == "Body" || ML.Mode == "Legs" || ML.Mode == "Foots")
		{
			Container _cont = Data.it.GetContainerData(ML.Mode);

			if (_cont)
			{
				MenuList.LastArray = new string[_cont.items.Length];
				for (int i = 0; i < MenuList.LastArray.Length; i++)
				{
					MenuList.LastArray[i] = _cont.items[i];
				}
			}
		}

		if (ML.Mode == "GetItems")
		{
			MenuList.LastArray = new string[GetItems.Count];
			MenuList.LastNames = new string[GetItems.Count];
			for (int i = 0; i < MenuList.LastArray.Length; i++)
			{
				MenuList.LastArray[i] = GetItems[i].id;
				MenuList.LastNames[i] = "x" + GetItems[i].num;
			}
		}
	}
	//------------------------------
	public void SetArray(Button btn)
	{
		if (btn.MASTER.Mode == "items")
		{
			// A resize makes a fresh array, so slots before FirstSlot keep their old value only
			// when the length already matched.
			if (data.items.Length != btn.MASTER.MenuNames.Length)
			{
				data.items = new string[btn.MASTER.MenuNames.Length];
			}
			for (int i = btn.MASTER.FirstSlot; i < data.items.Length; i++)
			{
				if (btn.MASTER.MenuNames.Length <= i)
				{
					break;
				}
				data.items[i] = btn.MASTER.MenuNames[i];
			}
		}
	}
	//------------------------------
	private void AlertWork()
	{
		bool _isHP = false;
		bool _isEn = false;

		// Below a quarter of the maximum (for MaxHP 10, HP of 2 or less), the alarm shows and the
		// timer adds Game.delta, playing a sound each time it passes 75.
		if (HP < MaxHP * 0.25f)
		{
			alertHTimer += Game.delta;
			if (alertHTimer > 75f)
			{
				alertHTimer = 0;
				Game.PlaySFX(Lib.SFX("Alarm2"), Random.Range(0.2f, 0.3f), Random.Range(0.85f, 0.9f));
			}
			_isHP = true;
		}

		if (Energy < MaxEnergy * 0.25f)
		{
			alertETimer += Game.delta;
			if (alertETimer > 75f)
			{
				alertETimer = 0;
				Game.PlaySFX(Lib.SFX("Alarm1"), Random.Range(0.3f, 0.4f), Random.Range(0.9f, 0.95f));
				EnAlarm.SetActive(true);
			}
			_isEn = true;
		}

		// SetActive is called only when the wanted state differs from the current one.
		if (HPAlarm.activeSelf != _isHP)
			HPAlarm.SetActive(_isHP);
		if (EnAlarm.activeSelf != _isEn)
			EnAlarm.SetActive(_isEn);
	}
	//------------------------------
	private void AlertPlus()
	{
		// Off the Match3 board, both plus indicators are hidden.
		if (!Match3.it)
		{
			if (HPPlus.activeSelf)
				HPPlus.SetActive(false);
			if (EnPlus.activeSelf)
				EnPlus.SetActive(false);
			return;
		}

		bool _isLife = false;
		string _plus = string.Empty;

		// Indicators refresh only when Match3.Steps changes, so each step's change stays shown
		// until the next step. Zero hides an indicator, and positive values get a plus sign, e.g.
		// 2 shows "+2".
		if (Match3.Steps != oldSteps)
		{
			oldSteps = Match3.Steps;

			if (Match3.HPPlus != 0)
			{
				HPPlus.SetActive(true);

				_plus = string.Empty;
				if (Match3.HPPlus > 0)
				{
					_plus = "+";
				}

				HPPlusText.text = _plus + Match3.HPPlus;
			}
			else
			{
				HPPlus.SetActive(false);
			}

			if (Match3.EnPlus != 0)
			{
				EnPlus.SetActive(true);

				_plus = string.Empty;
				if (Match3.EnPlus > 0)
				{
					_plus = "+";
				}

				EnPlusText.text = _plus + Match3.EnPlus;
			}
			else
			{
				EnPlus.SetActive(false);
			}
		}
	}
	//------------------------------
	private void DiffText()
	{
		if (Game.I["Diff"] != _diff)
		{
			_diff = Game.I["Diff"];

			string _mode = "Normal";
			// Any value other than -1, 0 or 1 is shown as Normal.
			switch (_diff)
			{
				case -1:
					_mode = "Easy";
					break;
				case 0:
					_mode = "Normal";
					break;
				case 1:
					_mode = "Hard";
					break;
			}

			DiffName.text = Lang.T("Difficulty") + ":  " + Lang.T(_mode);
		}
	}
	//------------------------------
	public void PlusEXP()
	{
		print("PLUS EXP n GOLD!");

		// Adds the pending EXP and gold; this method does not clear GetEXP or GetGold.
		EXP += GetEXP;
		Gold += GetGold;
	}
	//------------------------------
	private void CheckEXP()
	{
		if (Game.Menus.Count > 0) //только в игре (пока)
		{
			return;
		}
		if (Match3.it) //только на сцене (пока)
		{
			return;
		}

		// One rank-up per call. For example, EXP 60 at rank 2 pays 50 and leaves 10 at rank 3,
		// whose threshold of 75 needs more EXP. Each rank-up also refills HP and Energy.
		int _nextEXP = GetNext();
		if (EXP >= _nextEXP)
		{
			EXP -= _nextEXP;
			Rang++;

			SetMaxHP();
			SetMaxEnergy();
			HP = MaxHP;
			Energy = MaxEnergy;

			Game.it.OpenMenu("WinTalkMenu", Lang.T("Rank Up!") + "\n\n" +
			Lang.T("Rank") + ": " + Rang + "\n" +
			Lang.T("Max Health") + ": " + MaxHP + "\n" +
			Lang.T("Max Energy") + ": " + MaxEnergy);
		}
	}
	//------------------------------
	public void DiffChange(int _diff)
	{
		Game.I["Diff"] = _diff;
		SetMaxHP();
		SetMaxEnergy();
		HP = MaxHP;
		Energy = MaxEnergy;
	}
	//------------------------------
	public int GetNext()
	{
		// Rank 1 needs 25 EXP and rank 4 needs 100.
		return Rang * 25;
	}
	//------------------------------
	public void SetMaxHP()
	{
		// diff
		float _chck = 1;
		switch (Game.I["Diff"])
		{
			case -1:
				_chck = 1.5f;
				break;
			case 0:
				_chck = 1f;
				break;
			case 1:
				_chck = 0.45f;
				break;
		}

		// Normal rank 1 gives ceil(5.45) = 6, Hard gives ceil(2.4525) = 3, and Easy gives
		// ceil(8.175) = 9; any other difficulty uses factor 1.
		MaxHP = Mathf.CeilToInt((5 + Rang * 0.45f) * _chck);
	}
	//------------------------------
	public void SetMaxEnergy()
	{
		// diff
		float _chck = 1;
		switch (Game.I["Diff"])
		{
			case -1:
				_chck = 1.5f;
				break;
			case 0:
				_chck = 1f;
				break;
			case 1:
				_chck = 0.45f;
				break;
		}

		// Normal rank 1 gives ceil(4.15) = 5, and Hard gives ceil(1.8675) = 2.
		MaxEnergy = Mathf.CeilToInt((4 + Rang * 0.15f) * _chck);
	}
	//------------------------------
	public void SetStars(int level, Vector3Int ids)
	{
		// Levels count from 1. A level past the array is ignored here and reads as zero in
		// GetStars.
		level--;
		if (level < Stars.Length)
		{
			Stars[level] = ids;
		}
	}
	//------------------------------
	public Vector3Int GetStars(int level)
	{
		level--;
		Vector3Int _return = new Vector3Int(0, 0, 0);
		if (level < Stars.Length)
		{
			_return = Stars[level];
		}
		return _return;
	}
	//------------------------------
	// utils
	//------------------------------
	void SaveStars(string _name)
	{
		string _save = string.Empty;

		// Appends the ShiftStars number for each level; LoadStars sizes Stars by the saved
		// string's length, reading one character per level.
		for (int i = 0; i < Stars.Length; i++)
		{
			_save += string.Empty + ShiftStars(i);
		}

		print(">>>>>>>>>> _stars.Length: " + _save.Length + " " + _save);
		PlayerPrefs.SetString(_name + "Stars", _save);
	}
	//------------------------------
	void LoadStars(string _name)
	{
		string _load = PlayerPrefs.GetString(_name + "Stars");

		Stars = new Vector3Int[_load.Length];
		print(">>>>>>>>>> Stars.Length: " + Stars.Length);

		for (int i = 0; i < Stars.Length; i++)
		{
			Stars[i] = GetShiftStars(string.Empty + _load[i]);
		}
	}
	//------------------------------
	public int ShiftStars(int _num)
	{
		// x weighs 1, y 2 and z 4, after each component passes through Game.Sign, e.g. (1,0,1)
		// gives 5.
		return Game.Sign(Stars[_num].x) + Game.Sign(Stars[_num].y)*2 + Game.Sign(Stars[_num].z)*4;
	}
	//------------------------------
	public Vector3Int GetShiftStars(string _txt)
	{
		int value = Game.ToInt(_txt);
		Vector3Int _return = Vector3Int.zero;

		// Decodes by subtracting 4, 2 and 1 in turn: "6" yields z=1, y=1, x=0.
		if (value >= 4)
		{
			value -= 4;
			_return.z = 1;
		}

		if (value >= 2)
		{
			value -= 2;
			_return.y = 1;
		}

		if (value >= 1)
		{
			value -= 1;
			_return.x = 1;
		}
		print("*** GetShift: " + _txt + " >> " + _return);

		return _return;
	}
	//------------------------------
	// stars
	//------------------------------
	public static int GetAllStars()
	{
		int _num = 0;
		for (int i = 0; i < Stars.Length; i++)
		{
			// Counts only levels whose three flags are all 1.
			if (Stars[i] == Vector3Int.one)
			{
				_num++;
			}
		}
		return _num;
	}
	//------------------------------
	public void SetAllStars()
	{
		for (int i = 0; i < Stars.Length; i++)
		{
			Stars[i] = Vector3Int.one;
		}
	}
	//------------------------------
	public void ResetAllStars()
	{
		for (int i = 0; i < Stars.Length; i++)
		{
			Stars[i] = Vector3Int.zero;
		}
	}
	//------------------------------
	// GOLD
	//------------------------------
	public void GoldPlus(int _gold)
	{
		Gold += _gold;
	}
	//------------------------------
	public void GoldReset()
	{
		Gold = 0;
	}
	//------------------------------
	public void GetRecources()
	{
		SetNewResources("Wood");
		SetNewResources("IronOre");
		SetNewResources("Lotos");
		SetNewResources("Crystal");
		SetNewResources("Mushroom");
		SetNewResources("Berry");
		SetNewResources("Flower");
	}
	//------------------------------
	private void SetNewResources(string _name)
	{
		// Each resource gains 10 and is capped at 99, e.g. 95 becomes 99.
		Game.I[_name] += 10;
		Game.I[_name] = Mathf.Clamp(Game.I[_name], 0, 99);
	}
	//------------------------------
} // End of class
