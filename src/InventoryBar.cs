/*
 * Shows a bar of consumable slots only on a Match3 board with no menu open and at least one listed
 * item in stock. It keeps each slot's visibility and count label in step with the counts in
 * Game.I. GetArray with mode "uses" must run before Update, since it binds the MenuList and
 * creates the change caches.
 */
using UnityEngine;

public class InventoryBar : MonoBehaviour
{
	bool oldOn;
	HUDFX hudFX;

	MenuList MyMenuList;

	int[] oldNum;
	bool[] oldShow;

	//------------------------------
	void Awake()
	{
		oldOn = true;
		hudFX = GetComponent<HUDFX>();
		hudFX.ON(false);
	}
	//------------------------------
	void Update()
	{
		OnOffControl();
		SlotsControl();
	}
	//------------------------------
	private void OnOffControl()
	{
		bool _chck = false;

		if (Match3.it)
		{
			_chck = true;
		}
		if (Game.Menus.Count > 0)
		{
			_chck = false;
		}

		if (_chck)
		{
			bool _isSomething = false;
			for (int i = 0; i < MyMenuList.butt.Length; i++)
			{
				// Slot content names double as Game.I keys for stock counts.
				if (Game.I[MyMenuList.butt[i].MyContent.name] > 0)
				{
					_isSomething = true;
					break;
				}
			}
			_chck = _isSomething;
		}

		if (_chck != oldOn)
		{
			oldOn = _chck;
			hudFX.ON(_chck);
		}
	}
	//------------------------------
	private void SlotsControl()
	{
		for (int i = 0; i < MyMenuList.butt.Length; i++)
		{
			bool _chck = false;

			int _num = Game.I[MyMenuList.butt[i].MyContent.name];
			if (_num > 0)
			{
				_chck = true;
			}

			if (oldShow[i] != _chck)
			{
				oldShow[i] = _chck;
				MyMenuList.butt[i].ContentOn(_chck);
			}

			if (oldNum[i] != _num)
			{
				oldNum[i] = _num;
				if (_num > 0)
				{
					MyMenuList.butt[i].RenameText(string.Empty + _num);
				}
				else
				{
					MyMenuList.butt[i].RenameText(string.Empty);
				}
			}
		}
	}
	//------------------------------
	public void GetArray(MenuList ML)
	{
		if (ML.Mode == "uses")
		{
			MyMenuList = ML;

			oldNum = new int[7];
			oldShow = new bool[7];

			for (int i = 0; i < oldNum.Length; i++)
			{
				// These starting values make the first SlotsControl pass hide every empty slot and
				// write every label.
				oldNum[i] = -111;
				oldShow[i] = true;
			}

			// The seven slot names line up with the seven cache entries above.
			MenuList.LastArray = new string[7];

			MenuList.LastArray[0] = "UseAll";
			MenuList.LastArray[1] = "UseHP";
			MenuList.LastArray[2] = "UseEn";
			MenuList.LastArray[3] = "UseArrow";
			MenuList.LastArray[4] = "UseTrap";
			MenuList.LastArray[5] = "UseChaos";
			MenuList.LastArray[6] = "UseStop";
		}
	}
} // End of class
