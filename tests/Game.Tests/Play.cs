using System.IO;
using UnityEngine;

// Runs the host as a player would: its scenes and prefabs, its commands, a PlayerPrefs file of the
// test's own.
static class Play
{
    public static void Start()
    {
        string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".txt");
        Host.Setup(prefs);
        Random.InitState(7);
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Run(line);
    }

    public static GameObject Find(string path) { return Host.Find(path); }
    public static T Get<T>(string path) { return Host.Find(path).GetComponent<T>(); }
}

static class Board
{
    // From the logo to the world map with a new game in a slot, its cutscenes closed.
    public static void ToMap(int slot = 1)
    {
        Play.Start();
        Play.Run("frames 150", "click Play", "frames 30", "click Slot" + slot, "frames 30", "click OK", "frames 30",
            "click HUDCamera/Cut1/OK", "click HUDCamera/Cut2/OK", "click HUDCamera/Cut3/OK", "frames 50");
    }

    public static void Open(int slot = 1)
    {
        Play.Run("click Icon1", "click HUDCamera/LevelsMenu/List/(Level)" + (slot > 1 ? "#" + slot : ""), "frames 20");
    }

    public static void Click(Block b)
    {
        Vector3 p = b.transform.position;
        Play.Run("click " + p.x + "," + p.y);
    }

    public static void Tap(Block b)
    {
        Click(b);
        Click(b);
        Play.Run("frames 40");
    }

    // The first click previews a group; its size.
    public static int Preview(Block b)
    {
        Click(b);
        int n = 0;
        foreach (bool on in Match3.MapSelect) if (on) n++;
        return n;
    }

    // Puts a block made from a prefab of the board or the library into a cell, and lets it settle.
    public static Block Spawn(string name, int x, int y)
    {
        Block prefab = System.Array.Find(Match3.it.Blocks, b => b.name == name);
        GameObject go = Lib.OTHER(name) ?? Lib.OBJ(name);
        Match3.it.NewSpawn(prefab ?? go.GetComponent<Block>(), x, y);
        Play.Run("frames 30");
        return Match3.Map[x, y];
    }

    public static Block First(string name)
    {
        foreach (Block b in Match3.Map)
            if (b && b.name == name && Match3.LockMap[b.Place.x, b.Place.y] == null) return b;
        return null;
    }
}
