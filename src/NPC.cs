/*
 * Character sheet holding name, placement, stats, skill and item lists, and customisation entries.
 * Start copies the color entries into testColor and colorId2, giving separate arrays of the values
 * as they stood at start. SaveIt and LoadIt store the custom strings and the RGB of each color in
 * PlayerPrefs through Game.it's two-symbol encoding, so Game must exist before either is called.
 */
using UnityEngine;

public class NPC : MonoBehaviour
{
	public string DebugText;
	
	public string Name;
	
	[Header("Action")]
	
	public string Location;
	
	public string Job;
	
	public string Action;
	
	[Header("Stats")]
	
	public int HP;
	public int MaxHP;
	
	public int Energy;
	public int MaxEnergy;
	
	public int Strength;
	public int Agility;
	public int Intelligence;
	public int Charisma;
	public int Agression;
	
	public int Reputation;
	public int Fame;
	
	public string[] skills;
	public string[] items;
	
	[Header("Customization")]
	public string Body;
	public string[] custom;
		
	public IdColor[] color;	
	public Color[] testColor;
	
	public IdColor[] colorId2;
	
	void Awake()
	{
		print(">>> Awake NPC <<< "+custom.Length + " " + gameObject.name);
		
	}

	// Use this for initialization
	void Start()
	{
		testColor = new Color[color.Length];
		colorId2 = new IdColor[color.Length];
		
		for(int i=0; i<color.Length; i++)
		{
			testColor[i] = color[i].color;
			
			colorId2[i] = new IdColor();
			colorId2[i].id = color[i].id;
			colorId2[i].color = color[i].color;
		}
		
	}
	
	public bool SaveIt(string name)
	{
		string _txt = string.Empty;
		string _div = string.Empty;
		
		// Joined with '/' between entries only, so entries must not contain '/'.
		for(int i=0; i<custom.Length; i++)
		{
			
			if(i != custom.Length - 1)
			_div = "/";
			else
			_div = string.Empty;
			
			_txt += custom[i] + _div;			
		}
		

		PlayerPrefs.SetString(name + "Cs",_txt);
		
			_txt = string.Empty;
			
		// Each color becomes three two-symbol codes, each followed by '*', with entries joined by
		// '/', e.g. pure red is "D3*00*00*"; alpha is not stored.
		for(int i=0; i<color.Length; i++)
		{
			
			if(i != color.Length - 1)
			_div = "/";
			else
			_div = string.Empty;
			
			_txt += Game.it.ColorHEX(color[i].color.r) + "*" + Game.it.ColorHEX(color[i].color.g) + "*" + Game.it.ColorHEX(color[i].color.b) + "*" + _div;
		}
		

		PlayerPrefs.SetString(name + "Clr",_txt);
		
		return true;
	}

	/// <summary>
	/// The saved string must hold at least color.Length entries, matched by index, and each rebuilt
	/// color gets alpha 1. An empty custom key gives a one-element array holding an empty string.
	/// </summary>
	public bool LoadIt(string name)
	{
		string _txt = PlayerPrefs.GetString(name + "Cs");
		custom = _txt.Split('/');
		
		_txt = PlayerPrefs.GetString(name + "Clr");
		print(">>> ##### LOAD COLOR: "+_txt);
		string[] _color = _txt.Split('/');
		
		for(int i=0; i<color.Length; i++)
		{
			string[] _c = _color[i].Split('*');
			
			color[i].color = new Color(Game.it.HEXColor(_c[0]), Game.it.HEXColor(_c[1]), Game.it.HEXColor(_c[2]));
			
			print("REAL COLOR: "+i + " " + color[i].color);
		}
		
		return true;
	}
}
