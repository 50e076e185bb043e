using UnityEngine;

/// <summary>
/// A piece of clothing: Group is the outfit slot it belongs to (Head, Body, Legs, Foots).
/// </summary>
public class ClothControl : MonoBehaviour
{
	public string Group;
}
