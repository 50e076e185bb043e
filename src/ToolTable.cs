/*
 * Shows the shovel, axe and pickaxe counts from Game.I on the tool table. The table is visible
 * only on the world map, with no menu open, while a Match3 board exists.
 */
using UnityEngine;

using TMPro;
using UnityEngine.UI;

public class ToolTable : MonoBehaviour
{
public TMP_Text Shovel;
public TMP_Text Axe;
public TMP_Text Pickaxe;

private HUDFX hud;

	// Use this for initialization
	void Start ()
	{
        hud = GetComponent<HUDFX>();
	}

	// Update is called once per frame
	void Update () 
	{
        UpdateOff();
        UpdateNums();
	}

    private void UpdateOff()
    {
        // Each check returns early, so the level test wins over the menu test, which wins over the
        // board test.
        if (Game.Level != "Worldmap")
        {
            hud.ForceOff = true;
            return;
        }

        if (Game.Menus.Count > 0)
        {
            hud.ForceOff = true;
            return;
        }

        if (Match3.it)
        {
            hud.ForceOff = false;
        }
        else
        {
            hud.ForceOff = true;
        }
    }

    private void UpdateNums()
    {
        // Text is left untouched while hidden; a shovel count of 3 reads "x3".
        if (hud.ForceOff)
        {
            return;
        }
        Shovel.text   = "x" + Game.I["Shovel"];
        Axe.text      = "x" + Game.I["Axe"];
        Pickaxe.text  = "x" + Game.I["Pickaxe"];
    }
}
