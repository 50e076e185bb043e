/*
 * Empty MonoBehaviour: its Start and Update methods contain no code.
 */
using UnityEngine;

public class House : MonoBehaviour
{
	
	
	void Start()
	{
		
	}

	void Update()
	{
		
	}
}
