using UnityEngine;

/// <summary>
/// A map decoration that turns by Speed each frame while QuestMap lets it.
/// </summary>
public class AutoTurn : MonoBehaviour
{
	public float Speed = 1f;
	bool isOn = true;

	void Update()
	{
		if(isOn) transform.Rotate(new Vector3(0, 0, Speed * Game.delta));
	}

	public void PlayIt(bool on)
	{
		isOn = on;
	}
}
