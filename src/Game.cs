using System;
using System.Collections.Generic;


using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.SceneManagement;

public class Game : MonoBehaviour
{
	/// <summary>
	/// Open menu stack; the last element is the topmost menu, and a non-empty stack keeps time
	/// paused.
	/// </summary>
	public static List<GameObject> Menus = new List<GameObject>();
	
	public static Game it;
	/// <summary>
	/// Digit alphabet for Zex and UnZex; its length, 72, is the base, so two symbols cover 0 to
	/// 5183.
	/// </summary>
	[HideInInspector]
	public string Dic = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ!?-=();:,.";
	
	public static bool ShowHUD = false;
	
	/// <summary>
	/// Read by GameStates, which handles "fade", "load" and "unfade".
	/// </summary>
	public static string state;
	[HideInInspector]
	public string oldState;

	public static GameObject MENU; // CURRENT MENU
	public static GameObject DefaultMenu;
	
	public static string Level; // CURRENT SCENE 
	public static string Room;
	public static string ExitID; // LAST TAG
	
	/// <summary>
	/// Filled by LoadLEVEL and moved into Level, Room and ExitID when state reaches "load".
	/// </summary>
	public string NextLevel; // SCENE TO LOAD 
	public string NextRoom;
	public string NextExitID; // TAG TO LOAD	
	
	public static GameObject Last;
	public static GameObject Helper;
	
	public static string Answer = string.Empty;
	public static string Choices = string.Empty;
	
	public IdText[] VarsStr;
	public IdNum[] VarsInt;

	public static Dictionary<string,Vars> O = new Dictionary<string, Vars>();
	/// <summary>
	/// Integer and string game variables; SAVE writes both to PlayerPrefs and DefaultData refills
	/// them with defaults.
	/// </summary>
	public static Dictionary<string,int> I = new Dictionary<string, int>();
	public static Dictionary<string, string> S = new Dictionary<string, string>();
	
	public static Vector2 Mouse;
	public static Vector3 MouseWorld;
	public static GameObject Target;
	
	public static GameObject TalkFace;
	public static Vector3 TalkPos;
	public static string TalkAnim;
	public static float TalkScale;
	public static string TalkFaceName;
	
	public static int LastNum;
	public static string LastText; 
	
	public static bool toLastLevelIcon;
	public static GameObject LastLevelIcon;
	
	public static int ReturnInt;	
	public static float ReturnFloat;	
	public static string ReturnString;
	public static GameObject ReturnObject;
	
	public static string CharName = string.Empty;
	public static int SaveSlot = 0;
	
	public static AwardWork Award;
	
	public static AudioSource Music;
	public static AudioSource Ambient;
	
	public static AudioLowPassFilter AmbientFilter;
	
	public static int oldMusic;
	public static int oldSound;
	
	public static float delta;
	public static float deltaB;
	
	/// <summary>
	/// Shake countdown decremented each FixedUpdate; CAM_Y holds the resulting camera offset.
	/// </summary>
	public static float QUAKE;
	public static float FACTOR;
	public static float CAM_Y;
	
