/*
 * Checks the hero's numbers: difficulty and rank set max HP and energy, HUD bars and alarms
 * reflect them, stars pack into single digits, gold and resources change, and awards are granted
 * and saved per slot. Each test starts from the map. Results are read back from HeroFX statics and
 * the name of the open menu after frames run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HeroTests
{
    /// <summary>
    /// Default maxima are 9 HP and 7 energy. DiffChange(0) gives 6 and 5 and fills both bars;
    /// DiffChange(1) gives 3 and 2. The label keeps its two spaces. Difficulty 0 is set back before
    /// the rank checks.
    /// </summary>
    [Fact]
    public void ExperienceRanksTheHeroUpWithATalkAndMaximaFollowRankAndDifficulty()
    {
        Board.ToMap();
        Assert.Equal(new[] { 9, 7 }, new[] { HeroFX.MaxHP, HeroFX.MaxEnergy });
        HeroFX.it.DiffChange(0);
        Assert.Equal(new[] { 6, 5, 6, 5 }, new[] { HeroFX.MaxHP, HeroFX.MaxEnergy, HeroFX.HP, HeroFX.Energy });
        HeroFX.it.DiffChange(1);
        Assert.Equal(new[] { 3, 2 }, new[] { HeroFX.MaxHP, HeroFX.MaxEnergy });
        Play.Run("frames 2");
        Assert.Equal("Difficulty:  Hard", HeroFX.it.DiffName.text);
        HeroFX.it.DiffChange(0);

        // From the asserts, the first rank costs 25 EXP: 60 leaves 35. The next costs 50: 50
        // leaves 0. A rank-up opens WinTalkMenu with the new maxima and refills HP.
        HeroFX.EXP = 60;
        HeroFX.HP = 1;
        Play.Run("frames 2");
        Assert.Equal(2, HeroFX.Rang);
        Assert.Equal(35, HeroFX.EXP);
        Assert.Equal("WinTalkMenu", Game.MENU.name);
        Assert.Equal("Rank Up!\n\nRank: 2\nMax Health: 6\nMax Energy: 5", Play.Get<TMPro.TMP_Text>("HUDCamera/WinTalkMenu/Text").text);
        Assert.Equal(HeroFX.MaxHP, HeroFX.HP);
        Play.Run("click HUDCamera/WinTalkMenu/OK", "frames 2");
        Assert.Equal(2, HeroFX.Rang);
        HeroFX.EXP = 50;
        Play.Run("frames 2");
        Assert.Equal(3, HeroFX.Rang);
        Assert.Equal(0, HeroFX.EXP);
    }

    [Fact]
    public void BarsAlarmsAndPlusSignsShowTheHero()
    {
        Board.ToMap();
        HeroFX.HP = 2;
        HeroFX.Energy = 7;
        Play.Run("frames 2");
        // 2 of 9 HP shows "2/9", a bar scale of 2/9 to four places and the HP alarm. Energy at 7
        // of 7 raises no alarm.
        Assert.Equal("2/9", Play.Get<TMPro.TMP_Text>("Main Camera/Hero/HPBar/Text").text);
        Assert.Equal(2f / 9, Play.Find("Main Camera/Hero/HPBar/Bar").transform.localScale.x, 4);
        Assert.True(HeroFX.it.HPAlarm.activeSelf);
        Assert.False(HeroFX.it.EnAlarm.activeSelf);
        Assert.False(HeroFX.it.HPPlus.activeSelf);

        Board.Open();
        Play.Run("frames 40");
        HeroFX.Energy = 5;
        Board.Tap(Match3.Map[3, 3]);
        Assert.True(HeroFX.it.EnPlus.activeSelf);
        // The sign appears only when EnPlus is positive: 1 shows "+1", 0 shows "0" and -1 shows
        // "-1".
        Assert.Equal(Match3.EnPlus > 0 ? "+" + Match3.EnPlus : "" + Match3.EnPlus, HeroFX.it.EnPlusText.text);
        Assert.False(HeroFX.it.HPPlus.activeSelf);
    }

    [Fact]
    public void StarsPackIntoOneDigitAndGoldAndResourcesChange()
    {
        Board.ToMap();
        // A level's stars pack into one digit: x counts 1, y counts 2 and z counts 4. So (1,0,1)
        // is 5, "7" is all three, "2" is y only, and a non-digit gives none.
        HeroFX.it.SetStars(2, new Vector3Int(1, 0, 1));
        Assert.Equal(5, HeroFX.it.ShiftStars(1));
        Assert.Equal(new Vector3Int(1, 0, 1), HeroFX.it.GetShiftStars("5"));
        Assert.Equal(new Vector3Int(1, 1, 1), HeroFX.it.GetShiftStars("7"));
        Assert.Equal(new Vector3Int(0, 1, 0), HeroFX.it.GetShiftStars("2"));
        Assert.Equal(Vector3Int.zero, HeroFX.it.GetShiftStars("x"));
        // GetAllStars counts only levels with all three stars: level 2's (1,0,1) adds nothing,
        // level 3's full set adds 1. There are 150 levels, and level 151 reads as empty.
        Assert.Equal(0, HeroFX.GetAllStars());
        HeroFX.it.SetStars(3, Vector3Int.one);
        Assert.Equal(1, HeroFX.GetAllStars());
        HeroFX.it.SetAllStars();
        Assert.Equal(150, HeroFX.GetAllStars());
        HeroFX.it.ResetAllStars();
        Assert.Equal(0, HeroFX.GetAllStars());
        Assert.Equal(Vector3Int.zero, HeroFX.it.GetStars(151));

        // GoldPlus adds up (40 + 2 = 42), and GoldReset brings Gold to 0.
        HeroFX.it.GoldPlus(40);
        HeroFX.it.GoldPlus(2);
        Assert.Equal(42, HeroFX.Gold);
        HeroFX.it.GoldReset();
        Assert.Equal(0, HeroFX.Gold);
        Game.I["Wood"] = 95;
        // Wood starting at 95 ends at 99, and Flower ends at 10.
        HeroFX.it.GetRecources();
        Assert.Equal(99, Game.I["Wood"]);
        Assert.Equal(10, Game.I["Flower"]);
    }

    /// <summary>
    /// Returns an award's flag; 1 means granted, and an unknown name gives 0.
    /// </summary>
    static int Award(string name) { return Game.Award.GetAward(name); }

    /// <summary>
    /// Gold 10000 and Quest 30 earn several awards, but only one AwardMessage is open at a time.
    /// awGold2 is set only after the first OK. The loops click OK until no menu is left.
    /// </summary>
    [Fact]
    public void AwardsPopOneAtATimeAndAreKeptPerSlot()
    {
        Board.ToMap();
        Assert.Equal(0, Game.Award.AwardsCheck.Sum());
        HeroFX.Gold = 10000;
        Game.I["Quest"] = 30;
        Play.Run("frames 10");
        Assert.Equal("AwardMessage", Game.MENU.name);
        Assert.Single(Game.Menus);
        Assert.Equal(1, Award("awGold1"));
        Assert.Equal(0, Award("awGold2"));
        Play.Run("click HUDCamera/AwardMessage/OK", "frames 10");
        Assert.Equal(1, Award("awGold2"));
        while (Game.Menus.Count > 0) Play.Run("click HUDCamera/AwardMessage/OK", "frames 10");
        Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { Award("awGold2"), Award("awLevel1"), Award("awGold3"), Award("awLevel2") });

        HeroFX.Rang = 15;
        // Rank 15, a 21-entry Foots list and all stars earn awRang1, awCloth1 and awAll, but not
        // awCloth2.
        Data.it.GetContainerData("Foots").items = new string[21];
        HeroFX.it.SetAllStars();
        Play.Run("frames 10");
        while (Game.Menus.Count > 0) Play.Run("click HUDCamera/AwardMessage/OK", "frames 10");
        Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { Award("awRang1"), Award("awCloth1"), Award("awAll"), Award("awCloth2") });

        // Slot 0 is saved. Loading slot 1 shows no awards, and loading slot 0 again restores
        // awRang1.
        Game.it.SAVE();
        Game.SaveSlot = 1;
        Game.it.LOAD();
        Assert.Equal(0, Game.Award.AwardsCheck.Sum());
        Game.SaveSlot = 0;
        Game.it.LOAD();
        Assert.Equal(1, Award("awRang1"));
        Assert.Equal(0, Award("unknown"));
    }
}
