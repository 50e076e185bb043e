/*
 * Builds a grid of Button objects, one per content name, for a menu. Start first runs GetTarget,
 * which picks a target object, clears the static LastArray and LastNames, and sends the target
 * "GetArray" with this menu so receivers fill those arrays; this class handles "talk" and "vars"
 * modes and SubLevels handles "levels". GetTarget then sizes MenuNames from that data and computes
 * the centring offset. InitMenu next instantiates the buttons row by row and gives each its
 * content, label and tint. A static registry allows lookup of live menus by target and mode, and
 * Update settles a pending discard once no Game.Menus remain.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class MenuList : MonoBehaviour
{
    /// <summary>
    /// Sorting order given to every SpriteRenderer and TextMeshPro under this object once the
    /// buttons are built; LAYER is set on their GameObjects in the same pass.
    /// </summary>
    public int ORDER;
    public int LAYER = 5;
    /// <summary>
    /// Multiplies each button's prefab scale; only when it differs from 1 is the result also stored
    /// as the button's StartScale.
    /// </summary>
    public float SCALE = 1;
    /// <summary>
    /// Columns in x, rows in y; with ForceResizeArray, GetTarget may narrow x and recompute y from
    /// the data.
    /// </summary>
    public Vector2Int Size = new Vector2Int(6, 4);
    /// <summary>
    /// Prefab per button index; indexes past its end reuse element 0.
    /// </summary>
    public GameObject[] BlankButton;
    [HideInInspector]
    public Button[] butt;
    public bool isDragable;
    /// <summary>
    /// Content placed in slots whose name is "None"; without it those names are blanked instead.
    /// </summary>
    public GameObject DefaultContent;
    public bool ForceResizeArray;
    /// <summary>
    /// Subtracted from cell coordinates so the grid is centred on this transform.
    /// </summary>
    Vector2 offset;
    Transform trans;
    /// <summary>
    /// Every MenuList that has passed Awake; destroyed entries are pruned when OnDestroy or
    /// FindFromList scans the list.
    /// </summary>
    public static List<MenuList> list = new List<MenuList>();
    /// <summary>
    /// Chooses Target in GetTarget: "it", "parent", "button", or any other value for the HeroFX
    /// object.
    /// </summary>
    public string target;
    [HideInInspector]
    public GameObject Target;
    /// <summary>
    /// Read by GetArray receivers to decide what to fill: "talk", "vars" or "levels".
    /// </summary>
    public string Mode;
    /// <summary>
    /// Count of leading MenuNames entries that get no button.
    /// </summary>
    public int FirstSlot;
    /// <summary>
    /// When long enough, button q takes MenuObject[q] directly instead of a Lib lookup by name.
    /// </summary>
    public GameObject[] MenuObject;
    public string[] MenuNames;
    public string[] MenuTalk;
    /// <summary>
    /// Scratch arrays shared with GetArray receivers: LastArray becomes MenuNames and LastNames[q]
    /// labels button q; being static, they are reset before each request.
    /// </summary>
    public static string[] LastArray;
    public static string[] LastNames;
    public string[] Options;
    /// <summary>
    /// Per button, written into ObjectLib[0] of the button's Code component when its content came
    /// from Lib.
    /// </summary>
    public GameObject[] MenuObjs;
    public Color[] ColorList;
    public string QuestName;
    public int[] LevelNum;
    /// <summary>
    /// Button whose content waits on a yes/no answer; DiscardTest resolves and clears it.
    /// </summary>
    public static Button DiscardButton;
    /// <summary>
    /// True at index q turns button q off (ACT_ON false), so it gets no content, label or tint.
    /// </summary>
    public bool[] OffButton = new bool[1];
    /// <summary>
    /// In "vars" mode, blanks entries whose Game.I count is not positive and deactivates the
    /// receiving object when no count is.
    /// </summary>
    public bool HideByVars;

    void Awake()
    {
        trans = transform;
        // Registers the menu in the static list used by FindFromList.
        list.Add(this);
    }

    void OnDestroy()
    {
        // Removes this menu and any destroyed entries; i-- rechecks the element shifted into the
        // removed index.
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i])
            {
                list.RemoveAt(i);
                i--;
            }
            else if (list[i] == this)
            {
                list.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Returns the first live menu whose target and Mode match, or null; destroyed entries met on
    /// the way are removed.
    /// </summary>
    public MenuList FindFromList(string md, string trg)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i])
            {
                print("Remove!!!");
                list.RemoveAt(i);
                i--;
            }
            else if (list[i].target == trg && list[i].Mode == md)
            {
                return list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on the GameObject name, which InitMenu copies from the prefab, so buttons built from
    /// the same prefab share a name and the earliest wins.
    /// </summary>
    public Button FindEquipButton(string name)
    {
        for (int i = 0; i < butt.Length; i++)
        {
            if (butt[i].gameObject.name == name)
            {
                return butt[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first button without MyContent, or null when every one holds something; butt is
    /// filled by InitMenu, so this needs Start to have run.
    /// </summary>
    public Button FindEmptyButton()
    {
        for (int i = 0; i < butt.Length; i++)
        {
            if (!butt[i].MyContent)
            {
                return butt[i];
            }
        }
        return null;
    }

    void Start()
    {
        // GetTarget must come first: it sizes MenuNames, may change Size and sets offset, all of
        // which InitMenu reads.
        GetTarget();
        InitMenu();
    }

    void Update()
    {
        DiscardTest();
    }

    void DiscardTest()
    {
        // Waits until no Game.Menus are open; content is removed only on "Yes", and the button is
        // cleared either way so this acts once.
        if (DiscardButton && Game.Menus.Count <= 0)
        {
            if (Game.Answer == "Yes")
            {
                DiscardButton.RemoveMyContent();
            }
            DiscardButton = null;
        }
    }

    /// <summary>
    /// Lays buttons out row by row from the top row down, left to right, one per MenuNames entry
    /// from FirstSlot on.
    /// It stops once every entry has a button, even if the grid has cells left over.
    /// </summary>
    void InitMenu()
    {
        int _q = 0;
        // One button per entry after FirstSlot, which keeps _slot below MenuNames.Length for every
        // button.
        butt = new Button[MenuNames.Length - FirstSlot];
        // Starting at the top row puts the first entries at the largest local y.
        for (int y = Size.y - 1; y >= 0; y--)
        {
            for (int x = 0; x < Size.x; x++)
            {
                // break leaves only the column loop; the row loop keeps going but breaks at once
                // on each later row.
                if (_q >= butt.Length)
                {
                    break;
                }
                int _n = _q;
                if (_n >= BlankButton.Length)
                {
                    _n = 0;
                }
                GameObject _d = Instantiate(BlankButton[_n]);
                _d.name = BlankButton[_n].name;
                _d.transform.parent = trans;
                // Example: Size 6x4 gives offset (2.5, 1.5), so the first button at x 0, y 3 sits
                // at (-2.5, 1.5) and the bottom-right cell at (2.5, -1.5).
                _d.transform.localPosition = new Vector3(x - offset.x, y - offset.y, 0);
                butt[_q] = _d.GetComponent<Button>();
                int _slot = _q + FirstSlot;
                if (SCALE != 1)
                {
                    _d.transform.localScale *= SCALE;
                    butt[_q].StartScale = _d.transform.localScale;
                }
                butt[_q].MASTER = this;
                // Options, OffButton, MenuObject, MenuObjs, LastNames and ColorList are indexed by
                // button, not by slot.
                if (Options != null && Options.Length > _q)
                {
                    butt[_q].MessageOptions = Options[_q];
                }
                butt[_q].isDragable = isDragable;
                butt[_q].SlotNum = _slot;
                if (OffButton.Length > _q)
                {
                    if (OffButton[_q])
                    {
                        butt[_q].ACT_ON = false;
                    }
                }
                if (butt[_q].ACT_ON)
                {
                    // Content order: the MenuObject entry if present, then the Lib.obj prefab
                    // named by the slot, otherwise a warning for a non-empty unknown name.
                    if (MenuNames.Length > _slot && MenuNames[_slot] != "None")
                    {
                        if (MenuObject != null && MenuObject.Length > _q)
                        {
                            butt[_q].ContentToButton(MenuObject[_q]);
                        }
                        else if (!Game.isEmpty(MenuNames[_slot]) && Lib.obj.ContainsKey(MenuNames[_slot]))
                        {
                            butt[_q].ContentToButton(Lib.obj[MenuNames[_slot]], true);
                            if (MenuObjs.Length > _q)
                            {
                                Code cc = butt[_q].GetComponent<Code>();
                                if (cc)
                                {
                                    // Makes room for the single element written below.
                                    if (cc.ObjectLib.Length < 1)
                                    {
                                        cc.ObjectLib = new GameObject[1];
                                    }
                                    cc.ObjectLib[0] = MenuObjs[_q];
                                }
                            }
                        }
                        else if (!Game.isEmpty(MenuNames[_slot]))
                        {
                            print("WARNING! NO IN LIB: " + MenuNames[_slot] + " " + _slot + " " + _q + " " + FirstSlot);
                        }
                    }
                    else
                    {
                        // Reached only for "None", because _slot is always within MenuNames; the
                        // stored name follows what the button now shows.
                        if (!DefaultContent)
                        {
                            MenuNames[_slot] = string.Empty;
                        }
                        else
                        {
                            butt[_q].ContentToButton(DefaultContent);
                            MenuNames[_slot] = DefaultContent.name;
                        }
                    }
                    // LastNames is the static array filled during GetTarget, so labels come from
                    // the receiver's data.
                    if (LastNames.Length > _q)
                    {
                        butt[_q].RenameText(LastNames[_q]);
                    }
                    if (ColorList.Length > _q)
                    {
                        // Only a content object's SpriteRenderer is tinted; empty buttons are
                        // skipped.
                        if (butt[_q].MyContent)
                        {
                            SpriteRenderer _sr = butt[_q].MyContent.GetComponent<SpriteRenderer>();
                            if (_sr)
                            {
                                _sr.color = ColorList[_q];
                            }
                        }
                    }
                }
                _q++;
            }
        }
        // Runs after all buttons and their content exist, so every child sprite and text, content
        // included, shares ORDER and LAYER.
        SpriteRenderer[] cmps = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer component in cmps)
        {
            component.sortingOrder = ORDER;
            component.gameObject.layer = LAYER;
        }
        TMPro.TextMeshPro[] cmps2 = GetComponentsInChildren<TMPro.TextMeshPro>();
        foreach (TMPro.TextMeshPro component in cmps2)
        {
            component.sortingOrder = ORDER;
            component.gameObject.layer = LAYER;
        }
    }

    void GetItemClass()
    {
    }

    void GetTarget()
    {
        // For "parent" and "button", Target is only assigned when that object exists.
        switch (target)
        {
            case "it":
                Target = gameObject;
                break;
            case "parent":
                if (transform.parent)
                {
                    Target = transform.parent.gameObject;
                }
                break;
            case "button":
                if (Button.LastButton)
                {
                    Target = Button.LastButton;
                }
                break;
            default:
                Target = HeroFX.it.gameObject;
                break;
        }
        // Cleared so a receiver that fills nothing leaves empty arrays rather than another menu's
        // data.
        LastArray = new string[0];
        LastNames = new string[0];
        MenuObjs = new GameObject[0];
        LevelNum = new int[0];
        // SendMessage calls GetArray on every component of Target that has one;
        // DontRequireReceiver avoids an error when none does.
        Target.SendMessage("GetArray", this, SendMessageOptions.DontRequireReceiver);
        //JOIN THE LISTS
        if (!ForceResizeArray)
        {
            // One name per grid cell plus the skipped slots, e.g. 6x4 with FirstSlot 2 gives 26;
            // entries beyond LastArray stay null.
            MenuNames = new string[Size.x * Size.y + FirstSlot];
        }
        else
        {
            // Fits the grid to the data from FirstSlot on. For example, 10 entries with FirstSlot 0
            // and Size.x 4 give Size.y = ceil(10/4) = 3.
            MenuNames = new string[LastArray.Length];
            int _shown = MenuNames.Length - FirstSlot;
            // Fewer entries than columns narrows the grid to a single row of that width.
            if (Size.x > _shown)
            {
                Size.x = _shown;
            }
            // Guards the division when nothing is shown.
            if (Size.x > 0)
            {
                Size.y = Mathf.CeilToInt(1f * _shown / Size.x);
            }
        }
        // Copies as many names as both arrays hold.
        for (int i = 0; i < MenuNames.Length; i++)
        {
            if (LastArray.Length <= i)
            {
                break;
            }
            MenuNames[i] = LastArray[i];
        }
        // Half the grid minus half a cell on each axis, used by InitMenu to centre the buttons.
        offset = new Vector2(Size.x * 0.5f - 0.5f, Size.y * 0.5f - 0.5f);
    }

    /// <summary>
    /// Receiver side of the request sent in GetTarget, acting on ML, the asking menu; it also reads
    /// this component's own MenuNames and HideByVars, which are the asker's when target is "it".
    /// </summary>
    public void GetArray(MenuList ML)
    {
        if (ML.Mode == "talk")
        {
            // With no pending choices the receiving object is destroyed instead of showing an
            // empty menu.
            if (Game.isEmpty(Game.Choices))
            {
                Destroy(gameObject);
                return;
            }

            string _divLast = Game.Choices;
            // Drops one trailing slash so it yields no empty last choice: "Yes/No/" gives "Yes"
            // and "No".
            if (_divLast.Substring(_divLast.Length - 1) == "/")
            {
                _divLast = _divLast.Substring(0, _divLast.Length - 1);
            }
            string[] _div = _divLast.Split("/"[0]);
            int _n = _div.Length;
            ML.MenuNames = new string[_n];
            ML.MenuTalk = new string[_n];
            LastArray = new string[_n];
            LastNames = new string[_n];

            for (int i = 0; i < _n; i++)
            {
                // Names stay empty, so buttons get no Lib content; the choice text reaches them
                // through the LastNames labels.
                ML.MenuNames[i] = string.Empty;
                LastArray[i] = string.Empty;
                ML.MenuTalk[i] = _div[i];
                LastNames[i] = _div[i];
            }

            // Consumes the choices so the next talk menu does not reuse them.
            Game.Choices = string.Empty;
        }

        if (ML.Mode == "vars")
        {
            // This component's current MenuNames drive the list; when it is also the asker,
            // GetTarget replaces that array only after this returns.
            int _q = MenuNames.Length;
            int _w = 0;
            LastArray = new string[_q];
            LastNames = new string[_q];

            ML.OffButton = new bool[_q];
            for (int i = 0; i < LastArray.Length; i++)
            {
                string _v = "none";
                bool _ison = false;
                // Names not in Lib.obj keep the label "none" and count as off; otherwise the label
                // is the Game.I count and a positive count marks the entry on.
                if (Lib.obj.ContainsKey(MenuNames[i]))
                {
                    if (Game.I[MenuNames[i]] > 0)
                    {
                        _w++;
                        _ison = true;
                    }
                    _v = string.Empty + Game.I[MenuNames[i]];
                }
                // Example with HideByVars: names A and B with Game.I counts 3 and 0 give A
                // labelled "3" and B blank with its button off.
                if (!_ison && HideByVars)
                {
                    LastArray[i] = string.Empty;
                    LastNames[i] = string.Empty;
                    ML.OffButton[i] = true;
                }
                else
                {
                    LastArray[i] = MenuNames[i];
                    LastNames[i] = _v;
                }
            }
            if (HideByVars)
            {
                // Hides the receiving object when no entry has a positive count.
                if (_w <= 0)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }

}
