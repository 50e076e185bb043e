using UnityEngine;

using TMPro;
using UnityEngine.UI;

public class RightPanel : MonoBehaviour
{
private HUDFX hud;

	// Use this for initialization
	void Start ()
	{
        hud = GetComponent<HUDFX>();
        hud.ForceOff = false;
	}

	// Update is called once per frame
	void Update () 
	{
        UpdateOff();
	}

    /// <summary>
    /// The panel shows on the world map only while a Match3 board is open, and is forced off
    /// everywhere else.
    /// </summary>
    private void UpdateOff()
    {
        if ((Game.Level=="Worldmap")&&(Match3.it))
        {
            hud.ForceOff = false;
            return;
        }
        hud.ForceOff = true;
    }
}
