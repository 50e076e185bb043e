/*
 * Runs the world map. Each frame it hides the map backgrounds while a Match3 board with its own
 * background is up, and shows them again once no board exists. It also lets the mouse drag the
 * camera and recenters the camera on a plain click. A press stores its start point in world space;
 * past 0.2 units of movement the drag switches to screen-pixel deltas. On fixed steps it points
 * Direction at the highest switched-on "Quest" sub-level whenever the Quest counter changes. When
 * the MapFX value changes it toggles decorative map objects and animations.
 */
using UnityEngine;

using UnityEngine.UI;

public class QuestMap : MonoBehaviour
{
public static int LocationNum;
public static QuestMap it;
public GameObject Backgrounds;
private SubLevels[] Subs;
public AudioClip[] MusicClips;
private Vector3 DragInitPos;
private bool DragByMouse;

/// <summary>
/// Starts at -111 so the first CheckDirection passes its change test unless the counter already
/// holds that value.
/// </summary>
private int oldQuest = -111;
private int MapFX;

public GameObject[] MapToHide;
public Animer[] MapToStop;
public AutoTurn[] AutoTurnToStop;

	void Awake()
	{
		it = this;
        MapFX = 4221;
    }

	// Use this for initialization
	void Start ()
	{
		Subs = FindObjectsOfType(typeof(SubLevels)) as SubLevels[];
		// The world map shows the HUD, which lets the pause key work.
		Game.ShowHUD = true;
	}

	void FixedUpdate()
	{
        CheckDirection();
	}

	// Update is called once per frame
	void Update () 
	{
        CheckBackActive();

        if (Input.GetMouseButton(0))
        {
            if (!DragByMouse)
            {
                // A drag starts only after a press was recorded and the pointer has moved more
                // than 0.2 world units; from then on DragInitPos holds screen pixels instead.
                if ((DragInitPos != Vector3.zero)&&(Vector2.Distance(DragInitPos, Game.MouseWorld)>0.2f))
                {
                    DragByMouse = true;
                    DragInitPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
                }
            }
            else
            {
                // Moving the mouse 50 pixels right shifts the view by 50 × 0.02 = 1 unit left, so
                // the map follows the pointer.
                CameraView.view += new Vector3(DragInitPos.x - Input.mousePosition.x, DragInitPos.y - Input.mousePosition.y, 0) * 0.02f;
                DragInitPos     = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            }
        }

        if (Backgrounds.activeSelf)
        {
            MapFXWork();
        }
    }

    void OnMouseDown()
    {
        DragInitPos = new Vector3(Game.MouseWorld.x, Game.MouseWorld.y, 0);
    }

    void OnMouseUp()
    {
        if (!DragByMouse)
        {
            CheckClick();
        }
        
        DragByMouse = false;
        DragInitPos = Vector3.zero;
    }

    private void CheckClick()
    {
        // Clicks only recenter the camera while no menu and no Match3 board is open.
        if (Game.Menus.Count>0)
        {
            return;
        }
        if (Match3.it)
        {
            return;
        }
        CameraView.view = new Vector3(Game.MouseWorld.x, Game.MouseWorld.y, 0);
    }

    private void CheckDirection()
	{
		if (Game.I["Quest"] == oldQuest)
		{
			return;
		}
        if (Match3.it)
        {
            return;
        }
        if (Game.Menus.Count > 0)
        {
            return;
        }

        // Find farest level
        oldQuest = Game.I["Quest"];
        int maxQuest = 0;
        SubLevels maxSubLevel = null;
        foreach (SubLevels sub in Subs)
        {
            // The strict greater-than keeps the first of equal LevelNums and never picks a level
            // numbered 0 or below.
            if ((sub.QuestName == "Quest")&&(sub.isOn)&&(sub.LevelNum > maxQuest))
            {
                maxQuest = sub.LevelNum;
                maxSubLevel = sub;
            }
        }
        if (maxSubLevel)
		{
			Direction.target = maxSubLevel.transform;
		}
	}

    private void CheckBackActive()
    {
        if (Match3.it)
        {
            // Backgrounds stay shown under a Match3 board that has no Background of its own.
            if ((Backgrounds.activeSelf)&&(Match3.it.Background))
            {
                Backgrounds.SetActive(false);
            }
        }
        else
        {
            if (!Backgrounds.activeSelf)
            {
                Backgrounds.SetActive(true);
            }
        }
    }

    private void MapFXWork()
    {
        if (MapFX != Game.I["MapFX"])
        {
            MapFX = Game.I["MapFX"];
            bool onState = true;
            // A MapFX of 0 or below hides MapToHide and stops the animators; any positive value
            // restores them.
            if (MapFX <= 0)
            {
                onState = false;
            }

            for (int i = 0; i < MapToHide.Length; i++)
            {
                MapToHide[i].SetActive(onState);
            }
            for (int i = 0; i < MapToStop.Length; i++)
            {
                MapToStop[i].PlayIt(onState);
            }
            for (int i = 0; i < AutoTurnToStop.Length; i++)
            {
                AutoTurnToStop[i].PlayIt(onState);
            }
        }
    }
}
