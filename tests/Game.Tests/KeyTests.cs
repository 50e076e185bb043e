/*
 * Checks key bindings: defaults and pad presets, rebinding to the key being held, saving bindings
 * to PlayerPrefs under a prefix, the input jam and axis reading. It also checks the Lang
 * translation table and Game's save-format helpers. Each test calls Play.Start first. Engine.Key
 * sets a simulated key state, and Engine.Frame advances one frame so pressed-this-frame states can
 * clear.
 */
using UnityEngine;
using Xunit;

public class KeyTests
{
    /// <summary>
    /// down true holds the key; false lets it go.
    /// </summary>
    static void Press(string key, bool down) { Engine.Key(key, down); }

    /// <summary>
    /// Defaults are up, z, x and a. GetKEY takes action names case-sensitively, so "Action" works
    /// and "action" gives null. GetKeys shortens "delete" to "Del".
    /// </summary>
    [Fact]
    public void BindingsHaveDefaultsPresetsAndLabels()
    {
        Play.Start();
        Assert.Equal(new[] { "up", "z", "x", "a" }, new[] { Key.KEYUP, Key.KEYACT, Key.KEYSTRIKE, Key.KEYMENU });
        Assert.Equal("Up", Key.it.GetKEY("up"));
        Assert.Equal("z", Key.it.GetKEY("Action"));
        Assert.Null(Key.it.GetKEY("action"));
        Assert.Equal("Del", Key.it.GetKeys("delete"));
        Assert.Equal("s", Key.it.GetBUTTON("Map"));

        // The pad preset binds joystick buttons 3, 2 and 0. After the XBox preset, labels depend
        // on DEVICE: 2 gives X and A, 1 gives "" for Action and R1 for Map, 3 gives B2. Defaults
        // puts DEVICE back to 0.
        Key.DefaultPad();
        Assert.Equal(new[] { "joystick button 3", "joystick button 2", "joystick button 0" }, new[] { Key.KEYACT, Key.KEYSTRIKE, Key.KEYMENU });
        Key.DefaultXBox();
        Key.DEVICE = 2;
        Assert.Equal("X", Key.it.GetKEY("Action"));
        Assert.Equal("A", Key.it.GetKEY("Strike"));
        Key.DEVICE = 1;
        Assert.Equal("", Key.it.GetKEY("Action"));
        Assert.Equal("R1", Key.it.GetKEY("Map"));
        Key.DEVICE = 3;
        Assert.Equal("B2", Key.it.GetKEY("Action"));
        Key.Defaults();
        Assert.Equal(0, Key.DEVICE);
        Assert.Equal("z", Key.KEYACT);
    }

    [Fact]
    public void RebindingTakesThePressedKeyWithinItsRules()
    {
        Play.Start();
        // SetKEY takes the key held at the time: q becomes Action and sets JamAxis.
        Press("q", true);
        Key.it.SetKEY("Action");
        Assert.Equal("q", Key.KEYACT);
        Assert.True(Key.JamAxis);
        Press("q", false);
        Press("left", true);
        // A held left arrow is taken neither for Action nor for up; all three bindings keep their
        // values.
        Key.it.SetKEY("Action");
        Key.it.SetKEY("up");
        Key.it.SetKEY("left");
        Assert.Equal(new[] { "q", "up", "left" }, new[] { Key.KEYACT, Key.KEYUP, Key.KEYLEFT });
        Press("left", false);
        Press("w", true);
        Key.it.SetKEY("up");
        Assert.Equal("w", Key.KEYUP);
        Press("w", false);
        // Once w is released and a frame passes, nothing is held, so SetKEY leaves up as w.
        Engine.Frame();
        Key.it.SetKEY("up");
        Assert.Equal("w", Key.KEYUP);

        Key.DEVICE = 1;
        // With DEVICE 1 and buttons 7 and 5 both held, Jump is bound to button 5.
        Press("joystick button 7", true);
        Press("joystick button 5", true);
        Key.it.SetKEY("Jump");
        Assert.Equal("joystick button 5", Key.KEYJUMP);
    }

    [Fact]
    public void BindingsSaveLoadAndDeleteWithThePadEncoding()
    {
        // Saved under prefix P1, "joystick button 4" is stored as "4" and "up" as "u". Loading
        // restores the full names, DEVICE 2 and HELP 0.
        Play.Start();
        Key.DefaultPS4();
        Key.DEVICE = 2;
        Key.HELP = 0;
        Key.SAVEKEYS("P1");
        Assert.Equal("4", PlayerPrefs.GetString("P1KEYSKILL"));
        Assert.Equal("u", PlayerPrefs.GetString("P1KEYUP"));
        Key.Defaults();
        Key.LOADKEYS("P1");
        Assert.Equal(new[] { "joystick button 4", "u", "joystick button 2" }, new[] { Key.KEYSKILL, Key.KEYUP, Key.KEYACT });
        Assert.Equal(2, Key.DEVICE);
        Assert.Equal(0, Key.HELP);
        // After DELETEKEYS, loading P1 falls back to defaults: z, up, DEVICE 0 and HELP 1.
        Key.DELETEKEYS("P1");
        Assert.False(PlayerPrefs.HasKey("P1KEYACT"));
        Key.LOADKEYS("P1");
        Assert.Equal(new[] { "z", "up" }, new[] { Key.KEYACT, Key.KEYUP });
        Assert.Equal(0, Key.DEVICE);
        Assert.Equal(1, Key.HELP);
    }

