/*
 * Store for the hero, team, containers, pets and houses that lasts across scenes as a single
 * instance through DontDestroyOnLoad. A second copy destroys itself in Awake unless the static was
 * cleared first. Save and load pass a key prefix down to every container and the hero.
 */
using UnityEngine;

public class Data : MonoBehaviour
{
	public NPC hero;
	public NPC[] team;
	public Container[] container;
	public Pet[] pet;
	public House[] house;
	
	public static Data it;
	
	private void Awake()
	{
		// A fresh instance registers only if Data.it is null when it wakes, which is why
		// Game.DefaultData clears it before instantiating.
		if(it)
		{
			Destroy(gameObject);
		}
		else
		{
			it = this;
			name = "[Data]";
			DontDestroyOnLoad(gameObject);
			
			print("&&&&&&&&&&&& NEW DATA!");
		}	
	}
	
	private void Update()
	{
	}
	
	/// <summary>
	/// Only mode "hero" returns a value; any other mode gives null.
	/// </summary>
	public NPC GetNPCData(string mode, string name = "")
	{
		if(mode == "hero")
		return hero;
		
		return null;
	}

	public Container GetContainerData(string name)
	{
		// Matches the container GameObject's name, not SaveName; the first match wins and an
		// unknown name gives null.
		for(int i=0; i<container.Length; i++)
		if(name == container[i].name)
			return(container[i]);
		
		return null;
	}
	
	
	public int GetContainerCount(string name)
	{
		for(int i=0; i<container.Length; i++)
		if(name == container[i].name)
			return(container[i].items.Length);
		
		return 0;
	}
	
	 public bool SaveIt(string name)
	{
		// Keys come from the prefix and array index, e.g. prefix "S0" gives "S0DC0", "S0DC1", so
		// reordering containers changes which saved list each one reads.
		for(int i=0; i<container.Length; i++)
		{
			container[i].SaveIt(name + "DC" + i);
		}
		
		hero.SaveIt(name + "HNPC");
		
		return true;		
	}
	
	public bool LoadIt(string name)
	{
		
		for(int i=0; i<container.Length; i++)
		{
			container[i].LoadIt(name + "DC" + i);
		}	
		
		hero.LoadIt(name + "HNPC");
		
		return true;
	}
	
}
