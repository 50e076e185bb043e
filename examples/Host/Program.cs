// The host's part of Unity: registers the scenes and prefabs with the engine stand-in, loads the first
// scene and passes typed commands on as input, a line each.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Reads commands until input ends. Only ArgumentException is caught and printed, so any other
    /// error, such as a FormatException from int.Parse in frames or seed, ends the run.
    /// </summary>
    public static void Main()
    {
        // A relative path, so the prefs file is looked for in the working directory.
        Setup("PlayerPrefs.txt");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try { Run(line); }
            catch (ArgumentException e) { Console.WriteLine(e.Message); }
        }
    }

    /// <summary>
    /// Order matters: the engine is cleared, Build fills the Prefabs arrays that the scene builders
    /// read, and the scenes are registered before LOGO loads.
    /// </summary>
    public static void Setup(string prefs)
    {
        Engine.Clear();
        PlayerPrefs.Path = prefs;
        Prefabs.Build();
        Scenes.Register();
        Engine.LoadNow("LOGO");
    }

    static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

    public static void Run(string line)
    {
        // Splits into at most two parts, the command and the rest. So "click
        // LevelsMenu/List/(Level)#2" gives click plus the whole path, and names with spaces stay
        // whole.
        string[] word = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines, and lines whose first word starts with #, do nothing.
        if (word.Length == 0 || word[0].StartsWith("#")) return;
        string arg = word.Length > 1 ? word[1] : "";
        switch (word[0])
        {
            case "frames": Frames(int.Parse(arg)); break;
            case "hover":
                Engine.Pointer(Point(arg));
                Engine.Frame();
                break;
            case "click":
                // The button is held down for one frame, released, and then two more frames run.
                Engine.Pointer(Point(arg));
                Engine.MouseButton(true);
                Engine.Frame();
                Engine.MouseButton(false);
                Frames(2);
                break;
            case "drag":
                // The two ends are split on a single space, so neither end may contain one.
                string[] ends = arg.Split(' ');
                Vector3 from = Point(ends[0]), to = Point(ends[1]);
                Engine.Pointer(from);
                Engine.MouseButton(true);
                Engine.Frame();
                // Ten steps, from i / 10 = 0.1 up to 1, one frame each; at i = 5 the pointer is
                // halfway.
                for (int i = 1; i <= 10; i++)
                {
                    Engine.Pointer(from + (to - from) * (i / 10f));
                    Engine.Frame();
                }
                Engine.MouseButton(false);
                Frames(2);
                break;
            case "key":
                // Pressing and releasing each take one frame.
                Engine.Key(arg, true);
                Engine.Frame();
                Engine.Key(arg, false);
                Engine.Frame();
                break;
            case "type":
                // A literal backslash followed by b in the line becomes a backspace character, so
                // ab\b types ab and then erases the b.
                Engine.Type(arg.Replace("\\b", "\b"));
                Engine.Frame();
                break;
            case "seed": UnityEngine.Random.InitState(int.Parse(arg)); break;
            case "screen": Console.Write(Screen()); break;
            default: Console.WriteLine("unknown command: " + word[0]); break;
        }
    }

    // A path of names from a root down, "#k" the k-th of same-named siblings; or world "x,y" seen
    // through the main camera.
    public static GameObject Find(string path)
    {
        IEnumerable<Transform> here = Engine.Roots().Select(r => r.transform);
        Transform found = null;
        foreach (string part in path.Split('/'))
        {
            string[] nk = part.Split('#');
            // k defaults to 1. Skip ignores counts below 1, so #0 finds the same object as #1.
            int k = nk.Length > 1 ? int.Parse(nk[1]) : 1;
            found = here.Where(t => t.name == nk[0]).Skip(k - 1).FirstOrDefault();
            if (found == null) return null;
            // Children are taken in index order, the same order that PathOf counts siblings in.
            here = Enumerable.Range(0, found.childCount).Select(found.GetChild);
        }
        return found.gameObject;
    }

    static Vector3 Point(string point)
    {
        string[] xy = point.Split(',');
        // Two numbers split by a comma are a world point on the z = 0 plane, seen through
        // Camera.main. Anything else is treated as an object path for Find.
        if (xy.Length == 2 && float.TryParse(xy[0], out float x) && float.TryParse(xy[1], out float y))
            return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        GameObject go = Find(point);
        if (go == null) throw new ArgumentException("no object at " + point);
        // Cameras from every root are tried highest depth first, so the HUD camera (depth 1 in
        // Scenes) goes before any of lower depth. The first camera whose viewport holds the object
        // within 0 to 1 on both axes wins.
        foreach (Camera cam in Engine.Roots().SelectMany(r => r.GetComponentsInChildren<Camera>()).OrderByDescending(c => c.depth))
        {
            Vector3 v = cam.WorldToViewportPoint(go.transform.position);
            if (v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1) return cam.ViewportToScreenPoint(v);
        }
        throw new ArgumentException(point + " is not on the screen");
    }

    static string PathOf(Transform t)
    {
        // For a root object the siblings are the roots; otherwise they are its parent's children.
        IEnumerable<Transform> siblings = t.parent == null ? Engine.Roots().Select(r => r.transform) : Enumerable.Range(0, t.parent.childCount).Select(t.parent.GetChild);
        // k is the object's position among same-named siblings, counted from 1. The suffix appears
        // only past the first, matching Find.
        int k = siblings.Where(s => s.name == t.name).ToList().IndexOf(t) + 1;
        string me = t.name + (k > 1 ? "#" + k : "");
        return t.parent == null ? me : PathOf(t.parent) + "/" + me;
    }

    // What the main camera shows, a character a world unit: the first letter or digit of the name
    // of the nearest visible sprite in each cell; then every text on show.
    public static string Screen()
    {
        Camera cam = Camera.main;
        Vector3 low = cam.ViewportToWorldPoint(new Vector3(0, 0, 0)), high = cam.ViewportToWorldPoint(new Vector3(1, 1, 0));
        // Only whole cells inside the view are kept. A view from x -8.9 to 8.9 gives x0 = -8 and
        // x1 = 8, which is seventeen columns.
        int x0 = Mathf.CeilToInt(low.x), x1 = Mathf.CeilToInt(high.x) - 1, y0 = Mathf.CeilToInt(low.y), y1 = Mathf.CeilToInt(high.y) - 1;
        char[,] cell = new char[x1 - x0 + 1, y1 - y0 + 1];
        float[,] depth = new float[x1 - x0 + 1, y1 - y0 + 1];
        foreach (SpriteRenderer sr in Engine.Roots().SelectMany(r => r.GetComponentsInChildren<SpriteRenderer>()))
        {
            Vector3 p = sr.transform.position;
            // A sprite lands in the cell of its floored position: in that example, x = -7.5 floors
            // to -8, which is column 0.
            int cx = (int)Math.Floor(p.x) - x0, cy = (int)Math.Floor(p.y) - y0;
            char c = sr.sprite == null ? '\0' : sr.sprite.name.FirstOrDefault(char.IsLetterOrDigit);
            // A sprite is skipped if it is disabled, has no sprite or no letter or digit in its
            // sprite's name, has alpha below 0.35, or has a z less than the camera's.
            if (!sr.enabled || c == '\0' || sr.color.a < 0.35f || p.z < cam.transform.position.z) continue;
            if (cx < 0 || cy < 0 || cx > x1 - x0 || cy > y1 - y0) continue;
            // The smaller z wins a cell; on an equal z, the first sprite found keeps it.
            if (cell[cx, cy] != '\0' && depth[cx, cy] <= p.z) continue;
            cell[cx, cy] = c;
            depth[cx, cy] = p.z;
        }
        System.Text.StringBuilder s = new System.Text.StringBuilder();
        // Header digits are the last digit of |x|, so x = -12 and x = 12 both show 2.
        s.Append("      x ").Append(string.Concat(Enumerable.Range(x0, x1 - x0 + 1).Select(x => (char)('0' + Math.Abs(x) % 10)))).Append("  (x from " + x0 + " to " + x1 + ")\n");
        // Rows run from the top, y1, down to y0.
        for (int y = y1; y >= y0; y--)
        {
            s.Append(string.Format("{0,6}  ", "y" + y));
            for (int x = x0; x <= x1; x++) s.Append(cell[x - x0, y - y0] == '\0' ? '.' : cell[x - x0, y - y0]);
            s.Append('\n');
        }
        // Texts are listed from every root, whether or not a camera sees them. Disabled or empty
        // texts are left out, and newlines are written as \n.
        foreach (TMPro.TMP_Text t in Engine.Roots().SelectMany(r => r.GetComponentsInChildren<TMPro.TMP_Text>()))
            if (t.enabled && t.text != "") s.Append(PathOf(t.transform)).Append(": ").Append(t.text.Replace("\n", "\\n")).Append('\n');
        return s.ToString();
    }
}
