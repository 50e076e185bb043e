/*
 * Hides this object by pushing it 2000 units back along z while Game.I[VarInt] is below
 * NumberToShow. When the value reaches exactly NumberToShow, it sends UseIt to the object's own
 * components once no menu is open.
 */
using UnityEngine;

public class VarsPseudoHider : MonoBehaviour
{
public string VarInt;

public int NumberToShow;

private Vector3 initPos;

private Transform trans;

public bool makeTalk;

private int oldInt = -111;

	void Start()
	{
		trans = transform;
		// The offsets below are relative to this position, so the object must not be moved
		// elsewhere after Start.
		initPos = trans.position;
    }

	// Update is called once per frame
	void Update ()
	{
        if (Game.I[VarInt] != oldInt)
        {
            oldInt = Game.I[VarInt];

            if (Game.I[VarInt] >= NumberToShow)
            {
                trans.position = initPos;
                if (Game.I[VarInt] == NumberToShow)
                {
                    makeTalk = true;
                }
            }
            else
            {
                trans.position = initPos + new Vector3(0, 0, -2000);
            }
        }

        if (Game.Menus.Count > 0)
        {
            return;
        }

        if (!makeTalk)
        {
            return;
        }

        // The flag is cleared before sending, so UseIt fires once per arrival and waits while
        // menus are open.
        makeTalk = false;
        SendMessage( "UseIt", null, SendMessageOptions.DontRequireReceiver );
	}
}
