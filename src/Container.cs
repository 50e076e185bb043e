/*
 * Holds a list of item strings in a plain array. Callers can test whether an item is present, add
 * an item, and store the list in PlayerPrefs as one slash-joined string. AddItem grows the array
 * up to MaxItems, and a MaxItems of one or less turns the list into a single overwritten slot.
 * SaveIt and LoadIt must use the same key for the list to round-trip.
 */
using UnityEngine;

public class Container : MonoBehaviour
{
	public string SaveName;
	
	public string[] items;
	public int MaxItems = 32;
	
	public bool CheckItem(string _name)
	{
		// Exact, case-sensitive match; an empty array gives false.
		for(int i=0; i<items.Length; i++)
			if(items[i] == _name) return true;
		
		return false;
	}
	
	public bool AddItem(string _name)
	{
		if(MaxItems > 1)
		{
			
			// Appends by copying into a new array one longer, e.g. 3 items with MaxItems 32 become
			// 4 with _name last; once the length reaches MaxItems nothing is added and false is
			// returned.
			if(items.Length >= MaxItems) return false;
			
			string[] _items = new string[items.Length + 1];		
			for(int i=0; i<items.Length; i++)
			_items[i] = items[i];
			_items[_items.Length-1] = _name;
			items = _items;
			
			return true;
		}
		else
		{
			// Single-slot mode overwrites the only entry instead of appending; an empty one gets it.
			if(items.Length == 0) items = new string[1];
			if(items.Length == 1)
			{
				items[0] = _name;
				return true;
			}
		}
		
		return true;
	}
	
	 public bool SaveIt(string name)
	{
		string _txt = string.Empty;
		string _div = string.Empty;
		
		for(int i=0; i<items.Length; i++)
		{
			
			// Separators go only between entries, so ["a","b"] saves as "a/b"; names must not
			// contain '/' or they split apart on load.
			if(i != items.Length - 1)
			_div = "/";
			else
			_div = string.Empty;
			
			_txt += items[i] + _div;			
		}
		
		print("SAVE _TXT: "+_txt+"<>"+name);
		PlayerPrefs.SetString(name,_txt);
		
		return true;
	}
	
	public bool LoadIt(string name)
	{
		string _txt = PlayerPrefs.GetString(name);
		// A missing or empty key gives an empty container.
		items = _txt == string.Empty ? new string[0] : _txt.Split('/');
		
		print("LOAD _TXT: "+items+"<>"+name);
		
		return true;
	}
}
