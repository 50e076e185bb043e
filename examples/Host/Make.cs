// The host's part: plain objects with the game's classes on them, standing in for Unity's scenes and
// prefabs. Art and sound are blank placeholders named after what they show.
using UnityEngine;
using TMPro;

public static class Make
{
    public static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static SpriteRenderer Sprite(GameObject go, string sprite, float alpha = 1)
    {
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        if (sprite != null) sr.sprite = new Sprite(sprite);
        sr.color = new Color(1, 1, 1, alpha);
        return sr;
    }

    public static GameObject Pic(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, float alpha = 1)
    {
        GameObject go = Go(name, parent, x, y, z);
        Sprite(go, name, alpha);
        return go;
    }

    public static TextMeshPro Text(GameObject parent, string text = "", string name = "Text", float x = 0, float y = 0)
    {
        TextMeshPro t = Go(name, parent, x, y, -0.1f).AddComponent<TextMeshPro>();
        t.text = text;
        return t;
    }

    public static BoxCollider2D Collider(GameObject go, float w = 1, float h = 1)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        return box;
    }

    // A button: a sprite, a collider and a child "Text".
    public static Button Button(string name, GameObject parent = null, float x = 0, float y = 0, string label = "", float w = 1, float h = 1, float z = 0)
    {
        GameObject go = Pic(name, parent, x, y, z);
        Collider(go, w, h);
        Text(go, label);
        return go.AddComponent<Button>();
    }

    public static Code Code(Component on, string menu = "", string level = "", string message = "", string target = "", string text = "")
    {
        Code code = on.gameObject.AddComponent<Code>();
        code.Menu = menu;
        code.Level = level;
        code.Message = message;
        code.Target = target;
        code.Text = text;
        return code;
    }

    // A button that closes its menu, by a click or its hot key.
    public static Button Close(GameObject menu, string name, float x, float y, string hotKey)
    {
        Button b = Button(name, menu, x, y, name, 2, 1, -0.5f);
        b.CloseMenuByPress = true;
        b.UseAtHotKey = hotKey;
        return b;
    }

    // A menu's root: a background over the whole view, so that a click on it does not reach
    // what lies beneath.
    public static GameObject Menu(string name)
    {
        GameObject go = Go(name);
        Sprite(go, name);
        Collider(go, 18, 10);
        return go;
    }

    // A menu list; its cells are a unit apart in its own space, which scale spreads.
    public static MenuList List(GameObject parent, string name, string mode, string target, int w, int h, float x, float y, float scale, params GameObject[] blank)
    {
        MenuList ml = Go(name, parent, x, y, -0.5f).AddComponent<MenuList>();
        ml.transform.localScale = new Vector3(scale, scale, 1);
        ml.Mode = mode;
        ml.target = target;
        ml.Size = new Vector2Int(w, h);
        ml.BlankButton = blank;
        return ml;
    }

    public static IdNum Num(string id, int num) { return new IdNum { id = id, num = num }; }
}
