/*
 * Holds the game's input bindings as static strings, one per action, and answers input queries
 * through them. Presets or LOADKEYS fill the bindings. SetKEY and CheckKEY rebind one action from
 * the key or button pressed this frame. SAVEKEYS writes the bindings to PlayerPrefs under a prefix
 * the caller chooses, with SaveKEY and LoadKEY turning joystick names into bare numbers and back.
 * DEVICE picks keyboard or joystick handling throughout, and readers such as GetKey and GetAxis
 * pass through two shared flags, JamAll and JamAxis, which hold input back until the relevant keys
 * are released.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// A scene component with two kinds of members. The bindings, flags and persistence are static and
/// shared by the whole game. The label lookups, SetKEY and CheckKEY are instance methods, and
/// CheckKEY scans this instance's AllKeys.
/// </summary>
public class Key : MonoBehaviour
{
    /// <summary>
    /// Holds the first Key to wake up; later instances leave it unchanged. Rebinding reached
    /// through it scans that instance's AllKeys list.
    /// </summary>
    public static Key it;

    /// <summary>
    /// Saved and restored together with the bindings, and reset to 1 by Defaults and by LOADKEYS
    /// when no save exists. Nothing else in this class reads it.
    /// </summary>
    public static int HELP = 1;
    /// <summary>
    /// 0 selects keyboard handling and any other value selects joystick handling. In GetKeys the
    /// exact value also picks the label table: 1, 2 and 3 have their own entries, and any other
    /// pair falls back to "B" plus the button number.
    /// </summary>
    public static int DEVICE = 0;
    /// <summary>
    /// Each KEY field holds a name accepted by Input.GetKey(string), such as "up", "z" or "joystick
    /// button 2". The key and axis helpers read these fields directly, so a changed binding takes
    /// effect on the next query without any refresh step.
    /// </summary>
    public static string KEYUP;
    public static string KEYDOWN;
    public static string KEYLEFT;
    public static string KEYRIGHT;
    public static string KEYACT;
    public static string KEYSTRIKE;
    public static string KEYJUMP;
    public static string KEYMENU;
    public static string KEYMAP;
    public static string KEYSKILL;
    /// <summary>
    /// Bumped by every preset through Updater. SetKEY and the saved-data path of LOADKEYS replace
    /// bindings without touching it, so it changes only when a preset is applied.
    /// </summary>
    public static int UpdateID = 0;
    /// <summary>
    /// Set by SetJam. While it is true, GetKey, GetKeyDown, GetKeyUp and GetAxis report nothing
    /// until NoJam finds all five action keys released.
    /// </summary>
    public static bool JamAll = false;
    public static float X = 0; public static float Y = 0;
    /// <summary>
    /// Candidate key names for keyboard rebinding, serialized as a public field, so they are
    /// normally filled in the Inspector. CheckKEY scans it in order, so an earlier entry wins when
    /// two keys go down in the same frame, and a key missing from it can't be bound on the
    /// keyboard.
    /// </summary>
    public string[] AllKeys;
    /// <summary>
    /// Set by keyboard rebinding in CheckKEY. While it is true, the keyboard paths of GetAxis and
    /// GetMenuAxis return 0, and they clear it once every bound and arrow direction key is up, so
    /// the press used for rebinding doesn't also move anything.
    /// </summary>
    public static bool JamAxis = false;

    /// <summary>
    /// The first instance claims it and loads the keyboard defaults. The test uses Unity's object
    /// truth check, so after that instance is destroyed a new one takes over and resets the
    /// bindings again; while it lives, extra instances change nothing.
    /// </summary>
    public void Awake()
    {
        if (it) return;
        it = this;

        Defaults();
    }
    /// <summary>
    /// Wraps the counter from 100001 back to 1: at 100000 the increment gives 100001, which is over
    /// the limit, so it becomes 1. After the first call the value stays in 1..100000 and never
    /// returns to 0.
    /// </summary>
    public static void Updater()
    {
        UpdateID++;
        if (UpdateID > 100000)
        {
            UpdateID = 1;
        }
    }
    /// <summary>
    /// Full reset to keyboard: HELP becomes 1, DEVICE becomes 0, then the keyboard layout is
    /// applied, which also bumps UpdateID.
    /// </summary>
    public static void Defaults()
    {
        HELP = 1;
        DEVICE = 0;
        DefaultKeys();
    }
    /// <summary>
    /// Keyboard layout: arrow keys for movement, z, x and c for action, strike and jump, and a, s
    /// and d for menu, map and skill. DEVICE is left as it is, so to switch handling back to the
    /// keyboard as well, call Defaults instead.
    /// </summary>
    public static void DefaultKeys()
    {
        Updater();
        KEYUP = "up";
        KEYDOWN = "down";
        KEYLEFT = "left";
        KEYRIGHT = "right";
        KEYACT = "z";
        KEYSTRIKE = "x";
        KEYJUMP = "c";
        KEYMENU = "a";
        KEYMAP = "s";
        KEYSKILL = "d";
    }
    /// <summary>
    /// The joystick presets store directions as "u", "d", "l" and "r", which the joystick branch of
    /// GetAxis never reads because it uses Input axes there. None of the presets changes DEVICE.
    /// This one assigns exactly the same buttons as DefaultXBox.
    /// </summary>
    public static void DefaultPS4()
    {
        Updater();
        KEYUP = "u";
        KEYDOWN = "d";
        KEYLEFT = "l";
        KEYRIGHT = "r";
        KEYACT = "joystick button 2";
        KEYSTRIKE = "joystick button 0";
        KEYJUMP = "joystick button 1";
        KEYMENU = "joystick button 3";
        KEYMAP = "joystick button 5";
        KEYSKILL = "joystick button 4";
    }
    /// <summary>
    /// Action on button 2, strike on 0, jump on 1, menu on 3, map on 5 and skill on 4, the same as
    /// DefaultPS4.
    /// </summary>
    public static void DefaultXBox()
    {
        Updater();
        KEYUP = "u";
        KEYDOWN = "d";
        KEYLEFT = "l";
        KEYRIGHT = "r";
        KEYACT = "joystick button 2";
        KEYSTRIKE = "joystick button 0";
        KEYJUMP = "joystick button 1";
        KEYMENU = "joystick button 3";
        KEYMAP = "joystick button 5";
        KEYSKILL = "joystick button 4";
    }
    /// <summary>
    /// Differs from the other two joystick presets only in action, strike and menu: action on
    /// button 3, strike on 2 and menu on 0.
    /// </summary>
    public static void DefaultPad()
    {
        Updater();
        KEYUP = "u";
        KEYDOWN = "d";
        KEYLEFT = "l";
        KEYRIGHT = "r";
        KEYACT = "joystick button 3";
        KEYSTRIKE = "joystick button 2";
        KEYJUMP = "joystick button 1";
        KEYMENU = "joystick button 0";
        KEYMAP = "joystick button 5";
        KEYSKILL = "joystick button 4";
    }

    /// <summary>
    /// Turns a binding string into a short on-screen label. In keyboard mode special keys map to
    /// abbreviations, and anything else comes back unchanged, so "z" shows as "z" and null as null.
    /// In joystick mode the binding is reduced to its button number and prefixed with DEVICE, so
    /// with DEVICE 2, "joystick button 1" becomes "2&gt;1" and the label "B".
    /// </summary>
    public string GetKeys(string name)
    {
        int num;
        if (DEVICE == 0)
        {
            // Names are matched exactly and case-sensitively against Unity's lowercase key names.
            if (name != null)
            {
                Dictionary<string, int> dictionary = new Dictionary<string, int>(17);
                dictionary.Add("delete", 0);
                dictionary.Add("insert", 1);
                dictionary.Add("home", 2);
                dictionary.Add("end", 3);
                dictionary.Add("page up", 4);
                dictionary.Add("page down", 5);
                dictionary.Add("up", 6);
                dictionary.Add("down", 7);
                dictionary.Add("left", 8);
                dictionary.Add("right", 9);
                dictionary.Add("left shift", 10);
                dictionary.Add("right shift", 11);
                dictionary.Add("left ctrl", 12);
                dictionary.Add("right ctrl", 13);
                dictionary.Add("left alt", 14);
                dictionary.Add("right alt", 15);
                dictionary.Add("space", 16);
                if (dictionary.TryGetValue(name, out num))
                {
                    switch (num)
                    {
                        case 0:
                            {
                                return "Del";
                            }
                        case 1:
                            {
                                return "Ins";
                            }
                        case 2:
                            {
                                return "Hom";
                            }
                        case 3:
                            {
                                return "End";
                            }
                        case 4:
                            {
                                return "PgU";
                            }
                        case 5:
                            {
                                return "PgD";
                            }
                        case 6:
                            {
                                return "Up";
                            }
                        case 7:
                            {
                                return "Down";
                            }
                        case 8:
                            {
                                return "Left";
                            }
                        case 9:
                            {
                                return "Rigt";
                            }
                        case 10:
                            {
                                return "LSh";
                            }
                        case 11:
                            {
                                return "RSh";
                            }
                        case 12:
                            {
                                return "LCt";
                            }
                        case 13:
                            {
                                return "RCt";
                            }
                        case 14:
                            {
                                return "LAl";
                            }
                        case 15:
                            {
                                return "RAl";
                            }
                        case 16:
                            {
                                return "Spc";
                            }
                    }
                }
            }
            // Reached for null and for any key without an abbreviation.
            return name;
        }
        else
        {
            // A string that isn't a joystick button name passes through SaveKEY unchanged. So with
            // DEVICE 1 a binding "u" gives the lookup "1>u" and ends with the label "Bu".
            string button = Key.SaveKEY(name);
            string lookup = string.Concat(DEVICE, ">", button);
            if (lookup != null)
            {
                Dictionary<string, int> dictionary = new Dictionary<string, int>(18);
                // Buttons 0 to 3 on device 1, and buttons 6 and 7 on device 2 (both through value
                // 11), map to an empty label rather than to text.
                dictionary.Add("1>0", 0);
                dictionary.Add("1>1", 0);
                dictionary.Add("1>2", 0);
                dictionary.Add("1>3", 0);
                dictionary.Add("1>4", 1);
                dictionary.Add("1>5", 2);
                dictionary.Add("1>6", 3);
                dictionary.Add("1>7", 4);
                dictionary.Add("2>0", 5);
                dictionary.Add("2>1", 6);
                dictionary.Add("2>2", 7);
                dictionary.Add("2>3", 8);
                dictionary.Add("2>4", 9);
                dictionary.Add("2>5", 10);
                dictionary.Add("2>6", 11);
                dictionary.Add("2>7", 11);
                // Device 3 only names buttons 4 and 5; its other buttons get the generic fallback
                // below.
                dictionary.Add("3>4", 12);
                dictionary.Add("3>5", 13);
                if (dictionary.TryGetValue(lookup, out num))
                {
                    switch (num)
                    {
                        case 0:
                            {
                                return string.Empty;
                            }
                        case 1:
                            {
                                return "L1";
                            }
                        case 2:
                            {
                                return "R1";
                            }
                        case 3:
                            {
                                return "Sh";
                            }
                        case 4:
                            {
                                return "Op";
                            }
                        case 5:
                            {
                                return "A";
                            }
                        case 6:
                            {
                                return "B";
                            }
                        case 7:
                            {
                                return "X";
                            }
                        case 8:
                            {
                                return "Y";
                            }
                        case 9:
                            {
                                return "LB";
                            }
                        case 10:
                            {
                                return "RB";
                            }
                        case 11:
                            {
                                return string.Empty;
                            }
                        case 12:
                            {
                                return "L1";
                            }
                        case 13:
                            {
                                return "R1";
                            }
                    }
                }
            }
            // Generic label for any device and button pair not in the table; for example, DEVICE 3
            // with "joystick button 0" gives "B0".
            return string.Concat("B", button);
        }
    }

    /// <summary>
    /// Looks up an action by name and returns the display label of its current binding through
    /// GetKeys. Names are case-sensitive: directions are lowercase ("up") and the rest are
    /// capitalised ("Action"). Any other name, or null, returns null.
    /// </summary>
    public string GetKEY(string name)
    {
        if (name != null)
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>(10);
            dictionary.Add("up", 0);
            dictionary.Add("down", 1);
            dictionary.Add("left", 2);
            dictionary.Add("right", 3);
            dictionary.Add("Action", 4);
            dictionary.Add("Strike", 5);
            dictionary.Add("Jump", 6);
            dictionary.Add("Menu", 7);
            dictionary.Add("Map", 8);
            dictionary.Add("Skill", 9);
            int num;
            if (dictionary.TryGetValue(name, out num))
            {
                switch (num)
                {
                    case 0:
                        {
                            return this.GetKeys(Key.KEYUP);
                        }
                    case 1:
                        {
                            return this.GetKeys(Key.KEYDOWN);
                        }
                    case 2:
                        {
                            return this.GetKeys(Key.KEYLEFT);
                        }
                    case 3:
                        {
                            return this.GetKeys(Key.KEYRIGHT);
                        }
                    case 4:
                        {
                            return this.GetKeys(Key.KEYACT);
                        }
                    case 5:
                        {
                            return this.GetKeys(Key.KEYSTRIKE);
                        }
                    case 6:
                        {
                            return this.GetKeys(Key.KEYJUMP);
                        }
                    case 7:
                        {
                            return this.GetKeys(Key.KEYMENU);
                        }
                    case 8:
                        {
                            return this.GetKeys(Key.KEYMAP);
                        }
                    case 9:
                        {
                            return this.GetKeys(Key.KEYSKILL);
                        }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the same name table as GetKEY but returns the raw binding string, which can be passed
    /// to GetKey or Input.GetKey.
    /// </summary>
    public string GetBUTTON(string name)
    {
        if (name != null)
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>(10);
            dictionary.Add("up", 0);
            dictionary.Add("down", 1);
            dictionary.Add("left", 2);
            dictionary.Add("right", 3);
            dictionary.Add("Action", 4);
            dictionary.Add("Strike", 5);
            dictionary.Add("Jump", 6);
            dictionary.Add("Menu", 7);
            dictionary.Add("Map", 8);
            dictionary.Add("Skill", 9);
            int num;
            if (dictionary.TryGetValue(name, out num))
            {
                switch (num)
                {
                    case 0:
                        {
                            return Key.KEYUP;
                        }
                    case 1:
                        {
                            return Key.KEYDOWN;
                        }
                    case 2:
                        {
                            return Key.KEYLEFT;
                        }
                    case 3:
                        {
                            return Key.KEYRIGHT;
                        }
                    case 4:
                        {
                            return Key.KEYACT;
                        }
                    case 5:
                        {
                            return Key.KEYSTRIKE;
                        }
                    case 6:
                        {
                            return Key.KEYJUMP;
                        }
                    case 7:
                        {
                            return Key.KEYMENU;
                        }
                    case 8:
                        {
                            return Key.KEYMAP;
                        }
                    case 9:
                        {
                            return Key.KEYSKILL;
                        }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// One polling step of rebinding: the action's binding becomes whatever CheckKEY reports for
    /// this frame. A press is only visible in its own frame, so a caller waiting for a new key has
    /// to call this every frame; a call with nothing pressed leaves the binding as it was. Nothing
    /// is saved, and UpdateID is not bumped.
    /// </summary>
    public void SetKEY(string name)
    {
        if (name != null)
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>(10);
            dictionary.Add("up", 0);
            dictionary.Add("down", 1);
            dictionary.Add("left", 2);
            dictionary.Add("right", 3);
            dictionary.Add("Action", 4);
            dictionary.Add("Strike", 5);
            dictionary.Add("Jump", 6);
            dictionary.Add("Menu", 7);
            dictionary.Add("Map", 8);
            dictionary.Add("Skill", 9);
            int num;
            if (dictionary.TryGetValue(name, out num))
            {
                switch (num)
                {
                    case 0:
                        {
                            // The action name, not the old binding, is passed as the first
                            // argument so that CheckKEY can apply its direction rules; the old
                            // binding is the fallback.
                            Key.KEYUP = this.CheckKEY(name, Key.KEYUP);
                            break;
                        }
                    case 1:
                        {
                            Key.KEYDOWN = this.CheckKEY(name, Key.KEYDOWN);
                            break;
                        }
                    case 2:
                        {
                            Key.KEYLEFT = this.CheckKEY(name, Key.KEYLEFT);
                            break;
                        }
                    case 3:
                        {
                            Key.KEYRIGHT = this.CheckKEY(name, Key.KEYRIGHT);
                            break;
                        }
                    case 4:
                        {
                            Key.KEYACT = this.CheckKEY(name, Key.KEYACT);
                            break;
                        }
                    case 5:
                        {
                            Key.KEYSTRIKE = this.CheckKEY(name, Key.KEYSTRIKE);
                            break;
                        }
                    case 6:
                        {
                            Key.KEYJUMP = this.CheckKEY(name, Key.KEYJUMP);
                            break;
                        }
                    case 7:
                        {
                            Key.KEYMENU = this.CheckKEY(name, Key.KEYMENU);
                            break;
                        }
                    case 8:
                        {
                            Key.KEYMAP = this.CheckKEY(name, Key.KEYMAP);
                            break;
                        }
                    case 9:
                        {
                            Key.KEYSKILL = this.CheckKEY(name, Key.KEYSKILL);
                            break;
                        }
                }
            }
        }
    }

    /// <summary>
    /// Returns the key or button that went down this frame, or def when nothing qualifies. On the
    /// keyboard it takes the first AllKeys entry pressed and applies the direction rules. On a
    /// joystick it checks buttons 0 to 19 in order, so the lowest-numbered pressed button wins, and
    /// any action, directions included, may take any button.
    /// </summary>
    public string CheckKEY(string name, string def)
    {
        if (DEVICE == 0)
        {
            for (int i = 0; i < this.AllKeys.Length; i++)
            {
                // Only the first pressed entry is examined. If that entry is rejected, def is
                // returned even when a later entry was also pressed in the same frame.
                if (Input.GetKeyDown(this.AllKeys[i]))
                {
                    // Set before the checks below, so even a rejected press blocks keyboard axis
                    // input until every direction key is released.
                    JamAxis = true;
                    // A direction action may keep or return to its own arrow key but can't take
                    // another arrow. For name "up", pressing "left" returns def, while pressing
                    // "up" fails this test, passes the next one and binds "up".
                    if ((name == "up" || name == "down" || name == "left" || name == "right") && this.AllKeys[i] !=  name && (this.AllKeys[i] == "up" || this.AllKeys[i] == "down" || this.AllKeys[i] == "left" || this.AllKeys[i] =="right"))
                    {
                        return def;
                    }
                    // A non-direction action can never take an arrow key; for example, "Jump" with
                    // "down" pressed keeps def.
                    if (!(name == "up" || name == "down" || name == "left" || name == "right") && (this.AllKeys[i] == "up" || this.AllKeys[i] == "down" || this.AllKeys[i] == "left" || this.AllKeys[i] =="right"))
                    {
                        return def;
                    }
                    // Any other pressed key is accepted as the new binding.
                    return this.AllKeys[i];
                }
            }
            return def;
        }
        else
        {
            // This branch leaves JamAxis alone, and neither joystick axis path reads JamAxis.
            if (Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                return "joystick button 0";
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.JoystickButton1))
                {
                    return "joystick button 1";
                }
                else
                {
                    if (Input.GetKeyDown(KeyCode.JoystickButton2))
                    {
                        return "joystick button 2";
                    }
                    else
                    {
                        if (Input.GetKeyDown(KeyCode.JoystickButton3))
                        {
                            return "joystick button 3";
                        }
                        else
                        {
                            if (Input.GetKeyDown(KeyCode.JoystickButton4))
                            {
                                return "joystick button 4";
                            }
                            else
                            {
                                if (Input.GetKeyDown(KeyCode.JoystickButton5))
                                {
                                    return "joystick button 5";
                                }
                                else
                                {
                                    if (Input.GetKeyDown(KeyCode.JoystickButton6))
                                    {
                                        return "joystick button 6";
                                    }
                                    else
                                    {
                                        if (Input.GetKeyDown(KeyCode.JoystickButton7))
                                        {
                                            return "joystick button 7";
                                        }
                                        else
                                        {
                                            if (Input.GetKeyDown(KeyCode.JoystickButton8))
                                            {
                                                return "joystick button 8";
                                            }
                                            else
                                            {
                                                if (Input.GetKeyDown(KeyCode.JoystickButton9))
                                                {
                                                    return "joystick button 9";
                                                }
                                                else
                                                {
                                                    if (Input.GetKeyDown(KeyCode.JoystickButton10))
                                                    {
                                                        return "joystick button 10";
                                                    }
                                                    else
                                                    {
                                                        if (Input.GetKeyDown(KeyCode.JoystickButton11))
                                                        {
                                                            return "joystick button 11";
                                                        }
                                                        else
                                                        {
                                                            if (Input.GetKeyDown(KeyCode.JoystickButton12))
                                                            {
                                                                return "joystick button 12";
                                                            }
                                                            else
                                                            {
                                                                if (Input.GetKeyDown(KeyCode.JoystickButton13))
                                                                {
                                                                    return "joystick button 13";
                                                                }
                                                                else
                                                                {
                                                                    if (Input.GetKeyDown(KeyCode.JoystickButton14))
                                                                    {
                                                                        return "joystick button 14";
                                                                    }
                                                                    else
                                                                    {
                                                                        if (Input.GetKeyDown(KeyCode.JoystickButton15))
                                                                        {
                                                                            return "joystick button 15";
                                                                        }
                                                                        else
                                                                        {
                                                                            if (Input.GetKeyDown(KeyCode.JoystickButton16))
                                                                            {
                                                                                return "joystick button 16";
                                                                            }
                                                                            else
                                                                            {
                                                                                if (Input.GetKeyDown(KeyCode.JoystickButton17))
                                                                                {
                                                                                    return "joystick button 17";
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (Input.GetKeyDown(KeyCode.JoystickButton18))
                                                                                    {
                                                                                        return "joystick button 18";
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        if (Input.GetKeyDown(KeyCode.JoystickButton19))
                                                                                        {
                                                                                            return "joystick button 19";
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // No button from 0 to 19 went down this frame, so
                                                                                            // the old binding stands.
                                                                                            return def;
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shortens a joystick binding to its bare button number for storage; for example, "joystick
    /// button 12" becomes "12". In keyboard mode the name is returned as is. In joystick mode any
    /// string outside the twenty button names, such as "u" or null, also comes back unchanged. The
    /// result depends on the current DEVICE, so LOADKEYS has to restore DEVICE before calling
    /// LoadKEY.
    /// </summary>
    public static string SaveKEY(string name)
    {
        if (DEVICE == 0)
        {
            return name;
        }
        else
        {
            if (name != null)
            {
                Dictionary<string, int> dictionary = new Dictionary<string, int>(20);
                dictionary.Add("joystick button 0", 0);
                dictionary.Add("joystick button 1", 1);
                dictionary.Add("joystick button 2", 2);
                dictionary.Add("joystick button 3", 3);
                dictionary.Add("joystick button 4", 4);
                dictionary.Add("joystick button 5", 5);
                dictionary.Add("joystick button 6", 6);
                dictionary.Add("joystick button 7", 7);
                dictionary.Add("joystick button 8", 8);
                dictionary.Add("joystick button 9", 9);
                dictionary.Add("joystick button 10", 10);
                dictionary.Add("joystick button 11", 11);
                dictionary.Add("joystick button 12", 12);
                dictionary.Add("joystick button 13", 13);
                dictionary.Add("joystick button 14", 14);
                dictionary.Add("joystick button 15", 15);
                dictionary.Add("joystick button 16", 16);
                dictionary.Add("joystick button 17", 17);
                dictionary.Add("joystick button 18", 18);
                dictionary.Add("joystick button 19", 19);
                int num;
                if (dictionary.TryGetValue(name, out num))
                {
                    switch (num)
                    {
                        case 0:
                            {
                                return "0";
                            }
                        case 1:
                            {
                                return "1";
                            }
                        case 2:
                            {
                                return "2";
                            }
                        case 3:
                            {
                                return "3";
                            }
                        case 4:
                            {
                                return "4";
                            }
                        case 5:
                            {
                                return "5";
                            }
                        case 6:
                            {
                                return "6";
                            }
                        case 7:
                            {
                                return "7";
                            }
                        case 8:
                            {
                                return "8";
                            }
                        case 9:
                            {
                                return "9";
                            }
                        case 10:
                            {
                                return "10";
                            }
                        case 11:
                            {
                                return "11";
                            }
                        case 12:
                            {
                                return "12";
                            }
                        case 13:
                            {
                                return "13";
                            }
                        case 14:
                            {
                                return "14";
                            }
                        case 15:
                            {
                                return "15";
                            }
                        case 16:
                            {
                                return "16";
                            }
                        case 17:
                            {
                                return "17";
                            }
                        case 18:
                            {
                                return "18";
                            }
                        case 19:
                            {
                                return "19";
                            }
                    }
                }
            }
            return name;
        }
    }
    /// <summary>
    /// Inverse of SaveKEY: when DEVICE is non-zero, "0" to "19" become "joystick button n", so "4"
    /// round-trips to "joystick button 4". Other strings, and every string in keyboard mode, are
    /// returned unchanged, which keeps letter bindings such as "u" intact.
    /// </summary>
    public static string LoadKEY(string name)
    {
        if (DEVICE == 0)
        {
            return name;
        }
        else
        {
            if (name != null)
            {
                Dictionary<string, int> dictionary = new Dictionary<string, int>(20);
                dictionary.Add("0", 0);
                dictionary.Add("1", 1);
                dictionary.Add("2", 2);
                dictionary.Add("3", 3);
                dictionary.Add("4", 4);
                dictionary.Add("5", 5);
                dictionary.Add("6", 6);
                dictionary.Add("7", 7);
                dictionary.Add("8", 8);
                dictionary.Add("9", 9);
                dictionary.Add("10", 10);
                dictionary.Add("11", 11);
                dictionary.Add("12", 12);
                dictionary.Add("13", 13);
                dictionary.Add("14", 14);
                dictionary.Add("15", 15);
                dictionary.Add("16", 16);
                dictionary.Add("17", 17);
                dictionary.Add("18", 18);
                dictionary.Add("19", 19);
                int num;
                if (dictionary.TryGetValue(name, out num))
                {
                    switch (num)
                    {
                        case 0:
                            {
                                return "joystick button 0";
                            }
                        case 1:
                            {
                                return "joystick button 1";
                            }
                        case 2:
                            {
                                return "joystick button 2";
                            }
                        case 3:
                            {
                                return "joystick button 3";
                            }
                        case 4:
                            {
                                return "joystick button 4";
                            }
                        case 5:
                            {
                                return "joystick button 5";
                            }
                        case 6:
                            {
                                return "joystick button 6";
                            }
                        case 7:
                            {
                                return "joystick button 7";
                            }
                        case 8:
                            {
                                return "joystick button 8";
                            }
                        case 9:
                            {
                                return "joystick button 9";
                            }
                        case 10:
                            {
                                return "joystick button 10";
                            }
                        case 11:
                            {
                                return "joystick button 11";
                            }
                        case 12:
                            {
                                return "joystick button 12";
                            }
                        case 13:
                            {
                                return "joystick button 13";
                            }
                        case 14:
                            {
                                return "joystick button 14";
                            }
                        case 15:
                            {
                                return "joystick button 15";
                            }
                        case 16:
                            {
                                return "joystick button 16";
                            }
                        case 17:
                            {
                                return "joystick button 17";
                            }
                        case 18:
                            {
                                return "joystick button 18";
                            }
                        case 19:
                            {
                                return "joystick button 19";
                            }
                    }
                }
            }
            return name;
        }
    }

    /// <summary>
    /// Rounds GetMenuAxis to -1, 0 or 1. Keyboard values are already whole numbers; a joystick axis
    /// at 0.4 gives 0 and at 0.7 gives 1.
    /// </summary>
    public static int GetMenuAxisRaw(string name)
    {
        return Mathf.RoundToInt(Key.GetMenuAxis(name));
    }
    /// <summary>
    /// Axis reading for menus. Unlike GetAxis it ignores JamAll, and in joystick mode it uses the
    /// smoothed Input.GetAxis with the arrow keys taking precedence.
    /// </summary>
    public static float GetMenuAxis(string name)
    {
        if (Key.DEVICE != 0)
        {
            if (name != null)
            {
                // Arrow keys override the stick for the two standard axes. Left wins over right
                // and up wins over down because each is tested first.
                if (name == "Horizontal")
                {
                    if (Input.GetKey("left"))
                    {
                        return -1f;
                    }
                    if (Input.GetKey("right"))
                    {
                        return 1f;
                    }
                }
                else
                {
                    if (name == "Vertical")
                    {
                        if (Input.GetKey("up"))
                        {
                            return 1f;
                        }
                        if (Input.GetKey("down"))
                        {
                            return -1f;
                        }
                    }
                }
            }
            // Also reached when no arrow is held. Any other axis name goes straight to
            // Input.GetAxis, which needs that axis defined in the Input Manager.
            return Input.GetAxis(name);
        }
        else
        {
            // Keyboard mode returns only -1, 0 or 1. It checks both the bound key and the plain
            // arrow key, so the arrows still move even after rebinding. Here left beats right and
            // down beats up when both are held.
            if (!Key.JamAxis)
            {
                if (name != null)
                {
                    if (name == "Horizontal")
                    {
                        if (Input.GetKey(Key.KEYLEFT) || Input.GetKey("left"))
                        {
                            return -1f;
                        }
                        if (Input.GetKey(Key.KEYRIGHT) || Input.GetKey("right"))
                        {
                            return 1f;
                        }
                    }
                    else
                    {
                        if (name == "Vertical")
                        {
                            if (Input.GetKey(Key.KEYDOWN) || Input.GetKey("down"))
                            {
                                return -1f;
                            }
                            if (Input.GetKey(Key.KEYUP) || Input.GetKey("up"))
                            {
                                return 1f;
                            }
                        }
                    }
                }
            }
            else
            {
                // The jam clears only when all eight direction keys, bound and arrow, are up. This
                // call still returns 0, so movement resumes on the next read.
                if ((!Input.GetKey(Key.KEYLEFT) && !Input.GetKey(Key.KEYRIGHT) && !Input.GetKey("left") && !Input.GetKey("right")) && (!Input.GetKey(Key.KEYUP) && !Input.GetKey(Key.KEYDOWN) && !Input.GetKey("up") && !Input.GetKey("down")))
                {
                    Key.JamAxis = false;
                }
            }
            // Also the keyboard result for any name other than Horizontal or Vertical.
            return 0;
        }
    }
    /// <summary>
    /// Rounds GetMenuAxis, not GetAxis, so it gives the same result as GetMenuAxisRaw: it ignores
    /// JamAll, and on a joystick it rounds the smoothed axis with the arrow override.
    /// </summary>
    public static int GetAxisRaw(string name)
    {
        return Mathf.RoundToInt(Key.GetMenuAxis(name));
    }
    /// <summary>
    /// Gameplay axis read. While JamAll holds it returns 0. On a joystick it returns
    /// Input.GetAxisRaw, with no smoothing and no arrow override. On the keyboard it matches
    /// GetMenuAxis, including the JamAxis hold and release.
    /// </summary>
    public static float GetAxis(string name)
    {
        // NoJam may clear JamAll as a side effect, so this read can end a jam and still report
        // input in the same call.
        if (Key.NoJam() == false)
        {
            return 0;
        }
        else
        {
            if (Key.DEVICE != 0)
            {
                return Input.GetAxisRaw(name);
            }
            else
            {
                if (!Key.JamAxis)
                {
                    if (name != null)
                    {
                        if (name == "Horizontal")
                        {
                            if (Input.GetKey(Key.KEYLEFT) || Input.GetKey("left"))
                            {
                                return -1f;
                            }
                            if (Input.GetKey(Key.KEYRIGHT) || Input.GetKey("right"))
                            {
                                return 1f;
                            }
                        }
                        else
                        {
                            if (name == "Vertical")
                            {
                                if (Input.GetKey(Key.KEYDOWN) || Input.GetKey("down"))
                                {
                                    return -1f;
                                }
                                if (Input.GetKey(Key.KEYUP) || Input.GetKey("up"))
                                {
                                    return 1f;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if ((!Input.GetKey(Key.KEYLEFT) && !Input.GetKey(Key.KEYRIGHT) && !Input.GetKey("left") && !Input.GetKey("right")) && (!Input.GetKey(Key.KEYUP) && !Input.GetKey(Key.KEYDOWN) && !Input.GetKey("up") && !Input.GetKey("down")))
                    {
                        Key.JamAxis = false;
                    }
                }
                return 0;
            }
        }
    }

    /// <summary>
    /// True only in a frame where some key or mouse button went down while the left mouse button,
    /// escape and every bound or arrow direction key are all up. Pressing "z" alone gives true, and
    /// pressing "z" while holding left gives false. A left click or an escape press gives false,
    /// because that same button or key is being held.
    /// </summary>
    public bool CheckAnyKey()
    {
        if ((((!Input.GetMouseButton(0) && !Input.GetKey(Key.KEYLEFT)) && (!Input.GetKey(Key.KEYRIGHT) && !Input.GetKey("left"))) && !Input.GetKey("right")) && (((!Input.GetKey("escape") && !Input.GetKey(Key.KEYUP)) && !Input.GetKey(Key.KEYDOWN)) && (!Input.GetKey("up") && !Input.GetKey("down"))))
        {
            if ((!Input.anyKeyDown))
            {
                return false;
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// True while any of the five action bindings is held; skill and direction keys are not
    /// counted. NoJam uses it to decide when a jam may lift.
    /// </summary>
    public static bool MyAnyKey()
    {
        if (Input.GetKey(Key.KEYACT) || Input.GetKey(Key.KEYSTRIKE) || Input.GetKey(Key.KEYJUMP) || Input.GetKey(Key.KEYMENU) || Input.GetKey(Key.KEYMAP))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// name is a prefix for every PlayerPrefs key; for example, "P1" reads "P1KEYUP". Only the
    /// presence of the KEYUP entry decides between loading a saved layout and falling back to
    /// Defaults.
    /// </summary>
    public static void LOADKEYS(string name)
    {
        if (!PlayerPrefs.HasKey(string.Concat(name, "KEYUP")))
        {
            Key.Defaults();
            Key.HELP = 1;
        }
        else
        {
            // Any entry missing on its own falls back to the PlayerPrefs default: 0 for ints and
            // an empty string for strings.
            Key.HELP = PlayerPrefs.GetInt(string.Concat(name, "HELP"));
            // DEVICE must be read before any binding, because LoadKEY checks it to decide whether
            // a stored number is a joystick button. With the order reversed, a stored "4" would
            // stay "4" whenever the previous DEVICE was 0.
            Key.DEVICE = PlayerPrefs.GetInt(string.Concat(name, "DEVICE"));
            Key.KEYUP = Key.LoadKEY(PlayerPrefs.GetString(string.Concat(name, "KEYUP")));
            Key.KEYDOWN = Key.LoadKEY(PlayerPrefs.GetString(string.Concat(name, "KEYDOWN")));
            Key.KEYLEFT = Key.LoadKEY(PlayerPrefs.GetString(string.Concat(name, "KEYLEFT")));
            Key.KEYRIGHT = Key.LoadKEY(PlayerPrefs.GetString(string.Concat(name, "KEYRIGHT")));
            Key.KEYACT = Key.LoadKEY(PlayerPrefs.GetString(string.Concat(name, "KEYACT")));
            Key.KEYSTRIKE = Key.LoadKEY(PlayerPrefs.GetString(string.Concat(name, "KEYSTRIKE")));
            Key.KEYJUMP = Key.LoadKEY(PlayerPrefs.GetString(string.Concat(name, "KEYJUMP")));
            Key.KEYMENU = Key.LoadKEY(PlayerPrefs.GetString(string.Concat(name, "KEYMENU")));
            Key.KEYMAP = Key.LoadKEY(PlayerPrefs.GetString(string.Concat(name, "KEYMAP")));
            Key.KEYSKILL = Key.LoadKEY(PlayerPrefs.GetString(string.Concat(name, "KEYSKILL")));
        }
    }

    /// <summary>
    /// Writes HELP, DEVICE and all ten bindings under the given prefix. SaveKEY shortens joystick
    /// names according to the current DEVICE, so a later LOADKEYS restores joystick names only if
    /// DEVICE matched the bindings when this ran.
    /// </summary>
    public static void SAVEKEYS(string name)
    {
        PlayerPrefs.SetInt(string.Concat(name, "HELP"), Key.HELP);
        PlayerPrefs.SetInt(string.Concat(name, "DEVICE"), Key.DEVICE);
        PlayerPrefs.SetString(string.Concat(name, "KEYUP"), Key.SaveKEY(Key.KEYUP));
        PlayerPrefs.SetString(string.Concat(name, "KEYDOWN"), Key.SaveKEY(Key.KEYDOWN));
        PlayerPrefs.SetString(string.Concat(name, "KEYLEFT"), Key.SaveKEY(Key.KEYLEFT));
        PlayerPrefs.SetString(string.Concat(name, "KEYRIGHT"), Key.SaveKEY(Key.KEYRIGHT));
        PlayerPrefs.SetString(string.Concat(name, "KEYACT"), Key.SaveKEY(Key.KEYACT));
        PlayerPrefs.SetString(string.Concat(name, "KEYSTRIKE"), Key.SaveKEY(Key.KEYSTRIKE));
        PlayerPrefs.SetString(string.Concat(name, "KEYJUMP"), Key.SaveKEY(Key.KEYJUMP));
        PlayerPrefs.SetString(string.Concat(name, "KEYMENU"), Key.SaveKEY(Key.KEYMENU));
        PlayerPrefs.SetString(string.Concat(name, "KEYMAP"), Key.SaveKEY(Key.KEYMAP));
        PlayerPrefs.SetString(string.Concat(name, "KEYSKILL"), Key.SaveKEY(Key.KEYSKILL));
    }

    /// <summary>
    /// Removes all twelve entries for the prefix. With KEYUP gone, the next LOADKEYS for that
    /// prefix falls back to Defaults. The bindings in memory are left as they are.
    /// </summary>
    public static void DELETEKEYS(string name)
    {
        PlayerPrefs.DeleteKey(string.Concat(name, "HELP"));
        PlayerPrefs.DeleteKey(string.Concat(name, "DEVICE"));
        PlayerPrefs.DeleteKey(string.Concat(name, "KEYUP"));
        PlayerPrefs.DeleteKey(string.Concat(name, "KEYDOWN"));
        PlayerPrefs.DeleteKey(string.Concat(name, "KEYLEFT"));
        PlayerPrefs.DeleteKey(string.Concat(name, "KEYRIGHT"));
        PlayerPrefs.DeleteKey(string.Concat(name, "KEYACT"));
        PlayerPrefs.DeleteKey(string.Concat(name, "KEYSTRIKE"));
        PlayerPrefs.DeleteKey(string.Concat(name, "KEYJUMP"));
        PlayerPrefs.DeleteKey(string.Concat(name, "KEYMENU"));
        PlayerPrefs.DeleteKey(string.Concat(name, "KEYMAP"));
        PlayerPrefs.DeleteKey(string.Concat(name, "KEYSKILL"));
    }

    /// <summary>
    /// Wraps Input.GetKey and reports false while a jam holds. btn is a binding string, such as a
    /// KEY field or a value returned by GetBUTTON.
    /// </summary>
    public static bool GetKey(string btn)
    {
        if (Key.NoJam() == false)
        {
            return false;
        }
        return Input.GetKey(btn);
    }
    /// <summary>
    /// Same gate for the frame in which the key goes down.
    /// </summary>
    public static bool GetKeyDown(string btn)
    {
        if (Key.NoJam() == false)
        {
            return false;
        }
        return Input.GetKeyDown(btn);
    }
    /// <summary>
    /// Same gate for the frame in which the key is released.
    /// </summary>
    public static bool GetKeyUp(string btn)
    {
        if (Key.NoJam() == false)
        {
            return false;
        }
        return Input.GetKeyUp(btn);
    }

    /// <summary>
    /// Lifts a jam in the first call that finds no action key held, and returns true in that same
    /// call. For example, if SetJam is called while "z" (action) is held, every gated read returns
    /// false until "z" is released; the next gated read then clears JamAll and passes through to
    /// Input.
    /// </summary>
    public static bool NoJam()
    {
        if (!Key.JamAll)
        {
            return true;
        }
        if (!Key.MyAnyKey())
        {
            Key.JamAll = false;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Starts a jam that lasts until a gated read happens with all five action keys up, so a jam
    /// set while nothing is held lifts on the very next read.
    /// </summary>
    public static void SetJam()
    {
        Key.JamAll = true;
    }
}
