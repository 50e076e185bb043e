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
		foreach(string _part in dataNPC.custom)
		{
			Transform _t = Core.transform.Find(_part);
			if(_t) _t.gameObject.SetActive(true);
		}
		
		foreach(IdColor _c in dataNPC.color)
		{
			Transform _t = Core.transform.Find(_c.id);
			if(_t && _t.GetComponent<SpriteRenderer>()) _t.GetComponent<SpriteRenderer>().color = _c.color;
		}
	}
}
