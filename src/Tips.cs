using UnityEngine;
using TMPro;

/// <summary>
/// The one tooltip. Callers show it every frame the pointer is over them, so it clears once they stop.
/// </summary>
public class Tips : MonoBehaviour
{
	public static Tips it;
	TMP_Text textMesh;
	float timer;

	void Awake()
	{
		it = this;
		textMesh = transform.Find("Text").GetComponent<TMP_Text>();
	}

	public void Show(string text, float seconds)
	{
		textMesh.text = Lang.T(text);
		timer = seconds;
	}

	void Update()
	{
		if(timer <= 0) return;
		
		// Unscaled, so tips of menu buttons clear while menus pause time.
		timer -= Time.unscaledDeltaTime;
		if(timer <= 0) textMesh.text = string.Empty;
	}
}
