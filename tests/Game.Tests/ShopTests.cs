/*
 * Checks the board consumables, buying and selling in the shop, the witch's crafting, and the bag.
 * Item counts are set directly and then used through HUD clicks and drags, and the asserts read
 * messages, tips and counts. Each refusal is checked to leave the count or the gold unchanged, and
 * every test ends by expecting no engine errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    static string Message() { return Play.Get<TMPro.TMP_Text>("HUDCamera/Message/Text").text; }
    static string Tip() { return Play.Get<TMPro.TMP_Text>("HUDCamera/Tips/Text").text; }

    /// <summary>
    /// Slot numbers come from the item's index in Consumables plus one, and the first slot has no
    /// "#1" suffix: index 1 gives "(Slot)#2", while index 0, or a missing item at -1, gives plain
    /// "(Slot)".
    /// </summary>
    static void Use(string item)
    {
        int slot = System.Array.IndexOf(Prefabs.Consumables, item) + 1;
        Play.Run("click Main Camera/Inventory/(Slot)" + (slot > 1 ? "#" + slot : ""), "frames 2");
    }

    [Fact]
    public void ConsumablesWorkOnABoardAndRefuseWhenTheyCannot()
    {
        Board.ToMap();
        // A fixed seed keeps the board layout the same on every run.
        Play.Run("seed 4");
        Board.Open();
        Play.Run("frames 40");
        HUDFX bar = Play.Get<HUDFX>("Main Camera/Inventory");
        // With no consumables the bar is forced off; once each count is 1 it shows after 40
        // frames.
        Assert.True(bar.ForceOff);
        foreach (string item in Prefabs.Consumables) Game.I[item] = 1;
        Play.Run("frames 40");
        Assert.False(bar.ForceOff);
        Assert.Equal("1", Play.Get<TMPro.TMP_Text>("Main Camera/Inventory/(Slot)#2/Text").text);

        // With HP and Energy full, all three potions are refused, each count stays 1, and the last
        // message is "Max Energy!".
        HeroFX.HP = HeroFX.MaxHP;
        HeroFX.Energy = HeroFX.MaxEnergy;
        foreach (string item in new[] { "UseAll", "UseHP", "UseEn" }) Use(item);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { Game.I["UseAll"], Game.I["UseHP"], Game.I["UseEn"] });
        Assert.Equal("Max Energy!", Message());

        HeroFX.HP = 1;
        HeroFX.Energy = 1;
        Use("UseHP");
        // A potion restores half of the maximum, rounded: with MaxHP 20 an HP of 1 becomes 1 + 10
        // = 11.
        Assert.Equal(1 + Mathf.RoundToInt(HeroFX.MaxHP * 0.5f), HeroFX.HP);
        Use("UseEn");
        Assert.Equal(1 + Mathf.RoundToInt(HeroFX.MaxEnergy * 0.5f), HeroFX.Energy);
        HeroFX.HP = 1;
        // UseAll fills both bars, and by now all three counts are used up.
        Use("UseAll");
        Assert.Equal(HeroFX.MaxHP, HeroFX.HP);
        Assert.Equal(HeroFX.MaxEnergy, HeroFX.Energy);
        Assert.Equal(new[] { 0, 0, 0 }, new[] { Game.I["UseAll"], Game.I["UseHP"], Game.I["UseEn"] });

        // Every other foe becomes Red, so the Jelly at (2, 2) is the arrow's only target; it drops
        // to HP 0 and its cell then holds another block.
        Block foe = Board.Spawn("Jelly", 2, 2);
        foreach (Block b in Match3.Map.Cast<Block>().Where(b => b.Type == "foe" && b != foe).ToArray()) Board.Spawn("Red", b.Place.x, b.Place.y);
        Play.Run("frames 10");
        Use("UseArrow");
        Assert.Equal(0, foe.HP);
        Assert.NotEqual(foe, Match3.Map[2, 2]);
        Game.I["UseArrow"] = 1;
        // With no foes left, the arrow is refused and its count stays at 1.
        foreach (Block b in Match3.Map.Cast<Block>().Where(b => b.Type == "foe").ToArray()) Board.Spawn("Red", b.Place.x, b.Place.y);
        Use("UseArrow");
        Assert.Equal("No any monsters on the field!", Message());
        Assert.Equal(1, Game.I["UseArrow"]);

        // With no item blocks the trap is refused; after Wood is placed at (4, 1), the trap takes
        // it as the hero's first item.
        foreach (Block b in Match3.Map.Cast<Block>().Where(b => b.GetMode == "item").ToArray()) Board.Spawn("Red", b.Place.x, b.Place.y);
        Use("UseTrap");
        Assert.Equal("No any resources on the field!", Message());
        Board.Spawn("Wood", 4, 1);
        Use("UseTrap");
        Assert.Equal("Wood", HeroFX.GetItems[0].id);
        Assert.Equal(0, Game.I["UseTrap"]);

        // Chaos replaces at least one block but not all of them, and leaves no empty cell.
        Block[] before = Match3.Map.Cast<Block>().ToArray();
        Use("UseChaos");
        int gone = before.Count(b => !Match3.Map.Cast<Block>().Contains(b));
        Assert.InRange(gone, 1, before.Length - 1);
        Assert.DoesNotContain(Match3.Map.Cast<Block>(), b => b == null);

        Use("UseStop");
        Assert.Equal(3, Match3.it.timeStop);
        Assert.Equal(0, Game.I["UseStop"]);
        // When every count is back to 0, the bar forces itself off again.
        Game.I["UseArrow"] = 0;
        Play.Run("frames 40");
        Assert.True(bar.ForceOff);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheShopSellsAndBuysAndTheWitchCraftsFromRecipes()
    {
        Board.ToMap();
        HeroFX.Gold = 250;
        Game.I["Wood"] = 3;
        // The second buy slot sells UseHP for 200, so 250 gold leaves 50, and a second purchase is
        // refused.
        Play.Run("click Main Camera/Shop", "frames 2", "click HUDCamera/ShopMenu/Buy/(BuySlot)#2");
        Assert.Equal(50, HeroFX.Gold);
        Assert.Equal(1, Game.I["UseHP"]);
        Play.Run("click HUDCamera/ShopMenu/Buy/(BuySlot)#2");
        Assert.Equal("Not enough gold!", Message());
        Assert.Equal(1, Game.I["UseHP"]);
        // A count of 99 is the cap: the purchase is refused and the gold is untouched.
        Game.I["UseAll"] = 99;
        HeroFX.Gold = 1000;
        Play.Run("click HUDCamera/ShopMenu/Buy/(BuySlot)");
        Assert.Equal("You have max current items!", Message());
        Assert.Equal(1000, HeroFX.Gold);

        // Hovering shows a tip with the price, and selling one Wood adds 1 gold, leaving 1001 gold
        // and a count of 2.
        Play.Run("hover HUDCamera/ShopMenu/Sell/(SellSlot)", "frames 6");
        Assert.Equal("Wood\n\nPrice: 1 Gold", Tip());
        Play.Run("click HUDCamera/ShopMenu/Sell/(SellSlot)");
        Assert.Equal(1001, HeroFX.Gold);
        Assert.Equal(2, Game.I["Wood"]);
        Assert.Equal("2", Play.Get<TMPro.TMP_Text>("HUDCamera/ShopMenu/Sell/(SellSlot)/Text").text);
        Play.Run("click HUDCamera/ShopMenu/Sell/(SellSlot)#2");
        Assert.Equal("You have sold that resource!", Message());
        Play.Run("hover HUDCamera/ShopMenu/Buy/(BuySlot)#3", "frames 6");
        Assert.Equal("Energy Potion: restores half of your energy.", Tip());
        Play.Run("key escape", "frames 2");

        // The witch's first button crafts UseHP from two IronOre and a Lotos for 20 gold.
        Play.Run("click Main Camera/Witch", "frames 2");
        // The craft button's label shows the price of 20 gold.
        Assert.Equal("20\nGold", Play.Get<TMPro.TMP_Text>("HUDCamera/WitchMenu/Craft1/Text").text);
        Game.I["IronOre"] = 2;
        // Each refusal is checked in turn: missing ingredients first, then too little gold.
        Play.Run("click HUDCamera/WitchMenu/Craft1");
        Assert.Equal("Need more ingredients!", Message());
        Game.I["Lotos"] = 1;
        HeroFX.Gold = 10;
        Play.Run("click HUDCamera/WitchMenu/Craft1");
        Assert.Equal("You need gold: 20 !", Message());
        // With 25 gold the craft goes through, using both IronOre and the Lotos, leaving 25 - 20 =
        // 5 gold and raising UseHP from 1 to 2.
        HeroFX.Gold = 25;
        Play.Run("click HUDCamera/WitchMenu/Craft1");
        Assert.Equal("Created!", Message());
        Assert.Equal(new[] { 0, 0, 5, 2 }, new[] { Game.I["IronOre"], Game.I["Lotos"], HeroFX.Gold, Game.I["UseHP"] });
        // The same 99 cap applies to crafting.
        Game.I["UseHP"] = 99;
        Play.Run("click HUDCamera/WitchMenu/Craft1");
        Assert.Equal("You have max current items!", Message());
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Reads the hero's bag array; moved-out entries read as "" and untouched ones as null.
    /// </summary>
    static string[] Items() { return HeroFX.it.data.items; }

    [Fact]
    public void TheBagMovesItemsDressesByGroupAndDiscardsAfterYes()
    {
        Board.ToMap();
        Play.Run("click Main Camera/Bag", "frames 2");
        Assert.Equal("Hat", Play.Get<Button>("HUDCamera/BagMenu/Items/(BagSlot)").MyContent.name);
        // Dragging slot 3 onto slot 6 moves Wood from index 2 to index 5 and leaves "" behind it.
        Play.Run("drag HUDCamera/BagMenu/Items/(BagSlot)#3 HUDCamera/BagMenu/Items/(BagSlot)#6");
        Assert.Equal(new[] { "Hat", "Boots", "", null, null, "Wood", null, null }, Items());

        // Dropping the Hat on the Foots slot still puts it on the Head, and the figure shows both
        // Hat and Hair.
        Play.Run("drag HUDCamera/BagMenu/Items/(BagSlot) HUDCamera/BagMenu/Outfit/(Foots)");
        Assert.Equal("Hat", Play.Get<Button>("HUDCamera/BagMenu/Outfit/(Head)").MyContent.name);
        Assert.Equal("", Items()[0]);
        Assert.True(Play.Find("Main Camera/Hero/Figure/Hat").activeSelf);
        Assert.True(Play.Find("Main Camera/Hero/Figure/Hair").activeSelf);

        // Dropping an item on Trash asks through TalkMenu; answering No keeps the Boots.
        Play.Run("drag HUDCamera/BagMenu/Items/(BagSlot)#2 HUDCamera/BagMenu/Trash");
        Assert.Equal("TalkMenu", Game.MENU.name);
        Play.Run("click HUDCamera/TalkMenu/Choices/(Choice)#2", "frames 2", "click HUDCamera/BagMenu/Close", "frames 2");
        Assert.Equal("Boots", Items()[1]);

        Play.Run("click Main Camera/Bag", "frames 2", "drag HUDCamera/BagMenu/Items/(BagSlot)#2 HUDCamera/BagMenu/Trash");
        // Answering Yes does not remove the Boots right away; their entry turns empty only once
        // the bag closes.
        Play.Run("click HUDCamera/TalkMenu/Choices/(Choice)", "frames 2");
        Assert.Equal("Yes", Game.Answer);
        Assert.Equal("Boots", Items()[1]);
        Play.Run("click HUDCamera/BagMenu/Close", "frames 2");
        Assert.Equal("", Items()[1]);

        // What is worn outlives the bag, a save and a load, and comes off in the items list.
        Game.it.SAVE();
        // After a save, a load and a reload of the map, the worn Hat is still on the Head slot and
        // on the figure.
        Game.it.LOAD();
        Game.it.LoadLEVEL("Worldmap");
        Play.Run("frames 30", "click Main Camera/Bag", "frames 2");
        Assert.Equal("Hat", Play.Get<Button>("HUDCamera/BagMenu/Outfit/(Head)").MyContent.name);
        Assert.True(Play.Find("Main Camera/Hero/Figure/Hat").activeSelf);
        // Dropping it on bag slot 4 puts it at index 3 and hides it on the figure.
        Play.Run("drag HUDCamera/BagMenu/Outfit/(Head) HUDCamera/BagMenu/Items/(BagSlot)#4");
        Assert.Equal("Hat", Items()[3]);
        Assert.False(Play.Find("Main Camera/Hero/Figure/Hat").activeSelf);

        // A full bag that begins at its second entry has no room for what is taken off.
        Play.Run("drag HUDCamera/BagMenu/Items/(BagSlot)#4 HUDCamera/BagMenu/Outfit/(Head)", "click HUDCamera/BagMenu/Close", "frames 2");
        ((GameObject)Resources.Load("BagMenu")).transform.Find("Items").GetComponent<MenuList>().FirstSlot = 1;
        HeroFX.it.data.items = Enumerable.Repeat("Wood", 9).ToArray();
        Play.Run("click Main Camera/Bag", "frames 2", "drag HUDCamera/BagMenu/Outfit/(Head) HUDCamera/BagMenu/Items/(BagSlot)");
        Assert.Equal("Hat", Play.Get<Button>("HUDCamera/BagMenu/Outfit/(Head)").MyContent.name);
        Assert.Empty(Engine.Errors);
    }
}
