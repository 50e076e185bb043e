using UnityEngine;
using TMPro;
using static Game;
using static Match3;    //connect with Match3.cs  (static - to allow use variables of Match3)

/// <summary>
/// Lock tile placed over a board cell; it takes damage of a matching Mode and unlocks the cell once
/// its HP runs out.
/// </summary>
public class Locker : MonoBehaviour
{
	public Vector2Int Place;        //slot position 'X Y'
	string fallMode = string.Empty;
	Transform trans;                //link to transform
	Vector3 startScale;             //link to transform start scale
	public string Mode = "near";    //Lock damage type (near, zap)
	Vector2 offset;                 //position offset 
	bool Inited;
	TMP_Text textMesh;
	public int HP;                  //heals
	public int MinusHP;             //damage
	[TextArea(5, 20)]
	public string TipsText;         //"?" text under tile
	                                //-----------------------------------
	public void Init()              //set tile to inital state: scale and position
	{
		Inited = true;
		trans = transform;                                                              //Cache a Transform component for better performance.
		// Centres the grid on the Match3 parent, e.g. Size.x 8 gives 3.5, so column 0 sits at
		// -3.5.
		offset = new Vector2(Match3.it.Size.x * 0.5f - 0.5f + Match3.it.Offset.x, Match3.it.Size.y * 0.5f - 0.5f + Match3.it.Offset.y);
		trans.parent = Match3.it.transform;                                             //Set all tiles to Match3 parent
		trans.localPosition = new Vector2(Place.x - offset.x, Place.y - offset.y);      //Set all tiles to world positions
		startScale = trans.localScale;                                                  //save current scale to startScale
		// Moves the tile in front of the other tiles on z.
		trans.position += new Vector3(0, 0, -1);
		fallMode = string.Empty;

		if (transform.Find("Table"))
			textMesh = transform.Find("Table/Text").GetComponent<TMP_Text>();
	}
	//...............................................
	public void SetPlace(Vector2Int place)		//change place
	{
		Place = place;
	}
	//------------------------------------------------------------
	void FixedUpdate()							//like Update() every 0.02 seconds
	{
		if (!Match3.it)
		{
			Destroy(gameObject);
			return;
		}
		// While dying, the tile only spins and shrinks, and it does not react to Match3 state.
		if (onceDead)
		{
			DeadWork();
			return;
		}
		//-------------------
		if (!Inited)
			return;
		//--------------------
		if (fallMode == string.Empty)
		{
			// z also depends on Place, so tiles on different diagonals overlap in a fixed order.
			Vector3 pos = new Vector3(Place.x - offset.x, Place.y - offset.y, (Place.x - Place.y) * -0.1f - 1);
			trans.localPosition = Vector3.Lerp(trans.localPosition, pos, delta * 0.15f);
			//........................
			if (MinusHP > 0)
			{
				// Damage is applied in one batch; MinusHP is reset so the same hit is counted only
				// once.
				HP -= MinusHP;
				MinusHP = 0;
				if (HP > 0)
				{
					if (textMesh)
						textMesh.text = string.Empty + HP;
				}
				else
				{
					onceDead = true;
					deadTimer = Time.time + 3;
					if (Match3.it)              //set -1 for game counter in it a tasks for label
					{
						Match3.it.TaskMinus(gameObject.name, 1);
						//------------
						if (Match3.LockMap[Place.x, Place.y])
							Match3.LockMap[Place.x, Place.y] = null;
					}
					// Turning off the collider stops hover tips and further hits during the death
					// animation.
					var box = GetComponent<Collider2D>();
					if (box)
						box.enabled = false;
				}
			}
		}
	}
	//.............................................
    bool onceDead;
    float deadTimer;
	void DeadWork()
    {
        Vector3 ang = transform.localEulerAngles;
        // Spins at 350 degrees per second while the scale shrinks toward zero until deadTimer runs
        // out.
        ang.z -= 350 * Time.fixedDeltaTime;
        transform.localEulerAngles = ang;
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero,
            3 * Time.fixedDeltaTime);
        if (deadTimer < Time.time)
            Destroy(gameObject);
    }
    public void CrushHP(string _mode)			//recived crush using mode string
	{
		// Each matching hit sets MinusHP to 1 instead of adding to it, so several hits in one step
		// count as one.
		if (_mode == Mode)      //compare for correct damage type
			MinusHP = 1;
	}
	//...........................
	public void ReHP(int n)		//recived new HP value from map constructor
	{
		HP = n;
		if (textMesh)
			textMesh.text = string.Empty + HP;
	}
	//.............................
	private void OnMouseOver()
	{
		if (!Inited)
			return;
		//-----------------------
		Tips.it.Show(TipsText, 0.1f);
	}
}
