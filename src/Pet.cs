/*
 * Empty MonoBehaviour: its Start and Update methods contain no code.
 */
using UnityEngine;


public class Pet : MonoBehaviour
{

	
	void Start()
	{
		
	}

	void Update()
	{
	}
}