    [Fact]
    public void TheJamHoldsInputUntilActionKeysAreLetGoAndTheAxesReadTheArrows()
    {
        Play.Start();
        // With no direction held, a reading clears any axis jam left from before.
        Key.GetMenuAxis("Horizontal");
        // SetJam while z is held blocks both the key and the axes. Once z is let go, a fresh press
        // of d reads true and JamAll is off.
        Press("z", true);
        Key.SetJam();
        Assert.False(Key.GetKey("z"));
        Assert.Equal(0f, Key.GetAxis("Horizontal"));
        Press("z", false);
        Press("d", true);
        Assert.True(Key.GetKey("d"));
        Assert.False(Key.JamAll);
        Press("d", false);

        // With left and up held, the horizontal axis reads -1 and vertical reads 1. Adding down
        // makes the menu vertical -1 on DEVICE 0, while on DEVICE 1 the same pair reads 1.
        Press("left", true);
        Press("up", true);
        Assert.Equal(-1f, Key.GetAxis("Horizontal"));
        Assert.Equal(1, Key.GetAxisRaw("Vertical"));
        Press("down", true);
        Assert.Equal(-1f, Key.GetMenuAxis("Vertical"));
        // JamAxis blocks the menu axis while arrows are held. A read with nothing held returns 0
        // and clears the jam.
        Key.JamAxis = true;
        Assert.Equal(0f, Key.GetMenuAxis("Horizontal"));
        Press("left", false);
        Press("up", false);
        Press("down", false);
        Assert.Equal(0f, Key.GetMenuAxis("Horizontal"));
        Assert.False(Key.JamAxis);

        Key.DEVICE = 1;
        Press("up", true);
        Press("down", true);
        Assert.Equal(1f, Key.GetMenuAxis("Vertical"));
        Key.DEVICE = 0;
        // CheckAnyKey is false with up and down held on DEVICE 0. After release and a frame, k
        // makes it true.
        Assert.False(Key.it.CheckAnyKey());
        Press("up", false);
        Press("down", false);
        Engine.Frame();
        Press("k", true);
        Assert.True(Key.it.CheckAnyKey());
    }

    [Fact]
    public void TheTranslationTableGivesTextsAndFallsBackToTheKey()
    {
        Play.Start();
        // A known key gives its text, and an unknown key comes back unchanged.
        Assert.Equal("Health Potion", Lang.T("UseHP"));
        Assert.Equal("Not in the table", Lang.T("Not in the table"));
        GameObject go = new GameObject("More");
        // The object is inactive while texts is set, because Unity runs a component's Awake only
        // when its object becomes active, so the new table is in place when Lang starts.
        go.SetActive(false);
        go.AddComponent<Lang>().texts = new[] { new TextAsset("UseHP@Other\r\nDoubleKey@first\r\nDoubleKey@second\r\nNoText\r\n") };
        go.SetActive(true);
        // UseHP keeps its first text, a duplicate key keeps its first line, and a line without "@"
        // maps to itself.
        Assert.Equal("Health Potion", Lang.T("UseHP"));
        Assert.Equal("first", Lang.T("DoubleKey"));
        Assert.Equal("NoText", Lang.T("NoText"));

        // After a frame, RenameText fills the TextMeshPro text with the translated text, including
        // its "\n" break.
        EasyLang easy = go.AddComponent<TMPro.TextMeshPro>().gameObject.AddComponent<EasyLang>();
        Engine.Frame();
        easy.RenameText("Cut1");
        Assert.Equal("Long ago the valley was green.\nIts people lived in peace.", easy.textObj.text);
    }

    [Fact]
    public void TheSaveFormatHelpersConvertBothWays()
    {
        Play.Start();
        Game g = Game.it;
        // Two digits hold at most 72*72-1 = 5183, written "..", so 100000 clamps to it. An empty
        // string reads 0 and "~" reads -1.
        Assert.Equal("D3", g.Zex(255, 2));
        Assert.Equal(255, g.UnZex("D3"));
        Assert.Equal("..", g.Zex(100000, 2));
        Assert.Equal(72 * 72 - 1, g.UnZex(".."));
        Assert.Equal(0, g.UnZex(""));
        Assert.Equal(-1, g.UnZex("~"));
        // ColorHEX scales 0..1 to 0..255: 0.5 gives 127, since 127.5 truncates. 2 clamps to the
        // value for 255. HEXColor divides by 255 and clamps, so ".." reads 1 and "~~" reads 0.
        Assert.Equal("T1", g.ColorHEX(0.5f));
        Assert.Equal(g.Zex(255, 2), g.ColorHEX(2f));
        Assert.Equal(127 / 255f, g.HEXColor("T1"), 5);
        Assert.Equal(0f, g.HEXColor("~~"));
        Assert.Equal(1f, g.HEXColor(".."));

        // Bad text gives 0. The float is written with the current culture so ToFloat parses the
        // same format.
        Assert.Equal(12, Game.ToInt("12"));
        Assert.Equal(0, Game.ToInt("x"));
        Assert.Equal(2.5f, Game.ToFloat((2.5f).ToString()));
        Assert.Equal(0f, Game.ToFloat("x"));
        // ToBool is true only for positive numbers. A second SetIVar overwrites the first, and a
        // missing name reads 0.
        Assert.Equal(new[] { true, false, false }, new[] { Game.ToBool(3), Game.ToBool(0), Game.ToBool(-1) });
        Assert.Equal(new[] { 1, 0, -1 }, new[] { Game.Sign(9), Game.Sign(0), Game.Sign(-9) });
        Game.SetIVar("Fresh", 4);
        Game.SetIVar("Fresh", 5);
        Assert.Equal(5, Game.GetIVar("Fresh"));
        Assert.Equal(0, Game.GetIVar("Missing"));
    }
}
