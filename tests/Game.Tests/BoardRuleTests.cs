/*
 * Checks the board's special rules: lockers, drops chosen by group size, bombs, gravity pickups,
 * tool blocks, pickups, monster AIs, stars and board scripts. Each test starts from Open, which
 * returns to the map, fixes the random seed, opens a board slot and gives the hero 5 HP and 5
 * energy. The tests drive the game with Play.Run commands and Board helpers, or write straight
 * into statics such as Match3.Map, Match3.LockMap and HeroFX, then read those statics back. Since
 * all of this state is shared, the order of steps inside a test matters; for example, monster
 * positions are read only after JustNext has advanced a turn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardRuleTests
{
    /// <summary>
    /// The seed is set before the board opens, so its first blocks are the same on every run, and
    /// the 40 frames pass before any test touches it. For a slot above 1, Quest is raised to the
    /// slot number first.
    /// </summary>
    static void Open(int slot = 1)
    {
        Board.ToMap();
        if (slot > 1) Game.I["Quest"] = slot;
        Play.Run("seed 5");
        Board.Open(slot);
        Play.Run("frames 40");
        // HP and energy are written after the frames so that the energy costs the tests check are
        // counted from 5.
        HeroFX.HP = HeroFX.Energy = 5;
    }

    /// <summary>
    /// Reads the HUD line the game uses for short notices, such as a missing tool or a finished
    /// star.
    /// </summary>
    static string Message() { return Play.Get<TMPro.TMP_Text>("HUDCamera/Message/Text").text; }

    /// <summary>
    /// The map sets the locker HP: 1 at (0,0) and 2 at (1,0), and the label shows the 2. A tap on
    /// (1,1) takes one HP from (1,0) but leaves (0,0) alone. A tap on (0,1), which is next to
    /// (0,0), uses up its last HP and sets that LockMap cell to null.
    /// </summary>
    [Fact]
    public void LockersTakeTheirHPFromTheMapAndDamageFromNeighboursOnly()
    {
        Open();
        Assert.Equal(1, Match3.LockMap[0, 0].HP);
        Assert.Equal(2, Match3.LockMap[1, 0].HP);
        Assert.Equal("2", Play.Get<TMPro.TMP_Text>("Board1/Locker_w#2/Table/Text").text);

        // Passing false for a locked cell leaves MapSelect unset, so a locked tile can't join a
        // selection.
        Match3.it.SelectCheckTiles(new Vector2Int(0, 0), false);
        Assert.False(Match3.MapSelect[0, 0]);
        // On this board, "bomb" and "zap" crushes don't lower the locker. The two frames give any
        // delayed removal time to land before HP is read.
        Match3.LockMap[1, 0].CrushHP("bomb");
        Match3.LockMap[1, 0].CrushHP("zap");
        Play.Run("frames 2");
        Assert.Equal(2, Match3.LockMap[1, 0].HP);

        Board.Tap(Match3.Map[1, 1]);
        Assert.Equal(1, Match3.LockMap[1, 0].HP);
        Assert.Equal(1, Match3.LockMap[0, 0].HP);
        Board.Tap(Match3.Map[0, 1]);
        Assert.Null(Match3.LockMap[0, 0]);
    }

    [Fact]
    public void GroupsDropPickupsAndBombsBySizeAndBombsClearTheirArea()
    {
        // A fresh 6x4 Choosed matches the 6x4 board, so no earlier selection state reaches
        // DropBomb.
        Open();
        Match3.Choosed = new int[6, 4];
        // Drop sets HP, energy and the group size (BlockCount), marks (3,2) as the last place,
        // calls DropBomb and returns the name of the new block at (3,2). The asserts chart the
        // choice. Size 3 with energy 2 gives Energy. Size 1 with HP 1 gives Health. Size 1 with HP
        // 1 and energy 0 gives Energy, so low energy beats low HP. With both at 5, size 3 gives a
        // Gravity pickup, 4 a Bomb, 6 a Bomb3x3 and 7 a BombAll.
        string Drop(int count, int hp, int energy)
        {
            HeroFX.HP = hp;
            HeroFX.Energy = energy;
            Match3.BlockCount = count;
            Block b = Match3.Map[3, 2];
            Block.LastPlace = b.Place;
            b.DropBomb();
            return Match3.Map[3, 2].name;
        }
        Assert.Equal("Energy", Drop(3, 5, 2));
        Assert.Equal("Health", Drop(1, 1, 5));
        Assert.Equal("Energy", Drop(1, 1, 0));
        Assert.StartsWith("Gravity", Drop(3, 5, 5));
        Assert.StartsWith("Bomb", Drop(4, 5, 5));
        Assert.Equal("Bomb3x3", Drop(6, 5, 5));
        Assert.Equal("BombAll", Drop(7, 5, 5));
        Play.Run("frames 2");

        // Each bomb is tapped at (3,2). BombH must clear row y=2, BombV column x=3, and Bomb3x3
        // the nine cells around (3,2); every other block must stay. Both sets hold block
        // references taken before the tap, so the check is on those objects and not on whatever
        // refills the cells.
        foreach (string bomb in new[] { "BombH", "BombV", "Bomb3x3" })
        {
            Open();
            Block b = Board.Spawn(bomb, 3, 2);
            Block[] all = Match3.Map.Cast<Block>().ToArray();
            System.Func<Block, bool> inArea = x => bomb == "BombH" ? x.Place.y == 2 : bomb == "BombV" ? x.Place.x == 3 : System.Math.Abs(x.Place.x - 3) <= 1 && System.Math.Abs(x.Place.y - 2) <= 1;
            Block[] area = all.Where(inArea).ToArray(), rest = all.Where(x => !inArea(x)).ToArray();
            Board.Tap(b);
            Assert.All(area, x => Assert.DoesNotContain(x, Match3.Map.Cast<Block>()));
            Assert.All(rest, x => Assert.Contains(x, Match3.Map.Cast<Block>()));
        }

        // Board 2's locker at (0,0) has Mode "bomb", and a horizontal bomb in row 0 removes it,
        // unlike the crushes on board 1.
        Open(2);
        Assert.Equal("bomb", Match3.LockMap[0, 0].Mode);
        Board.Tap(Board.Spawn("BombH", 3, 0));
        Assert.Null(Match3.LockMap[0, 0]);
    }

    [Fact]
    public void GravityPickupsTurnTheDrain()
    {
        Open();
        Board.Tap(Match3.Map[5, 3]);
        Board.Tap(Match3.Map[5, 3]);
        // Ordinary taps leave MoveMod at 0; only the gravity pickups below change it.
        Assert.Equal(0, Match3.it.MoveMod);
        // GravityL sets MoveMod to 2 and the drain direction to (-1,0). GravityUp then changes
        // only the direction, to (0,1).
        Board.Tap(Board.Spawn("GravityL", 3, 2));
        Assert.Equal(2, Match3.it.MoveMod);
        Assert.Equal(new Vector2Int(-1, 0), Match3.Move);
        Board.Tap(Board.Spawn("GravityUp", 3, 2));
        Assert.Equal(new Vector2Int(0, 1), Match3.Move);

        // A board set to start at once drains from its first tap.
        Prefabs.Boards[0].GetComponent<Match3>().WaitOnStart = 0;
        Play.Run("click Board1/ExitButton(Clone)/Exit", "frames 2");
        Board.Open();
        Assert.Equal(0, Match3.it.MoveMod);
    }

    /// <summary>
    /// Without a Pickaxe, a Stone tap shows a notice, costs 2 energy (5 to 3) and leaves the stone
    /// on the board with 1 HP.
    /// </summary>
    [Fact]
    public void AToolBlockBreaksWithItsToolAndCostsMoreWithout()
    {
        Open(2);
        Block stone = Board.Spawn("Stone", 2, 2);
        Board.Tap(stone);
        Assert.Equal("Need tool: Pickaxe", Message());
        Assert.Equal(3, HeroFX.Energy);
        Assert.Equal(1, stone.HP);
        Assert.Contains(stone, Match3.Map.Cast<Block>());

        // The board's own Pickaxe is the hero's after a win, and breaks a new stone at one tap.
        Board.Tap(Board.Spawn("Pickaxe", 4, 3));
        // Picking up the board's Pickaxe doesn't yet add to Game.I["Pickaxe"]. Zeroing the first
        // task wins the board, and after 110 frames the count is above 0.
        Assert.Equal(0, Game.I["Pickaxe"]);
        Match3.it.Tasks[0].num = 0;
        Play.Run("frames 110");
        int tools = Game.I["Pickaxe"];
        Assert.True(tools > 0);
        // Clicks OK on the results, then the second entry in the level list, to reopen board 2.
        // There the new stone breaks in one tap and uses one pickaxe.
        Play.Run("click HUDCamera/ResultMenu/OK", "frames 5", "click HUDCamera/LevelsMenu/List/(Level)#2", "frames 60");
        stone = Board.Spawn("Stone", 2, 2);
        Board.Tap(stone);
        Assert.Equal(tools - 1, Game.I["Pickaxe"]);
        Assert.DoesNotContain(stone, Match3.Map.Cast<Block>());
    }

    [Fact]
    public void PickupsHealFillCollectTrapAndStop()
    {
        Open(2);
        HeroFX.HP = 2;
        // The Health pickup brings HP from 2 to 5, and Energy fills to MaxEnergy from one below
        // it. Wood becomes the first entry in GetItems.
        Board.Tap(Board.Spawn("Health", 1, 1));
        Assert.Equal(5, HeroFX.HP);
        HeroFX.Energy = HeroFX.MaxEnergy - 1;
        Board.Tap(Board.Spawn("Energy", 1, 1));
        Assert.Equal(HeroFX.MaxEnergy, HeroFX.Energy);
        Board.Tap(Board.Spawn("Wood", 1, 1));
        Assert.Equal("Wood", HeroFX.GetItems[0].id);
        Assert.Equal("+ Wood", Message());

        // The Trap is tapped at (1,1), yet the Troll three columns away goes to 0 HP and leaves
        // the board.
        Block troll = Board.Spawn("Troll", 4, 3);
        Board.Tap(Board.Spawn("Trap", 1, 1));
        Assert.Equal(0, troll.HP);
        Assert.DoesNotContain(troll, Match3.Map.Cast<Block>());

        // The Clock sets timeStop to 2 and MoveMod to -1. Energy goes from 1 to 3, a net gain of 2
        // after the tap.
        HeroFX.Energy = 1;
        Board.Tap(Board.Spawn("Clock", 0, 3));
        Assert.Equal(2, Match3.it.timeStop);
        Assert.Equal(-1, Match3.it.MoveMod);
        Assert.Equal(3, HeroFX.Energy);
    }

    [Fact]
    public void MonstersMoveEatCrowHurtLairAndTeleport()
    {
        Open();
        // A turn passes without the drain, and only the monsters placed here move blocks.
        Match3.it.ChangeMove(-1);
        Match3.it.timeStop = 0;
        // Each block that already has an AI is overwritten by a plain Red block at its place. The
        // ToArray snapshot keeps the loop from walking Map while Spawn changes it.
        foreach (Block j in Match3.Map.Cast<Block>().Where(b => b.AI != "").ToArray()) Board.Spawn("Red", j.Place.x, j.Place.y);
        // A new block's AI wakes at the end of the turn it came in.
        Block Monster(string ai, int x, int y)
        {
            // A Jelly is used only as the body; the AI string alone picks the behaviour.
            Block m = Board.Spawn("Jelly", x, y);
            m.AI = ai;
            return m;
        }
        // The eater at (5,0) has neighbours (4,0) and (5,1), which are the food it may mark.
        Block mover = Monster("move", 1, 2), eater = Monster("eat", 5, 0);
        Block[] food = { Match3.Map[4, 0], Match3.Map[5, 1] };
        Match3.it.JustNext();
        Assert.Equal(new Vector2Int(1, 2), mover.Place);
        // On the second turn the mover has moved exactly one step (Manhattan distance 1). The
        // eater stays in its cell, and one of its neighbours takes fallMode "eat".
        Match3.it.JustNext();
        Assert.Equal(1, System.Math.Abs(mover.Place.x - 1) + System.Math.Abs(mover.Place.y - 2));
        Assert.Equal(eater, Match3.Map[eater.Place.x, eater.Place.y]);
        Assert.Contains(food, b => b.fallMode == "eat");
        // Clearing both AIs and running 60 frames lets eaten blocks finish before the crow is
        // placed.
        mover.AI = eater.AI = "";
        Play.Run("frames 60");

        // A crow leaves an item under a locker alone.
        Block crow = Monster("crow", 1, 3), locked = Board.Spawn("Wood", 1, 0);
        // For three turns, the only item is the Wood under the (1,0) locker, so the crow stays at
        // (1,3) and that wood keeps an empty fallMode. A free Wood at (4,1) draws the crow onto
        // that cell on the next turn.
        Match3.it.JustNext();
        Match3.it.JustNext();
        Match3.it.JustNext();
        Assert.Equal(new Vector2Int(1, 3), crow.Place);
        Assert.Equal("", locked.fallMode);
        Block wood = Board.Spawn("Wood", 4, 1);
        Match3.it.JustNext();
        Assert.Equal(new Vector2Int(4, 1), crow.Place);
        Assert.Equal("eat", wood.fallMode);
        crow.AI = "";

        Block lair = Monster("lair", 3, 2);
        // The lair has 3 HP and Wood loot. Energy is refilled so the tap isn't refused. The tap
        // takes 1 HP and drops a Wood within one cell of the lair, diagonals included.
        lair.loot = new[] { Lib.OBJ("Wood") };
        lair.HP = 3;
        Match3.it.JustNext();
        HeroFX.Energy = 5;
        Board.Tap(lair);
        Assert.Equal(2, lair.HP);
        Assert.Contains(Match3.Map.Cast<Block>(), b => b.name == "Wood" && System.Math.Abs(b.Place.x - lair.Place.x) <= 1 && System.Math.Abs(b.Place.y - lair.Place.y) <= 1);

        Match3.it.timeStop = 0;
        // With Attack 2, three turns bring the hurt monster's fallMode to "hurt", take 2 HP from
        // the hero and leave HPPlus at -2.
        Block hurt = Monster("hurt", 5, 3);
        hurt.Attack = 2;
        int hp = HeroFX.HP;
        Match3.it.JustNext();
        Match3.it.JustNext();
        Match3.it.JustNext();
        Assert.Equal("hurt", hurt.fallMode);
        // The blow shakes the hero's panel.
        Transform panel = Play.Find("Main Camera/Hero").transform;
        // low and high track the panel's lowest and highest y over 60 frames; a spread above 0.01
        // counts as a shake.
        float low = panel.position.y, high = low;
        for (int i = 0; i < 60; i++)
        {
            Play.Run("frames 1");
            low = System.Math.Min(low, panel.position.y);
            high = System.Math.Max(high, panel.position.y);
        }
        Assert.True(high - low > 0.01f);
        Assert.Equal(hp - 2, HeroFX.HP);
        Assert.Equal(-2, Match3.HPPlus);

        // After two turns the teleporter has left (0,3), and Map at its new Place holds it, so Map
        // and Place stay in step.
        Block tele = Monster("teleport", 0, 3);
        Match3.it.JustNext();
        Match3.it.JustNext();
        Assert.NotEqual(new Vector2Int(0, 3), tele.Place);
        Assert.Equal(tele, Match3.Map[tele.Place.x, tele.Place.y]);
    }

    /// <summary>
    /// Star1 completes only after MaxTouch checks at its own place. A check one cell to the right
    /// doesn't count. With MaxTouch 3, for example: two touches, a miss, then the third touch
    /// completes it and shows "First star!". A further check pays GoldBonus into GetGold, and two
    /// frames later the HUD star is fully opaque.
    /// </summary>
    [Fact]
    public void StarsOpenAfterTheirTouchesAndPayGoldAfter()
    {
        Open();
        FlyStar star = Match3.it.Star1;
        for (int i = 1; i < star.MaxTouch; i++) Match3.it.CheckStars(star.Place);
        Assert.Equal(0, star.isComplete);
        Match3.it.CheckStars(new Vector2Int(star.Place.x + 1, star.Place.y));
        Assert.Equal(0, star.isComplete);
        Match3.it.CheckStars(star.Place);
        Assert.Equal(1, star.isComplete);
        Assert.Equal("First star!", Message());
        Match3.it.CheckStars(star.Place);
        Assert.Equal(star.GoldBonus, HeroFX.GetGold);
        Play.Run("frames 2");
        Assert.Equal(1f, Play.Get<Match3HUDStars>("Board1/Stars").Star1.color.a);
    }

    [Fact]
    public void ABoardScriptRunsAtItsStepAndTheExitButtonLeaves()
    {
        // Board 2's script shows (Help1) only after the tap at (2,2).
        Open(2);
        Assert.Null(Play.Find("Board2/(Help1)"));
        Board.Tap(Match3.Map[2, 2]);
        Assert.NotNull(Play.Find("Board2/(Help1)"));

        HeroFX.HP = 1;
        Play.Run("click Board2/ExitButton(Clone)/Exit", "frames 2");
        // Leaving through the exit button destroys the board, and Unity's bool conversion reads
        // the destroyed object as false. HP is refilled to MaxHP, and the engine has logged no
        // errors.
        Assert.False(Match3.it);
        Assert.Equal(HeroFX.MaxHP, HeroFX.HP);
        Assert.Empty(Engine.Errors);
    }
}
