/*
 * Implements consumable items for a match-3 board. UseMyContent uses the GameObject's name both as
 * the key into the Game.I inventory counts and as the switch label that picks the effect. The
 * effects are: restore the statically imported HP and Energy; remove a random unlocked foe; drop
 * about half of the ordinary tiles; stop time; or collect a random item tile. The count goes down
 * only when an effect actually runs. BuyIt and CraftIt raise that same count, paying gold from
 * HeroFX.Gold, and CraftIt also spends Recipe ingredients.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static HeroFX;
using static Match3;

public class ItemUse : MonoBehaviour
{
	/// <summary>
	/// Ingredients for CraftIt: every entry's num must not exceed the Game.I count held under its
	/// id.
	/// </summary>
	public IdNum[] Recipe;
	/// <summary>
	/// Amount each purchase or craft adds; BuyIt caps the resulting count at 99.
	/// </summary>
	public int Count = 1;
	public int Price = 999;
	public int CraftPrice;
	[TextArea(5, 20)]
	public string TipsText;
	//.................................................................
	void Start()
	{
	}
	//.................................................................
	void Update()
	{
	}
	//....................................
	public void UseMyContent()
	{
		if (!Match3.it)
			return;
		var _name = gameObject.name;
		// A stock of zero or less exits here, so nothing is shown or spent.
		if (Game.I[_name] <= 0)
			return;
		Block block = null;
		var list = new System.Collections.Generic.List<Block>();
		int r = 0;
		var hp_bar_pos = new Vector3(1.5f, 1.5f, -1);
		switch (_name)
		{
			// A name with no matching case returns before the decrement, so no item is consumed.
			default:
				return;
			//===========================
			case "UseAll":
				// Refills both bars when either is below maximum; with both full it shows a
				// message and returns, keeping the item.
				if(HP<MaxHP || Energy < MaxEnergy)
				{
					HP = MaxHP;
					Energy = MaxEnergy;
					Game.it.CreateText(Lang.T("Max Restore!"), HeroFX.it.transform.position + hp_bar_pos, new Color(1, 0.9f, 0.2f, 1), UnityEngine.Random.Range(-10, 10), 0.75f);
					Game.PlaySFX(Lib.SFX("PickUp9"), 1, 1, false);
					Game.it.CreateText(Lang.T("Max Restore!"), Match3.it.transform.position + new Vector3(0, 1, 0), new Color(0.1f, 0.75f, 1, 1), UnityEngine.Random.Range(-10, 10), 1f);
				} else
				{
					Message.it.Run(Lang.T("Max Health") + "!\n" + Lang.T("Max Energy") + "!");
					return;
				}
				break;
			//===========================
			case "UseHP":
				if (HP < MaxHP)
				{
					// Adds half the maximum, rounded. With MaxHP 30 and HP 20, r is 15, HP becomes
					// 35 and is clamped to 30, while HPPlus and the floating text still get the
					// full 15.
					r = Mathf.RoundToInt(MaxHP * 0.5f);
					HP += r;
					HPPlus += r;
					HeroFX.it.oldSteps = -111;
					HP = Mathf.Clamp(HP, 0, MaxHP);
					Game.it.CreateText("+" + r + " " + Lang.T("Health"), HeroFX.it.transform.position+hp_bar_pos, new Color(1, 0.1f, 0.2f, 1), UnityEngine.Random.Range(-10, 10), 0.75f);
					Game.PlaySFX(Lib.SFX("Menu Clap2"), 1, 1, false);
					Game.it.CreateText(Lang.T("Health")+" +", Match3.it.transform.position + new Vector3(0, 1, 0), new Color(0.1f, 0.75f, 1, 1), UnityEngine.Random.Range(-10, 10), 1f);
				} else
				{
					Message.it.Run(Lang.T("Max Health")+"!");
					return;
				}
				break;
			//===========================
			case "UseEn":
				if (Energy < MaxEnergy)
				{
					r = Mathf.RoundToInt(MaxEnergy * 0.5f);
					Energy += r;
					EnPlus += r;
					HeroFX.it.oldSteps = -111;
					Energy = Mathf.Clamp(Energy, 0, MaxEnergy);
					Game.it.CreateText("+" + r + " " + Lang.T("Energy"), HeroFX.it.transform.position + hp_bar_pos, new Color(0.1f, 1, 0.2f, 1), UnityEngine.Random.Range(-10, 10), 0.75f);
					Game.PlaySFX(Lib.SFX("Menu Clap2"), 1, 1, false);
					Game.it.CreateText(Lang.T("Energy") + " +", Match3.it.transform.position + new Vector3(0, 1, 0), new Color(0.1f, 0.75f, 1, 1), UnityEngine.Random.Range(-10, 10), 1f);
				}
				else
				{
					Message.it.Run(Lang.T("Max Energy") + "!");
					return;
				}
				break;
			//.............................
			case "UseArrow":
				// Gathers foe blocks from every cell, skipping cells that have a LockMap entry.
				for (int x = 0; x < Match3.it.Size.x; x++)
					for (int y = 0; y < Match3.it.Size.y; y++)
					{
						block = Match3.Map[x, y];
						if (LockMap[x, y])
							continue;
						if (block)
							if (block.Type == "foe")
								list.Add(block);
					}
				if (list.Count > 0)
				{
					int pp = UnityEngine.Random.Range(0, list.Count);
					block = list[pp];
					Game.it.Parts(block.parts, block.PartsMulty, block.transform.position, block.PartsSprayer * 0.5f);
					// The chosen foe is zeroed, counted off its task by name, dropped through
					// Faller, and its cell gets a fresh tile.
					block.HP = 0;
					if (Match3.it)
						Match3.it.TaskMinus(block.gameObject.name, 1);
					block.Faller();
					Match3.it.CreateTile(block.Place.x, block.Place.y);
					Game.PlaySFX(Lib.SFX("Bomb8"), 1, 1, false);
					Game.it.CreateText(Lang.T("UseArrow") + "!", Match3.it.transform.position + new Vector3(0, 1, 0), new Color(1f, 0.25f, 0.1f, 1), UnityEngine.Random.Range(-10, 10), 1f);
					Game.QuakeStart(70, 50);
				}
				else
				{
					Message.it.Run(Lang.T("No any monsters on the field!"));
					return;
				}
				break;
			//.............................
			case "UseChaos":
				for (int x = 0; x < Match3.it.Size.x; x++)
					for (int y = 0; y < Match3.it.Size.y; y++)
					{
						block = Match3.Map[x, y];
						if (LockMap[x, y])
							continue;
						if (block)
							if (block.Type != "foe" && block.Type != "creature")
								list.Add(block);
					}
				// Each collected tile falls independently: Range(0, 100) < 50 gives a 50% chance.
				// An empty list still plays the effect and consumes the item.
				foreach (var b in list)
				{
					if (UnityEngine.Random.Range(0, 100) < 50)
						b.Faller();
				}
				Game.PlaySFX(Lib.SFX("Whip"), 1, 1, false);
				Game.it.CreateText(Lang.T("UseChaos") + "!", Match3.it.transform.position + new Vector3(0, 1, 0), new Color(1f, 0.25f, 0.1f, 1), UnityEngine.Random.Range(-10, 10), 1f);
				Game.QuakeStart(70, 50);
				// Refills the holes left by the tiles that fell.
				Match3.it.MakeNewTiles();
				break;
			//.............................
			case "UseStop":
				Game.it.CreateText(Lang.T("UseStop") + "!", Match3.it.transform.position + new Vector3(0, 1, 0), new Color(1f, 1f, 0f, 1), UnityEngine.Random.Range(-10, 10), 1f);
				Game.QuakeStart(50, 50);
				// This case has no failure branch, so the item is always spent.
				Match3.it.StopTime(3);
				Game.PlaySFX(Lib.SFX("PowerUp"), 1, 1, false);
				break;
			//.............................
			case "UseTrap":
				for (int x = 0; x < Match3.it.Size.x; x++)
					for (int y = 0; y < Match3.it.Size.y; y++)
					{
						block = Match3.Map[x, y];
						if (LockMap[x, y])
							continue;
						if (block)
							if (block.GetMode == "item")
								list.Add(block);
					}
				if (list.Count > 0)
				{
					int pp = UnityEngine.Random.Range(0, list.Count);
					block = list[pp];
					Game.it.Parts(block.parts, block.PartsMulty, block.transform.position, block.PartsSprayer * 0.5f);
					Match3.BlockCount = 1;
					// BlockCount is set to 1 just before CheckGetItem runs on the chosen tile. Its
					// result is ignored, and the cell is refilled on the next line either way.
					if (Match3.Map[block.Place.x, block.Place.y].CheckGetItem()) { }
					Match3.it.CreateTile(block.Place.x, block.Place.y);
					Game.PlaySFX(Lib.SFX("Menu Clap2"), 1, 1, false);
					Game.QuakeStart(40, 50);
				}
				else
				{
					Message.it.Run(Lang.T("No any resources on the field!"));
					return;
				}
				break;
		}
		// Only the break paths reach this line, so every failed use keeps the item.
		Game.I[_name]--;
	}
	//.........................................
	public void BuyIt(Button btn)
	{
		// Gold is checked before the 99-item cap; either failure leaves gold and stock untouched.
		if (HeroFX.Gold < Price)
		{
			Game.PlaySFX(Lib.SFX("Menu Clap2"), 1, 1, false);
			Message.it.Run(Lang.T("Not enough gold!"));
			return;
		}
		if (Game.I[gameObject.name] >= 99)
		{
			Game.PlaySFX(Lib.SFX("Menu Clap2"), 1, 1, false);
			Message.it.Run(Lang.T("You have max current items!"));
			print("Check Test Item: " + Game.I[gameObject.name] + " "  + gameObject.name);
			return;
		}
		// The full price is charged even when the cap trims the gain. With 98 held and Count 5,
		// the total becomes 103 and is clamped to 99.
		HeroFX.Gold -= Price;
		Game.I[gameObject.name] += Count;
		if (Game.I[gameObject.name] > 99)
			Game.I[gameObject.name] = 99;
		Game.PlaySFX(Lib.SFX("Menu Clap2"), 1, 1, false);
	}
	//.........................................
	public void CraftIt(Button btn)
	{
		if (Game.I[gameObject.name] >= 99)
		{
			Game.PlaySFX(Lib.SFX("Menu Clap2"), 1, 1, false);
			Message.it.Run(Lang.T("You have max current items!"));
			return;
		}
		bool cn = true;
		int i = 0;
		// Every ingredient is checked before anything is deducted, so a shortfall spends nothing;
		// an empty Recipe always passes.
		for (i = 0; i < Recipe.Length; i++)
		{
			if (Recipe[i].num > Game.I[Recipe[i].id])
			{
				cn = false;
				break;
			}
		}
		if (!cn)
		{
			Game.PlaySFX(Lib.SFX("Menu Clap2"), 1, 1, false);
			Message.it.Run(Lang.T("Need more ingredients!"));
			return;
		}
		// Gold is checked only after the ingredients; both checks must pass before the loop below
		// subtracts them.
		if (HeroFX.Gold < CraftPrice)
		{
			Game.PlaySFX(Lib.SFX("Menu Clap2"), 1, 1, false);
			Message.it.Run(Lang.T("You need gold:")+" " + CraftPrice+" !");
			return;
		}
		//-----------
		for (i = 0; i < Recipe.Length; i++)
			Game.I[Recipe[i].id] -= Recipe[i].num;
		Message.it.Run(Lang.T("Created!"));
		HeroFX.Gold -= CraftPrice;
		// Unlike BuyIt, no 99 cap is applied after adding, so 98 plus a Count of 2 gives 100.
		Game.I[gameObject.name] += Count;
		Game.PlaySFX(Lib.SFX("Menu Clap2"), 1, 1, false);
	}
	//.............................................
	public void GetTips(Button _btn = null)
	{
		// The tip key is "tips" followed by the object name, shown with a 0.1 argument.
		Tips.it.Show("tips" + gameObject.name, 0.1f);
	}
	//.............................................
	public string GetPrice()
	{
		// Returns the price followed by the localized word for gold, such as "999 Gold" with the
		// default Price.
		return "" + Price + " " + Lang.T("Gold");
	}
}
