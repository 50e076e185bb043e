/*
 * Turns the four inspector arrays into lookups by asset name. Awake fills one static dictionary
 * per array, so the static getters work from any class without a reference to this object. Each
 * getter gives null for a name that is not listed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's library of things made by name: menu objects, board pieces, sounds and sprites.
/// </summary>
public class Lib : MonoBehaviour
{
	public GameObject[] Objects;
	public GameObject[] Others;
	public AudioClip[] Sounds;
	public Sprite[] Sprites;

	public static Dictionary<string, GameObject> obj = new Dictionary<string, GameObject>();
	static Dictionary<string, GameObject> others = new Dictionary<string, GameObject>();
	static Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
	static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

	void Awake()
	{
		// The dictionaries are made new rather than added to, so the Awake of a later Lib drops
		// every entry of an earlier one.
		obj = new Dictionary<string, GameObject>();
		others = new Dictionary<string, GameObject>();
		sounds = new Dictionary<string, AudioClip>();
		sprites = new Dictionary<string, Sprite>();
		
		// Assignment by indexer rather than Add means two assets with one name keep the later one
		// and raise no error.
		foreach(GameObject _o in Objects) obj[_o.name] = _o;
		foreach(GameObject _o in Others) others[_o.name] = _o;
		foreach(AudioClip _s in Sounds) sounds[_s.name] = _s;
		foreach(Sprite _s in Sprites) sprites[_s.name] = _s;
	}
	
	public static GameObject OBJ(string name)
	{
		return obj.ContainsKey(name) ? obj[name] : null;
	}
	
	public static GameObject OTHER(string name)
	{
		return others.ContainsKey(name) ? others[name] : null;
	}
	
	public static AudioClip SFX(string name)
	{
		return sounds.ContainsKey(name) ? sounds[name] : null;
	}
	
	public static Sprite SPRITE(string name)
	{
		return sprites.ContainsKey(name) ? sprites[name] : null;
	}
}
