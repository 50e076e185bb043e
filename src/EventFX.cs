/*
 * Keeps countdown values and a movement direction for an event effect, and plays animations
 * through the attached Animator when one is present. Remover, Appear and InitToRemove load the
 * counters; MakeStep counts EscapeTimer down once per call and points Direction downward on the
 * call that empties it.
 */
using UnityEngine;

public class EventFX : MonoBehaviour
{
	public int NeedCount = 10;
	public GameObject NeedItem;
	public int Power = 1;

	int RemoveTimer;
	int AppearTimer;
	int TimeToRemove;
	public int EscapeTimer;
	public int AttackTimer;
	public string DoneAnim = "done";

	public Vector3 PosCorrect = Vector3.zero;
	Vector3 Direction;

	Animator anim;

	//---------------------------------
	void Awake()
	{
		anim = GetComponent<Animator>();
	}
	//---------------------------------
	void Update()
	{
	}
	//---------------------------------
	public void Remover()
	{
		RemoveTimer = 30;
		Direction = new Vector3(0.75f, 0, 0);
	}
	//------------------------------
	public void InitToRemove()
	{
		TimeToRemove = 50;
		Vector3 _place = transform.position + new Vector3(-1, 2, -1f);

		Game.PlaySFX(Lib.SFX("Win"));
		Game.it.CreateText("DONE!", _place, Color.yellow, Random.Range(-10,10), 1f);

		if (anim)
		{
			anim.CrossFade(DoneAnim, 0.02f);
		}
	}
	//------------------------------
	public void Appear()
	{
		AppearTimer = 50;
	}
	//------------------------------
	public void MakeStep()
	{
		// Only a positive EscapeTimer counts down, so zero or negative values never change
		// Direction; starting from 3, the third call switches it.
		if (EscapeTimer > 0)
		{
			EscapeTimer--;
			if (EscapeTimer <= 0)
			{
				Direction = new Vector3(0, -0.75f, 0);
			}
		}
	}
	//------------------------------
	public void PlayAnim(string name)
	{
		if (anim)
		{
			anim.CrossFade(name, 0.02f);
		}
	}
	//------------------------------
} // End of class
