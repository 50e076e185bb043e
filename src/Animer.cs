using UnityEngine;

/// <summary>
/// A map decoration whose Animator QuestMap stops and starts with MapFX.
/// </summary>
public class Animer : MonoBehaviour
{
	public void PlayIt(bool on)
	{
		GetComponent<Animator>().enabled = on;
	}
}
