/*
 * Plays three opening cutscene menus in turn and then an ending one once Game.I["Quest"] reaches
 * 150, using Game.I["Cutscene"] as the step counter. The check runs every frame but does nothing
 * while any menu is open, so each cutscene waits for the previous one to close. The counter is
 * raised before opening, so each scene plays once.
 */
using UnityEngine;

public class Cutscenes : MonoBehaviour {

	void Start () {
	
	}
	
    void Update() {
        CutsceneInit();        
    }

    void CutsceneInit() {
        if (Game.Menus.Count > 0) return;
        // Steps 0 to 2 advance at once, step 3 waits for the quest value, and 4 or more means all
        // scenes have played.
        if (Game.I["Cutscene"] > 3) return;
        switch (Game.I["Cutscene"]) {
            case 0:
                Game.I["Cutscene"] += 1;
                Game.it.OpenMenu("Cut1", null, string.Empty, true, null);
                break;
            case 1:
                Game.I["Cutscene"] += 1;
                Game.it.OpenMenu("Cut2", null, string.Empty, true, null);
                break;
            case 2:
                Game.I["Cutscene"] += 1;
                Game.it.OpenMenu("Cut3", null, string.Empty, true, null);
                break;
            case 3:
                if (Game.I["Quest"] >= 150) {
                   
                    Game.I["Cutscene"] += 1;
                    Game.it.OpenMenu("CutEnd", null, string.Empty, true, null);
                }
                break;
            default:
                break;

        }

        
    }

}
