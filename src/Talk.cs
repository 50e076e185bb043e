using UnityEngine;
using TMPro;

/// <summary>
/// A menu that talks. In AskMode its choice buttons come from a child MenuList in mode "talk"; the
/// pressed choice becomes Game.Answer and closes the menu.
/// </summary>
public class Talk : MonoBehaviour
{
	[HideInInspector]
	public bool AskMode;

	void Awake()
	{
		Game.Answer = string.Empty;
	}

	public void SendText(string text)
	{
		transform.Find("Text").GetComponent<TMP_Text>().text = Lang.T(text);
	}

	void Update()
	{
		// Only the topmost menu answers, so a button that already closed this menu is not read again.
		if(!AskMode || Game.MENU != gameObject) return;
		if(!Button.LastButton || !Button.LastButton.transform.IsChildOf(transform)) return;
		
		Game.Answer = Button.LastButton.GetComponent<Button>().Text.text;
		Button.LastButton = null;
		Game.it.CloseMenu(1);
	}
}
