using UnityEngine;
using TMPro;

/// <summary>
/// The board's curtains; ReColor tints them and names the result.
/// </summary>
public class Curtains : MonoBehaviour
{
	public void ReColor(string mode, Color clr)
	{
		foreach(SpriteRenderer _sr in GetComponentsInChildren<SpriteRenderer>())
		_sr.color = clr;
		
		Transform _txt = transform.Find("Text");
		if(_txt) _txt.GetComponent<TMP_Text>().text = Lang.T(mode);
	}
}
