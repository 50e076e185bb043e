/*
 * Checks the profile screen: empty and saved slots, the name entry screen, save and load, and
 * deletion. Every test starts a fresh host with its own prefs file, so all slots begin empty, and
 * ToProfiles runs the logo and title through to the slots. SaveSlot counts from zero, so clicking
 * Slot2 gives SaveSlot 1 and prefs keys that begin with "S1".
 */
using UnityEngine;
using Xunit;

public class ProfileTests
{
    static string Text(string path) { return Play.Get<TMPro.TMP_Text>(path).text; }

    static void ToProfiles()
    {
        Play.Start();
        // 150 frames carry the logo through its fade to the title screen, where Play can be
        // clicked.
        Play.Run("frames 150", "click Play", "frames 30");
    }

    [Fact]
    public void AnEmptySlotStartsANewGameASavedOneContinuesAndDeleteEmptiesIt()
    {
        ToProfiles();
        // An empty slot reads "*New*"; clicking it leads to the NAME level with the default name
        // "Hero 2".
        Assert.Equal("*New*", Text("Slot2/Text"));
        Play.Run("click Slot2", "frames 30");
        Assert.Equal("NAME", Game.Level);
        Assert.Equal(1, Game.SaveSlot);
        Assert.Equal("Hero 2", Game.CharName);

        // ToMap(2) runs the whole new-game path for the same slot.
        Board.ToMap(2);
        Assert.Equal("Worldmap", Game.Level);
        HeroFX.Gold = 50;
        Game.it.SAVE();
        Game.it.LoadLEVEL("PROFILES");
        Play.Run("frames 30");
        // After a save the slot shows the name and a "Level" and "Gold" summary, while Delete1
        // stays inactive because slot 1 is empty.
        Assert.Equal("Hero 2", Text("Slot2/Text"));
        Assert.Equal("Level: 1\nGold: 50", Text("Slot2/Text2"));
        Assert.False(Play.Get<Button>("Delete1").ACT_ON);

        // Clicking a saved slot goes straight to the world map with its gold restored.
        Play.Run("click Slot2", "frames 30");
        Assert.Equal("Worldmap", Game.Level);
        Assert.Equal(50, HeroFX.Gold);

        Game.it.LoadLEVEL("PROFILES");
        // Delete2 empties the slot and removes its S1 keys, and the game stays on PROFILES.
        Play.Run("frames 30", "click Delete2", "frames 30");
        Assert.Equal("PROFILES", Game.Level);
        Assert.Equal("*New*", Text("Slot2/Text"));
        Assert.False(PlayerPrefs.HasKey("S1CharName"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// The name text marks the caret with an apostrophe; it is swapped for | so the expected
    /// strings show where the caret stands.
    /// </summary>
    static string Name() { return Text("Name/Text").Replace("'", "|"); }

    [Fact]
    public void TheNameScreenEditsTheNameAndRefusesSymbols()
    {
        ToProfiles();
        Play.Run("click Slot1", "frames 30");
        Assert.Equal("Hero 1|", Name());
        // Six backspaces clear the six characters of "Hero 1".
        Play.Run(@"type \b\b\b\b\b\b", "type Ann");
        Assert.Equal("Ann|", Name());
        // The 12 frames give each caret key time to take effect.
        Play.Run("key left", "frames 12");
        Assert.Equal("An|n", Name());
        // Neither x is inserted, so typed input that holds a symbol is refused as a whole.
        Play.Run("type #x", "type @x");
        Assert.Equal("An|n", Name());
        Play.Run("key delete", "frames 12");
        Assert.Equal("An|", Name());
        Play.Run("key home", "type Jo");
        Assert.Equal("Jo|An", Name());
        // Only 14 of the 20 characters fit: "JoAn" (4) plus "0123456789abcd" (14) gives the 18
        // character limit.
        Play.Run("key end", "type 0123456789abcdefghij");
        Assert.Equal("JoAn0123456789abcd|", Name());

        // Eighteen backspaces empty the name, and confirming an empty name keeps "Hero 1".
        Play.Run(@"type \b\b\b\b\b\b\b\b\b\b\b\b\b\b\b\b\b\b", "click OK", "frames 30");
        Assert.Equal("Hero 1", Game.CharName);
    }

    [Fact]
    public void SaveThenLoadBringsTheGameBackAndAnUnusedSlotLoadsFresh()
    {
        Board.ToMap();
        Game.I["Quest"] = 7;
        Game.S["New"] = "ab";
        Game.S["Info"] = "tip";
        Game.Award.AwardsCheck[3] = 1;
        Data.it.container[1].items = new[] { "Shirt", "Coat" };
        Data.it.hero.custom = new[] { "Cape" };
        Data.it.hero.color[0].color = new Color(0.5f, 0.25f, 1f);
        HeroFX.Rang = 3;
        HeroFX.EXP = 12;
        HeroFX.MaxHP = 20;
        HeroFX.MaxEnergy = 15;
        HeroFX.Gold = 77;
        HeroFX.Stars[4] = new Vector3Int(1, 0, 1);
        Game.it.SAVE();

        Game.it.LOAD();
        Game.it.LoadLEVEL("Worldmap");
        Play.Run("frames 30");
        Assert.Equal(7, Game.I["Quest"]);
        Assert.Equal("ab", Game.S["New"]);
        // "New" keeps "ab", but "Info" comes back empty.
        Assert.Equal("", Game.S["Info"]);
        // Index 3 of AwardsCheck comes back under the name awCloth3, and container 1 comes back as
        // "Body".
        Assert.Equal(1, Game.Award.GetAward("awCloth3"));
        Assert.Equal(new[] { "Shirt", "Coat" }, Data.it.GetContainerData("Body").items);
        Assert.Equal(0, Data.it.GetContainerCount("Head"));
        Assert.Equal(new[] { "Cape" }, Data.it.hero.custom);
        Assert.True(Play.Find("Main Camera/Hero/Figure/Cape").activeSelf);
        Assert.False(Play.Find("Main Camera/Hero/Figure/Hair").activeSelf);
        Color c = Data.it.hero.color[0].color;
        // The colour comes back at byte precision with fractions dropped: 0.5 x 255 = 127.5
        // becomes 127, and 0.25 x 255 = 63.75 becomes 63.
        Assert.Equal(127 / 255f, c.r, 4);
        Assert.Equal(63 / 255f, c.g, 4);
        Assert.Equal(1f, c.b, 4);
        Assert.Equal(new[] { 3, 12, 20, 15, 77 }, new[] { HeroFX.Rang, HeroFX.EXP, HeroFX.MaxHP, HeroFX.MaxEnergy, HeroFX.Gold });
        // Stars holds 150 entries and GetStars counts from 1, so GetStars(5) returns what was
        // stored at index 4.
        Assert.Equal(150, HeroFX.Stars.Length);
        Assert.Equal(new Vector3Int(1, 0, 1), HeroFX.it.GetStars(5));

        // Slot 2 was never saved, so loading it gives an empty name, zero for Quest and no award.
        Game.SaveSlot = 2;
        Game.it.LOAD();
        Assert.Equal("", Game.CharName);
        Assert.Equal(0, Game.I["Quest"]);
        Assert.Equal(0, Game.Award.GetAward("awCloth3"));
        Assert.Empty(Engine.Errors);
    }
}
