/*
 * Empty MonoBehaviour: its Start and Update methods contain no code.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Core : MonoBehaviour
{
	void Start()
	{
		
	}

	void Update()
	{
		
	}
}
