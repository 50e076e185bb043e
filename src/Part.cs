using UnityEngine;

/// <summary>
/// A particle of Game.Parts; each copy removes itself after a short life.
/// </summary>
public class Part : MonoBehaviour
{
	public int Count = 5;
	public float Life = 0.5f;

	/// <summary>
	/// Count scaled by the strength, rounded up, at least one.
	/// </summary>
	public int GetCount(float strength)
	{
		return Mathf.Max(1, Mathf.CeilToInt(Count * strength));
	}

	void Start()
	{
		Destroy(gameObject, Life);
	}
}
