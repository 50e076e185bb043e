/*
 * Reveals a leading run of Objects according to the integer Game.I[VarInt], rechecking on awake,
 * on enable and each fixed step. It also maps a given object back to a quest number.
 */
using UnityEngine;

public class VarsGroupHider : MonoBehaviour
{
public string VarInt;

public int Number;

public GameObject[] Objects;

/// <summary>
/// -111 makes the first CheckInt apply visibility unless the variable already equals it.
/// </summary>
private int oldInt = -111;

	void Awake()
	{
		CheckInt();
	}

	void FixedUpdate()
	{
		CheckInt();
	}

    void OnEnable()
	{
		CheckInt();
	}

	void CheckInt()
	{
		if ( Game.I[VarInt] != oldInt )
		{
			print("NEW VARIABLE: " + Game.I[VarInt]);
			
            oldInt = Game.I[VarInt];

            for ( int i=0; i<Objects.Length; i++)
            {
                // Object i shows when i + Number is at most the value: with Number 2 and value 4,
                // indexes 0 to 2 show.
                if (( i+Number ) > oldInt)
                {
                    Objects[i].SetActive(false);
                }
                else
                {
                    Objects[i].SetActive(true);
                }
            }
		}
	}

    public void GetQUESTNUM( GameObject gameObj )
    {
        for (int i = 0; i < Objects.Length; i++)
        {
            if (gameObj == Objects[i])
            {
                // index start: 0
                Match3.QUESTNUM = (i + Number + 1);
                print("SET QUESTNUM: " + Match3.QUESTNUM);
            }
        }
    }
}