	public static AudioSource sfxAS;
	
	
	/// <summary>
	/// Resets all globals to a new-game state; called from Awake and at the start of LOAD, so
	/// loaded values overwrite these defaults.
	/// </summary>
	void DefaultData()
	{
		CharName = string.Empty;
		I.Clear();
		S.Clear();
		
		Menus.Clear();
		
		Choices = string.Empty;
		
		// A value that differs from the defaults added below makes the first VolumeControl call
		// apply both volumes.
		oldMusic = -4221;
		oldSound = -4221;
		
		I.Add("Mouse",1);
		I.Add("SFX",100);
		I.Add("MFX",50);
		
		I.Add("Diff",-1);
		I.Add("MapFX",1);
		
		S.Add("Info",string.Empty);
		
		// Inspector ids must be unique and must not reuse the keys above, since Dictionary.Add
		// throws on an existing key; empty ids are skipped.
		for(int i=0; i<VarsStr.Length; i++)
		{		
			if(!isEmpty(VarsStr[i].id))
			S.Add(VarsStr[i].id, VarsStr[i].text);
		}
		
		for(int i=0; i<VarsInt.Length; i++)
		{		
			if(!isEmpty(VarsInt[i].id))
			I.Add(VarsInt[i].id, VarsInt[i].num);
		}
		
		print(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> RESET DATA");
		
		// Destroy is deferred to the end of the frame, so the static is cleared now to let the new
		// [Data] instance's Awake register itself instead of destroying itself.
		if(Data.it)
		{
			Destroy(Data.it.gameObject);
			Data.it = null;
			print("Destroy!");
		}
		
		Instantiate(Resources.Load("[Data]"));
		
		Award.ResetIt();
		
		HeroFX.DefaultInit();
		
		CursorOn(1);
	}
		
	/// <summary>
	/// Inserts a missing key or overwrites an existing one, so repeated names never throw.
	/// </summary>
	public static void SetIVar(string _name, int _num)
	{
		if(!I.ContainsKey(_name))
		I.Add(_name, _num);
		else
		I[_name] = _num;
	}
	
	public static int GetIVar(string _name)
	{
		if(I.ContainsKey(_name))
		return I[_name];
		
		return 0;
		
	}
	
	/// <summary>
	/// Award is fetched and initialised before DefaultData, which calls Award.ResetIt, and the
	/// audio sources exist before VolumeControl first touches them.
	/// </summary>
	private void Awake()
	{
		if(it)
		{
			print("*** WARNING DOUBLE GAME CORE! ***");
			Destroy(gameObject);
		}
		else
		{			
			it = this;
			name = "GAME";
			
			Award = GetComponent<AwardWork>();
			Award.Init();
			
			SoundInit();
			
			DefaultData();
			
			OnLevelLoaded();
			
			Level = SceneManager.GetActiveScene().name;			
			
			DontDestroyOnLoad(gameObject);
		}
	}
	
	void OnLevelLoaded()
	{
		Debug.Log("OnSceneLoaded!");
		
		ShowHUD = false;
		
		QUAKE = 0.0f;
		FACTOR = 0.0f;
		CAM_Y = 0.0f;
	}
	
	void Start()
	{	
	}
	
	/// <summary>
	/// Both sources persist across scenes and start muted until VolumeControl sees a positive
	/// level. Music ignores listener volume, so the SFX setting, applied through
	/// AudioListener.volume, leaves music loudness unchanged.
	/// </summary>
	public void SoundInit()
	{
		GameObject _go = new GameObject("AmbientCore");
		DontDestroyOnLoad(_go);
		Ambient = _go.AddComponent<AudioSource>();
		
		Ambient.ignoreListenerVolume = false;
		Ambient.playOnAwake = false;
		Ambient.loop = true;
		Ambient.mute = true;
		Ambient.volume = 0.55f;
		Ambient.spatialBlend = 0.0f;
		
		AmbientFilter = _go.AddComponent<AudioLowPassFilter>();
		
		_go = new GameObject("MusicCore");
		DontDestroyOnLoad(_go);
		Music = _go.AddComponent<AudioSource>();
		
		Music.ignoreListenerVolume = true;
		Music.playOnAwake = false;
		Music.loop = true;
		Music.mute = true;
		Music.volume = 0.7f;
		Music.spatialBlend = 0.0f;
		
	}


	
	void VolumeControl()
	{

		// Runs only when the percentage changed, e.g. MFX 50 gives Music.volume 0.5; zero or less
		// mutes.
		if(I["MFX"] != oldMusic)
		{
			oldMusic = I["MFX"];
			
			if(oldMusic <= 0) 
			Music.mute = true;
			else
			{
				if(Music.mute) Music.mute = false;
					Music.volume = oldMusic * 0.01f;
			}
			
		}
			
		// SFX sets the global listener volume, e.g. 80 gives 0.8, and unmutes the ambient source;
		// zero or less mutes ambient only.
		if(I["SFX"] != oldSound)
		{	
			oldSound = I["SFX"];
		
			if(oldSound <= 0) 
				Ambient.mute = true;
			else
			{
				if(Ambient.mute) Ambient.mute = false;
				AudioListener.volume = oldSound * 0.01f;
			}	
		}
		
	}	

	void Update()
	{
		
		DeltaWorks();
		
		GameStates();		
		
		VolumeControl();		
		
		
	}
	
	void FixedUpdate()
	{
		QuakeControl();
	}
	
	/// <summary>
	/// Frame step normalised to 50 fps: deltaTime is capped at 0.02 and multiplied by 50, so 60 fps
	/// gives about 0.83 and any slower rate gives 1.0. delta follows timeScale and is 0 while a
	/// menu pauses time, while deltaB uses unscaled time and keeps running.
	/// </summary>
	void DeltaWorks()
	{
		delta = Time.deltaTime;
		if(delta > 0.02f) delta = 0.02f;
		delta *= 50.0f;
		
		deltaB = Time.unscaledDeltaTime;
		if(deltaB > 0.02f) deltaB = 0.02f;
		deltaB *= 50.0f;
	}
	
	
	void GameStates()
	{
		if(state != oldState)
		{
			oldState = state;
		}
		
		// Pointer position is tracked every frame, even during transitions; the world point is
		// taken 10 units from the camera.
		Mouse = Camera.main.ScreenToViewportPoint(Input.mousePosition);
		MouseWorld = Camera.main.ViewportToWorldPoint(new Vector3(Mouse.x,Mouse.y,10.0f));		
		
		// The transition states return early, so menus and the pause key are ignored while they
		// are active.
		switch(state)
		{
			case "fade":
				HUDCam.it.Fade();
			return;
						
			// Moves the pending targets into the current ones and clears them, so a later
			// LoadLEVEL starts from empty values; all menus are destroyed and both menu pointers
			// cleared before the scene loads.
			case "load":
				
				Level = NextLevel;
				Room = NextRoom;			
				
				NextLevel = string.Empty;
				NextRoom = string.Empty;
				
				ExitID = NextExitID;				
				NextExitID = string.Empty;
				
				DeleteAllMenus();
				MENU = null;
				DefaultMenu = null;
				
				print(">>> LOAD Level: "+Level);
				
				SceneManager.LoadScene(Level);
				
				// The next Update sees "unfade" and calls HUDCam.Unfade each frame.
				state = "unfade";
				
				OnLevelLoaded();
				
				
			return;
			
			case "unfade":
				HUDCam.it.Unfade();				
			return;
		}
		
		// The pause keys open PauseMenu only when no menu is open and the HUD is shown.
		if(Menus.Count > 0) return;
		
		if(!ShowHUD) return;
		
		if(Key.GetKeyDown(Key.KEYMENU) || Key.GetKeyDown("return") || Key.GetKeyDown("escape") || Key.GetKeyDown("tab"))
		OpenMenu("PauseMenu");		
		
	}
	
	
	 /// <summary>
	 /// With noClone, menus of the same name are destroyed first, so reopening replaces instead of
	 /// duplicating. A prefab missing from Resources returns silently. Each new menu sits 2 units
	 /// lower on z than the one below it, e.g. 8, then 6.
	 /// </summary>
	 public void OpenMenu (string name, string _talk = null, string _ask = "", bool noClone = true, GameObject targ = null) 
	{
				
		if(noClone)
		for(int i=Menus.Count-1; i>=0; i--)
		{
			if(Menus[i].name == name)
			{
				Destroy(Menus[i]);
				Menus.RemoveAt(i);
			}
		}		
		
		GameObject go = Resources.Load(name) as GameObject;
		if(!go)
		{
			return;
		}
			
			
		MENU = Instantiate(go);
		
		MENU.name = go.name;
		MENU.transform.parent = HUDCam.it.transform;
		MENU.transform.localPosition = new Vector3(0.0f, 0.0f, 8.0f - Menus.Count * 2.0f);
		
		Talk _t = MENU.GetComponent<Talk>();
		if(_t)
		{
		
			if(!isEmpty(_talk))
			{
				_t.SendText(_talk);
			}
			
			// An ask of "*" keeps the Choices already stored, and any other non-empty value
			// replaces them; Choices is static and lasts until DefaultData clears it.
			if(!isEmpty(_ask) && _ask != "*")
			{
				Choices = _ask;
			}
			
			if(!isEmpty(Choices))
			{
				_t.AskMode = true;
			}
						
		}
		
		if(targ)
		Target = targ;
		
		Menus.Add(MENU);		
		
		// Opening a menu freezes scaled time; CloseMenu restores it once the stack is empty.
		if(Menus.Count > 0)
		Time.timeScale = 0.0f;
	}
	
	 /// <summary>
	 /// num 0 closes every menu; otherwise the top num entries are removed, e.g. 2 of 3 leaves the
	 /// bottom one. Entries already destroyed still count toward num.
	 /// </summary>
	 public void CloseMenu(int num = 0) 
	 {
			 
		 
		if(num == 0)
		DeleteAllMenus();
		else
		{
			int _count = 0;
			for(int i=Menus.Count-1; i>=0; i--)
			{
				 if(Menus[i])
				 Destroy(Menus[i]);
				 
				 Menus.RemoveAt(i);
				 
				 _count++;
				 if(_count >= num)
				 break;
			}
		}
		 
		 
		// Repoints MENU at the new top, or at DefaultMenu when none remain.
		CheckCurrMenu();
		
		if(Menus.Count <= 0)		
		Time.timeScale = 1.0f;
		
	}
	
	public void DeleteAllMenus()
	{
		foreach(GameObject go in Menus)
		{
			if(go) Destroy(go);
		}
		
		Menus.Clear();
	}
	
	/// <summary>
	/// Drops entries destroyed elsewhere, which Unity's null check treats as null.
	/// </summary>
	public void RemoveEmptyMenus()
	{
		
		for(int i=Menus.Count-1; i>=0; i--)
		{
			if(!Menus[i])
			Menus.RemoveAt(i);
		}
		
	}
	
	public void CheckCurrMenu()
	{
		RemoveEmptyMenus();
		
		if(Menus.Count > 0)
		MENU = Menus[Menus.Count-1];
		else if(DefaultMenu)
		MENU = DefaultMenu;	
		else
		MENU = null;
		
	}
	
	/// <summary>
	/// lvl is "Scene" or "Scene*Room", e.g. "Town*Inn" sets NextLevel Town and NextRoom Inn.
	/// Setting state to "fade" starts the transition run by GameStates. Speeds of 0.01 or less
	/// become 0.1.
	/// </summary>
	public void LoadLEVEL(string lvl, string exit = "", float speed = 0.0f)
	{	
		Time.timeScale = 1.0f;
		
		string[] _lvl = lvl.Split('*');
		if(_lvl.Length > 0)
		{
			state = "fade";
			
			if(speed <= 0.01) speed = 0.1f;
			HUDCam.speed = speed;
			
			NextExitID = exit;
			
			NextLevel = _lvl[0];
			
			if(_lvl.Length > 1)
			NextRoom = _lvl[1];
		}
	}	
	
	
	
	/// <summary>
	/// Falls back to slot 0 when no LastSlot key exists.
	/// </summary>
	static void GetLastSaveSlot()
	{
		if(PlayerPrefs.HasKey("LastSlot"))
		SaveSlot = PlayerPrefs.GetInt("LastSlot");
		else SaveSlot = 0;
	}
	
	public void SAVE()
	{
		print(">>> SAVE GAME: "+SaveSlot);
		
		string _id = "S"+SaveSlot;
		 
		
		PlayerPrefs.SetString(_id+"CharName",CharName);
		
		// SAVE INTEGER
		string _txt = string.Empty;
		
		print("*********** save I");
		foreach(KeyValuePair<string,int> pair in I)
		{
			_txt += pair.Key + "*" + pair.Value + "/";
		}
		
		print("I _txt: "+_txt);
		PlayerPrefs.SetString(_id+"I",_txt);
		
		// SAVE STRING
		
		_txt = string.Empty;
		
		// Info is blanked before saving, so it always loads as empty.
		S["Info"] = string.Empty;
		
		print("*********** save S");
		foreach(KeyValuePair<string,string> pair in S)
		{
			_txt += pair.Key + "*" + pair.Value + "/";
		}
		
		print("S _txt: "+_txt);
		PlayerPrefs.SetString(_id+"S",_txt);
		
		Award.SaveIt(_id);
		 
		 Data.it.SaveIt(_id);
		 
		 HeroFX.it.SaveIt(_id + "HFX");
		
		print("************");
		
		Message.it.Run(Lang.T("Game Saved!"));
	}
	
	/// <summary>
	/// Resets to defaults first, so a slot without CharName leaves a fresh new game and any loaded
	/// keys overwrite the defaults.
	/// </summary>
	public void LOAD()
	{
		
		DefaultData();
		
		string _id = "S"+SaveSlot;
		 
		if(!PlayerPrefs.HasKey(_id+"CharName"))
		{
			print(">>> NEW GAME! <<<");
		return;
		}
		 
		 CharName = PlayerPrefs.GetString(_id+"CharName");
		 
		 
		 // LOAD INTEGER
		 print("*********** LOAD I");
		 
		string _txt = PlayerPrefs.GetString(_id+"I");
		
		string[] _i = _txt.Split('/');
		// Stops one short because the trailing '/' leaves an empty last piece, e.g.
		// "SFX*100/MFX*50/" splits into three parts and two are read; values that fail to parse
		// load as 0.
		for(int i=0; i<_i.Length-1; i++)
		{
			string[] _j = _i[i].Split('*');
			I[_j[0]] = ToInt(_j[1]);
			
			
			print(">load: "+_j[0] +" "+ I[_j[0]] + " " + _j[1]);
			
		}
		
		print(">>> end I");
		
		// LOAD STRING
		 print("*********** LOAD S");
		 
		_txt = PlayerPrefs.GetString(_id+"S");
		
		_i = _txt.Split('/');
		for(int i=0; i<_i.Length-1; i++)
		{
			string[] _j = _i[i].Split('*');
			S[_j[0]] = _j[1];
			
			print(">load: "+S[_j[0]] + " " + _j[1]);
			
		}
		
		print(">>> end S");
		
		Award.LoadIt(_id);
		
		Data.it.LoadIt(_id);
		
		HeroFX.LoadIt(_id + "HFX");
		
		// Reapplies the loaded cursor setting, since DefaultData had set Mouse to 1.
		CursorOn(I["Mouse"]);		

	}
	
	 /// <summary>
	 /// Removing only the CharName key is enough for LOAD to treat the slot as a new game; the
	 /// slot's other keys stay in PlayerPrefs.
	 /// </summary>
	 public void DeleteSAVE(int num) 
{	

		string _id = "S"+num;
		 
		if(!PlayerPrefs.HasKey(_id+"CharName"))return;
		
		PlayerPrefs.DeleteKey(_id+"CharName");
	}
	
	public static bool isEmpty(string s)
	{
		if(s == null || s == string.Empty) return true;
		return false;
	}
	
	public static int ToInt(string word)
	{		
		int num = 0;
		
		bool isNum = int.TryParse(word, out num);
		
		if(isNum) return num;
		
		return 0;	
	}
	
	public static int Sign(int _num)
	{
		if(_num > 0) return 1;
		if(_num < 0) return -1;
		return 0;
	}
	
	public static float ToFloat(string word)
	{		
		float num = 0.0f;
		
		bool isNum = float.TryParse(word, out num);
		
		if(isNum) return num;
		
		return 0.0f;			
	}
	
	/// <summary>
	/// Only positive values are true; 0 and negatives are false.
	/// </summary>
	public static bool ToBool(int num)
	{		
		if(num > 0) return true;
		return false;
	}

	/// <summary>
	/// The spawn count comes from the prefab's Part component for strength f. Each copy is offset
	/// at random within plus or minus spray on x and y, keeping pos.z, and Last ends as the final
	/// copy.
	/// </summary>
	public void Parts (GameObject p, float f, Vector3 pos, Vector2 spray)
	{	
		Part _p =  p.GetComponent<Part>();
		int _count = _p.GetCount(f);
		
		for(int i=0; i<_count; i++)
		{
			Last = Instantiate(p);
			
			Vector3 _pos = new Vector3(
			pos.x + UnityEngine.Random.Range(-spray.x, spray.x),
			pos.y + UnityEngine.Random.Range(-spray.y, spray.y),
			pos.z);
			
			Last.transform.position = _pos;
		}
	}
	
	/// <summary>
	/// Same scatter as Parts with an explicit count; a count of 0 or less spawns nothing and leaves
	/// Last unchanged.
	/// </summary>
	public void PartsCount (GameObject p, int count, Vector3 pos, Vector2 spray)
	{	
		for(int i=0; i<count; i++)
		{
			Last = Instantiate(p);
			
			Vector3 _pos = new Vector3(
			pos.x + UnityEngine.Random.Range(-spray.x, spray.x),
			pos.y + UnityEngine.Random.Range(-spray.y, spray.y),
			pos.z);
			
			Last.transform.position = _pos;
		}
	}
	
	/// <summary>
	/// Called each FixedUpdate: QUAKE counts down by one and scales a sine offset, e.g. QUAKE 100
	/// gives amplitude 0.075, and the last step yields 0. FACTOR sets the oscillation speed.
	/// </summary>
	public void QuakeControl()
	{
		if(QUAKE > 0.0f)
		{
			QUAKE--;			
			CAM_Y = Mathf.Sin(Time.time * FACTOR * 0.8f) * QUAKE * 0.00075f;
		}		
	}
	
	public static void QuakeStart(int q, int f)
	{
		QUAKE = q;
		FACTOR = f;
	}
	
	/// <summary>
	/// Spawns the "(TextUp)" prefab at the camera's z plus one, turned ang degrees about z and
	/// scaled relative to the prefab's own scale.
	/// </summary>
	public void CreateText(string txt, Vector3 pos, Vector4 clr, float ang, float scale = 1.0f)
	{
		Last = Instantiate(Resources.Load("(TextUp)") as GameObject);

		pos.z = Camera.main.transform.position.z+1;
		Last.transform.position = pos;
		
		Vector3 _ang = Last.transform.localEulerAngles;
		_ang.z = ang;
		Last.transform.localEulerAngles = _ang;
		
		Last.transform.localScale *= scale;
		
		Text2D _txt = Last.GetComponent<Text2D>();
		
		_txt.RenameText(txt);
		_txt.SetTextColor(clr);		
	}
	
	/// <summary>
	/// Writes num in base Dic.Length, least significant symbol first, as exactly symb symbols, with
	/// values that are too large clamped to the highest code. E.g. 255 with two symbols: 255 % 72
	/// is 39, giving 'D', then 3 gives '3', so the result is "D3".
	/// </summary>
	public string Zex(int num, int symb = 1)
	{
		string txt = string.Empty;
		
		if(num >= Mathf.Pow(Dic.Length,symb))			
		num = Mathf.RoundToInt(Mathf.Pow(Dic.Length,symb)) - 1;
		
		for(int i=0; i<symb; i++)
		{
		int _d = num % Dic.Length;
		num = (num - _d) / Dic.Length;
		txt += Dic.Substring(_d, 1);
		}

		return txt;
	}
	
	/// <summary>
	/// Reverses Zex by weighting the symbol at position i by Dic.Length to the power i, e.g. "D3"
	/// is 39 + 3 × 72 = 255.
	/// </summary>
	public int UnZex(string txt)
	{
		if(isEmpty(txt))
		return 0;
		
		int _tl = txt.Length;
		int _num = 0;
		
		for(int i=0; i<_tl; i++)
		{
			string _str = txt.Substring(i, 1);
			int _it = Dic.IndexOf(_str);
		
		if(i == 0)
		_num = _it;
		else
		_num = _num + (_it * Mathf.RoundToInt(Mathf.Pow(Dic.Length,i)));
		
		}
		
		return _num;
	}
	
	/// <summary>
	/// Maps a 0 to 1 channel to 0..255, truncating and clamping, then to two Zex symbols, e.g. 1.0
	/// becomes "D3" and 0 becomes "00".
	/// </summary>
	public string ColorHEX(float _c)
	{
		int _n = (int) (_c * 255);
		_n = Mathf.Clamp(_n, 0, 255);
		
		return Zex(_n, 2);
	}
	
	/// <summary>
	/// Inverse of ColorHEX; the decoded number is clamped to 0..255 before division, e.g. "D3"
	/// gives 1.0.
	/// </summary>
	public float HEXColor(string _s)
	{
		int _n = UnZex(_s);
		_n = Mathf.Clamp(_n, 0, 255);
		
		float _c = _n / 255.0f;
		_c = Mathf.Clamp(_c, 0.0f, 1.0f);
		
		return _c;
	}
	
	/// <summary>
	/// opt is "x/anim/scale", e.g. "3/talk/1.5" gives TalkPos (3, -3, 0.5), TalkAnim "talk" and
	/// TalkScale 1.5; missing or empty parts fall back to x 4.5, "idle" and 1.25. A null obj clears
	/// TalkFace and TalkFaceName but leaves the other talk values.
	/// </summary>
	public void CreateFace(GameObject obj, string opt = "")
	{		
		string[] _opt = null;
		
		if(!isEmpty(opt))
		_opt = opt.Split('/');
		
		
		TalkFaceName = string.Empty;
	
		if(obj)
		{
			TalkFace = obj;
			TalkFaceName = obj.name;
			
			bool isOK = false;			
			if(_opt != null && _opt.Length >= 0 && !isEmpty(_opt[0]))
			{
				 isOK = true;
				TalkPos = new Vector3(ToFloat(_opt[0]), -3.0f, 0.5f);
			}
			
			if(!isOK)
			TalkPos = new Vector3(4.5f, -3.0f, 0.5f);
		
			
			isOK = false;
			if(_opt != null && _opt.Length > 1 && !isEmpty(_opt[1]))
			{
				 isOK = true;
				TalkAnim = _opt[1];
			}
			
			if(!isOK)
			TalkAnim = "idle";
			
			
			isOK = false;
			if(_opt != null && _opt.Length > 2 && !isEmpty(_opt[2]))
			{
				 isOK = true;
				 TalkScale = ToFloat(_opt[2]);
			}
			
			if(!isOK)
			TalkScale = 1.25f;
		}
		else
		TalkFace = null;
		
	}
	
	/// <summary>
	/// Closes all menus and replaces any previous helper; with a main camera the helper is parented
	/// to it, centred on it and placed z units from it along world z.
	/// </summary>
	public void CreateHelper(GameObject go, int z = 5)
	{
		CloseMenu();
		
		if(Helper) Destroy(Helper);
		
		Helper = Instantiate(go);
		Helper.name = go.name;
		
		var cam = Camera.main;		
		if(cam)
		{
			Helper.transform.parent = cam.transform;
			
			Helper.transform.localPosition = Vector3.zero;
			Helper.transform.position = new Vector3(Helper.transform.position.x, Helper.transform.position.y, cam.transform.position.z + z);
		}
	}
	
	/// <summary>
	/// Layer 5 is Unity's built-in UI layer, and GetComponentsInChildren includes the root, so the
	/// whole hierarchy is moved onto it.
	/// </summary>
	public void ToHUDLayer(GameObject go)
	{
		// POSITION ON HUD CAMERA
		Transform[] _tr = go.GetComponentsInChildren<Transform>();
		foreach(Transform _t in _tr)
		{
			if(_t) _t.gameObject.layer = 5;
		}
		
	}	
	
	/// <summary>
	/// Skips playback when the last applied SFX level was zero or less. Each call makes a temporary
	/// object that survives scene loads and is destroyed after clip.length / pitch seconds, e.g. a
	/// 2 s clip at pitch 2 lasts 1 s.
	/// </summary>
	public static void PlaySFX(AudioClip clip, float volume = 1.0f, float pitch = 1.0f, bool inside = false)
	{
		// CHECK SOUND OFF
		if(oldSound <= 0)
		{
			print("NO SOUND!");
			return;
		}
		
		Last = new GameObject();
		sfxAS = Last.AddComponent<AudioSource>();
		sfxAS.pitch = pitch;
		sfxAS.spatialBlend = 0.0f;
		
		sfxAS.PlayOneShot(clip,volume);
		
		DontDestroyOnLoad(Last);
		Destroy(Last, clip.length / pitch);
	}
	
	/// <summary>
	/// A negative argument toggles the stored Mouse flag; any nonzero value hides the system cursor
	/// and 0 shows it, e.g. -1 with Mouse 1 stores 0 and makes the cursor visible.
	/// </summary>
	public void CursorOn(int isOn)
	{
		if(isOn < 0) isOn = 1 - I["Mouse"];
			
		I["Mouse"] = isOn;
		
		if(isOn != 0)
		{
			Cursor.visible = false;
		}
		else
		{
			Cursor.visible = true;
		}
	}
}

/// <summary>
/// Inspector pair that Game.DefaultData uses to seed S from VarsStr.
/// </summary>
[Serializable]
public class IdText
{
	public string id;
	public string text;
}

[Serializable]
public class GroupText
{
	public string id;
	public IdText[] text;
}

[Serializable]
public class IdNum
{
	public string id;
	public int num;
}

[Serializable]
public class IdColor
{
	public string id;
	public Color color;
}

[Serializable]
public class ItemClass
{
	public GameObject id;
	public int num;
}

[Serializable]
public class TaskClass
{
	public GameObject obj;
	public int num = 5;
	[HideInInspector]
	public int timer;
	[HideInInspector]
	public string type;
	[HideInInspector]
	public TMPro.TMP_Text textObj;
}

[Serializable]
public class AnimBlock
{
	public Sprite idle;
	
	public Sprite charge;
	
	public Sprite hurt;
	public Sprite hurt2;
	public Sprite hurt3;
	public Sprite hurted;
	public Sprite crush;
}
