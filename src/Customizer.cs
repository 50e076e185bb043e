using UnityEngine;

/// <summary>
/// The hero's look: the parts under Core that the NPC data names, in its colours.
/// </summary>
public class Customizer : MonoBehaviour
{
	public GameObject Core;
	[HideInInspector]
	public string dataType;
	[HideInInspector]
	public NPC dataNPC;

	public void ReInit()
	{
		// A part shows while custom names it, so a piece taken off hides again.
		for(int i=0; i<Core.transform.childCount; i++)
		{
			GameObject _part = Core.transform.GetChild(i).gameObject;
			_part.SetActive(System.Array.IndexOf(dataNPC.custom, _part.name) >= 0);
		}
		
		foreach(IdColor _c in dataNPC.color)
		{
			Transform _t = Core.transform.Find(_c.id);
			if(_t && _t.GetComponent<SpriteRenderer>()) _t.GetComponent<SpriteRenderer>().color = _c.color;
		}
	}

	// The outfit list (mode "custom") shows the first entries of custom, one a slot; those
	// beyond its slots stay as they are.
	public void GetArray(MenuList ML)
	{
		if(ML.Mode == "custom") MenuList.LastArray = (string[])dataNPC.custom.Clone();
	}

	public void SetArray(Button btn)
	{
		if(btn.MASTER.Mode != "custom") return;
		for(int i=0; i<btn.MASTER.MenuNames.Length && i<dataNPC.custom.Length; i++)
		{
			dataNPC.custom[i] = btn.MASTER.MenuNames[i];
		}
		ReInit();
	}
}
