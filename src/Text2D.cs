using UnityEngine;
using TMPro;

/// <summary>
/// Floating text of Game.CreateText: rises and removes itself after about a second.
/// </summary>
public class Text2D : MonoBehaviour
{
	public float Life = 1f;
	public float Speed = 0.02f;
	TMP_Text textMesh;

	void Awake()
	{
		textMesh = GetComponent<TMP_Text>();
	}

	public void RenameText(string text)
	{
		textMesh.text = text;
	}

	public void SetTextColor(Vector4 clr)
	{
		textMesh.color = clr;
	}

	void Update()
	{
		transform.position += new Vector3(0, Speed * Game.deltaB, 0);
		Life -= Game.deltaB * 0.02f;
		if(Life <= 0) Destroy(gameObject);
	}
}
