/*
 * Checks the board's basic loop: a first tap previews a group, a second clears it, and the result
 * feeds energy, experience and tasks. Also covered are winning, losing to energy or health, and
 * swapping blocks by drag. Open seeds the board and runs 40 frames. Find walks the board, calls
 * Board.Preview on each unlocked non-foe block and returns the first block whose group size
 * satisfies the predicate; that size is left in the static size for the caller.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests
{
    static void Open(int slot = 1)
    {
        Board.ToMap();
        Play.Run("seed 3");
        Board.Open(slot);
        Play.Run("frames 40");
    }

    /// <summary>
    /// Holds the size from the last Preview that Find made, so once Find returns a block it is that
    /// block's group size.
    /// </summary>
    static int size;

    // Previews blocks until one is wanted; the next click on it clears its group.
    static Block Find(System.Func<Block, int, bool> want)
    {
        // Works on a snapshot of Map. `b &&` skips destroyed blocks through Unity's bool
        // conversion. Returns null if no block qualifies.
        foreach (Block b in Match3.Map.Cast<Block>().ToArray())
            if (b && Match3.LockMap[b.Place.x, b.Place.y] == null && b.Type != "foe" && want(b, size = Board.Preview(b))) return b;
        return null;
    }

    /// <summary>
    /// For each target size, the preview alone costs nothing: BlockCount stays 0 and energy stays
    /// 3. After Click, energy is 2 for size 1, 3 for size 2 and 4 for size 3 or more, so a single
    /// costs 1, a pair is free and a larger group gains 1.
    /// </summary>
    [Fact]
    public void TheFirstTapPreviewsAGroupTheSecondClearsItForEnergyByItsSize()
    {
        Open();
        Assert.Equal("Board1", Match3.it.name);
        foreach (int want in new[] { 1, 2, 3 })
        {
            HeroFX.Energy = 3;
            HeroFX.GetEXP = Match3.BlockCount = 0;
            Block b = Find((x, n) => want < 3 ? n == want : n >= 3);
            Assert.Equal(0, Match3.BlockCount);
            int n = size, tasks = Match3.it.GetTaskCount(b.name);
            Assert.Equal(3, HeroFX.Energy);
            Assert.True(b);
            Board.Click(b);
            Play.Run("frames 10");
            Assert.Equal(want == 1 ? 2 : want == 2 ? 3 : 4, HeroFX.Energy);
            // EXP is 1 for exactly 3. Otherwise it is max(0, (n-2)*0.5) truncated: n=1 gives 0,
            // n=2 gives 0, n=4 gives 1, n=5 gives 1, n=6 gives 2.
            Assert.Equal(n == 3 ? 1 : System.Math.Max(0, (int)((n - 2) * 0.5f)), HeroFX.GetEXP);
            // A task for this block type drops by the group size but not below 0, e.g. 2 left
            // minus a group of 3 gives 0.
            if (tasks > 0) Assert.Equal(System.Math.Max(0, tasks - n), Match3.it.GetTaskCount(b.name));
            Assert.DoesNotContain(b, Match3.Map.Cast<Block>());
        }
        Assert.DoesNotContain(Match3.Map.Cast<Block>(), b => b == null);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Completing Star1 and zeroing both tasks wins the board. Within 3 frames the task text reads
    /// "Complete!", the curtains close and Quest becomes 1.
    /// </summary>
    [Fact]
    public void AWinPaysAndRaisesQuestAndKeepsTheStars()
    {
        Open();
        Match3.it.Star1.CompleteInit();
        HeroFX.GetGold = 30;
        Match3.it.Tasks[0].num = Match3.it.Tasks[1].num = 0;
        Play.Run("frames 3");
        Assert.Equal("Complete!", Match3.it.Tasks[0].textObj.text);
        Assert.Equal("win", Match3.ResultMode);
        Assert.Equal("close", Match3.Curtains.state);
        Assert.Equal(1, Game.I["Quest"]);
        int exp = HeroFX.GetEXP;
        Play.Run("frames 3", "click HUDCamera/TalkMenu/OK", "frames 110");
        Assert.False(Match3.it);
        Assert.Equal("ResultMenu", Game.MENU.name);
        Assert.Equal("You are Winner!", Play.Get<TMPro.TMP_Text>("HUDCamera/ResultMenu/Title").text);
        // The EXP pending at the win (GetEXP) and the 30 pending gold become the hero's EXP and
        // Gold once the menus have run, and level 1's stars read (1,0,0).
        Assert.Equal(exp, HeroFX.EXP);
        Assert.Equal(30, HeroFX.Gold);
        Assert.Equal(new Vector3Int(1, 0, 0), HeroFX.it.GetStars(1));

        Play.Run("click HUDCamera/ResultMenu/OK", "frames 5");
        Assert.Equal("LevelsMenu", Game.MENU.name);
        Assert.Equal(2, Play.Get<MenuList>("HUDCamera/LevelsMenu/List").MenuNames.Length);
        // The level list now has 2 entries, and the saved string for slot 0 holds "Quest*1" among
        // its '/'-separated entries.
        Assert.Contains("Quest*1", PlayerPrefs.GetString("S0I").Split('/'));
    }

    /// <summary>
    /// With 0 energy, a single-block tap loses the board with "Low Energy!", the Lose clip and
    /// Quest still 0, and energy is refilled afterwards.
    /// </summary>
    [Fact]
    public void RunningOutOfEnergyOrHealthEndsTheBoard()
    {
        Open();
        HeroFX.Energy = 0;
        Board.Tap(Find((b, n) => n == 1));
        Assert.Equal("energy", Match3.ResultMode);
        Assert.Equal("Low Energy!", Match3.ResultText);
        Play.Run("frames 110");
        Assert.Equal("ResultMenu", Game.MENU.name);
        Assert.Equal("Lose", Play.Get<AudioSource>("HUDCamera/ResultMenu").clip.name);
        Assert.Equal(0, Game.I["Quest"]);
        Assert.Equal(HeroFX.MaxEnergy, HeroFX.Energy);

        Play.Run("click HUDCamera/ResultMenu/OK", "frames 3", "click HUDCamera/LevelsMenu/Close");
        Board.Open();
        Play.Run("frames 40");
        HeroFX.HP = 1;
        Block monster = Board.Spawn("Jelly", 2, 2);
        monster.AI = "hurt";
        monster.Attack = 1;
        // Taps groups of 2 or more, which cost no energy, for up to 10 turns until a result is
        // set. The hurt Jelly with Attack 1 must bring HP 1 to 0 and end with "dead".
        for (int i = 0; i < 10 && Match3.ResultMode == ""; i++)
        {
            HeroFX.Energy = 5;
            Board.Tap(Find((b, n) => n >= 2));
            Play.Run("frames 30");
        }
        Assert.Equal("dead", Match3.ResultMode);
        Assert.Equal(0, HeroFX.HP);
    }

    [Fact]
    public void DraggingABlockOntoAnotherSwapsThemForOneEnergyAndNotWithout()
    {
        Open();
        Play.Run("frames 40");
        HeroFX.Energy = 3;
        Block a = Match3.Map[3, 2], b = Match3.Map[4, 2];
        // Drags from (3,2)'s world position to (4,2)'s. The two blocks trade places for 1 energy.
        Play.Run("drag " + a.transform.position.x + "," + a.transform.position.y + " " + b.transform.position.x + "," + b.transform.position.y, "frames 3");
        Assert.Equal(2, HeroFX.Energy);
        Assert.Equal(new Vector2Int(4, 2), a.Place);
        Assert.Equal(new Vector2Int(3, 2), b.Place);

        Play.Run("frames 40");
        HeroFX.Energy = 0;
        a = Match3.Map[3, 3];
        b = Match3.Map[4, 3];
        // With 0 energy the same drag leaves (3,3) in place and shows the no-energy notice.
        Play.Run("drag " + a.transform.position.x + "," + a.transform.position.y + " " + b.transform.position.x + "," + b.transform.position.y, "frames 3");
        Assert.Equal(a, Match3.Map[3, 3]);
        Assert.Equal("No Energy To Move Blocks!", Play.Get<TMPro.TMP_Text>("HUDCamera/Message/Text").text);
    }
}
