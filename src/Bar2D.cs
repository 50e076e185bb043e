using UnityEngine;
using TMPro;

/// <summary>
/// A HUD bar and a settings slider: its child Bar is the fill, its child Text the label. With a
/// GameVariable its Scroll2D knob edits that Game.I key up to MaxVariable.
/// </summary>
public class Bar2D : MonoBehaviour
{
	[HideInInspector]
	public Transform trans;
	public string GameVariable;
	public int MaxVariable = 100;
	public Scroll2D Knob;
	Transform bar;
	TMP_Text textMesh;

	void Awake()
	{
		trans = transform;
		bar = transform.Find("Bar");
		Transform _t = transform.Find("Text");
		if(_t) textMesh = _t.GetComponent<TMP_Text>();
	}

	void Start()
	{
		if(Knob) Knob.Init(this);
	}

	public void SetNumbers(string text, int num, int max)
	{
		if(bar)
		{
			Vector3 _s = bar.localScale;
			_s.x = max > 0 ? 1f * num / max : 0;
			bar.localScale = _s;
		}
		if(textMesh) textMesh.text = text + num + "/" + max;
	}
}
