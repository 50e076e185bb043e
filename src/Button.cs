/*
 * A sprite-based clickable control that highlights while hovered, fires on a mouse release or a
 * bound hotkey, and can hold a content object that is dragged between slots of menu lists. Hover
 * works through OnMouseOver refreshing a short timer that Update counts down, so the highlight
 * lasts only while the pointer keeps refreshing it; once the timer runs out, ResetSelect restores
 * sprite, text colour and scale. Presses go through Action, which either sends PressIt to the
 * button's own components or, for buttons owned by a MenuList or given an AlterContent, routes
 * through GeneratedPressIt. The static DragIt and LastSelected are shared by all buttons, so only
 * one drag and one selection exist at a time. A successful drop swaps content through
 * Move2Contents, which writes the new names into the owning lists' MenuNames and sends SetArray to
 * their Target.
 */
using UnityEngine;
using TMPro;

public class Button : MonoBehaviour {

    /// <summary>
    /// Hover timer: set to 4 on every frame the pointer is over the collider and reduced by
    /// Game.deltaB in Update; while it is above zero the button counts as selected.
    /// </summary>
    float inTarget;

    /// <summary>
    /// When false, Update, Action and DragGet return at once, so the button neither highlights,
    /// drags nor fires; ButtonOn keeps this in step with the collider.
    /// </summary>
    public bool ACT_ON = true;

    /// <summary>
    /// Compared exactly against "escape", "return", "Action", "Strike", "Jump", "Map" or "Skill" in
    /// Update; any other non-empty value binds nothing.
    /// </summary>
    public string UseAtHotKey;

    public bool DontScale;

    [HideInInspector]
    public Transform trans;
    [HideInInspector]
    public Vector3 StartScale;

    SpriteRenderer rend;
    Sprite oldSprite;
    public Sprite OnChoosedSprite;
    public Color ChooseColor = new Color(1f,1f,1f,1f);
    Color oldColor;
    TextMeshPro textMesh;
    [HideInInspector]
    public TMP_Text Text;
    public Sprite OnPressSprite;

    public Color PressColor = new Color(1f, 1f, 1f, 1f);

    public bool getInfo;
    public string Information;
    public bool getTips;
    public string MessageOptions;

    [Header("Generated Button")]
    public bool isDragable;
    /// <summary>
    /// Shared by every button; DragGet sets it and the release branch in Update clears it, so no
    /// second drag can start while it is non-null.
    /// </summary>
    public static Button DragIt;
    /// <summary>
    /// x and y hold the gap between the dragged button and the cursor at grab time; z is the
    /// content's world z minus 0.5, and the whole offset is added to the cursor position while
    /// dragging.
    /// </summary>
    public static Vector3 DragOffset;
    public bool forDiscard;
    /// <summary>
    /// The button whose SelectInit ran last; ResetSelect clears it, and the shared Info string,
    /// only if it still points to that button.
    /// </summary>
    public static Button LastSelected;
    /// <summary>
    /// Set to the pressed button's object just before Action runs on a mouse click.
    /// </summary>
    public static GameObject LastButton;
    public bool DontUseContent;
    [HideInInspector]
    public GameObject MyContent;
    /// <summary>
    /// Rest position of the content, recorded in ContentToButton and restored after a press or a
    /// failed drop.
    /// </summary>
    [HideInInspector]
    public Vector3 MyContentPosition;
    /// <summary>
    /// Index of this button in MASTER.MenuNames and MASTER.LevelNum.
    /// </summary>
    public int SlotNum;
    [HideInInspector]
    public MenuList MASTER;
    [HideInInspector]
    public float oldZ;
    /// <summary>
    /// Set by Action when CloseMenuByPress is on; the menu closes only if it is still true after
    /// the press handlers have run, so a handler that clears it during the press keeps the menu
    /// open.
    /// </summary>
    [HideInInspector]
    public bool checkClose;
    /// <summary>
    /// Message name sent to AlterContent, or to MyContent in place of UseMyContent when it is
    /// non-empty.
    /// </summary>
    public string PressMyContentMode;
    public GameObject AlterContent;

    public bool CloseMenuByPress;
    public bool CANT_PRESS;

    //INIT
    void Awake() {
        trans = transform;
        rend = GetComponent<SpriteRenderer>();
        // The sprite and text colour captured here are what ResetSelect restores.
        oldSprite = rend.sprite;
        // The Text child is optional; without it textMesh stays null and all colour changes are
        // skipped.
        Transform txt = transform.Find("Text");
        if (txt) {
            textMesh = txt.GetComponent<TextMeshPro>();
            Text = txt.GetComponent<TMP_Text>();
            oldColor = textMesh.color;
        }
        StartScale = trans.localScale;
    }

    void Start() {
        oldZ = trans.localPosition.z;
    }

    /// <summary>
    /// Enables or disables the button and sets the content to its rest position, or to 100 units
    /// further along local z when turned off.
    /// </summary>
    public void ContentOn(bool ok) {
        ButtonOn(ok);
        if (ok) {
            MyContent.transform.localPosition = MyContentPosition;
        } else {
            MyContent.transform.localPosition = MyContentPosition + new Vector3(0f, 0f, 100f);
        }
    }

    void OnMouseOver() {
        // Update subtracts Game.deltaB each frame, so the highlight ends once 4 units of deltaB
        // pass without hover.
        inTarget = 4f;
        DragGet();
    }
    /// <summary>
    /// Unity calls this only when the release lands on the same collider that was pressed;
    /// CANT_PRESS blocks clicks but not hotkeys, which call Action directly.
    /// </summary>
    void OnMouseUpAsButton() {
        if (!ACT_ON) return;
        if (CANT_PRESS) return;
       
        LastButton = gameObject;
        Game.PlaySFX(Lib.SFX("Button"));
        Action();
    }

    /// <summary>
    /// Called from OnMouseOver, so a drag starts only when the left button goes down over a
    /// dragable button that holds content and no other drag is active.
    /// </summary>
    void DragGet() {
        if (!ACT_ON) return;
        if (!isDragable) return;
        if (DragIt) return;
        if (MyContent && Input.GetMouseButtonDown(0)) {
            DragIt = this;
            DragOffset = new Vector3(DragIt.transform.position.x - Game.MouseWorld.x, DragIt.transform.position.y - Game.MouseWorld.y, DragIt.MyContent.transform.position.z - 0.5f);
        }
    }

    void Update() {
        if (!ACT_ON) return;

        //CHOOSING
        if (inTarget > 0f) {
            inTarget -= Game.deltaB;
            // Because SelectInit makes this LastSelected, it runs once per hover entry, not every
            // frame.
            if (LastSelected != this) SelectInit();

            //SELECTED
            Selected();

            //SCALE
            if (!DontScale) trans.localScale = Vector3.Lerp(trans.localScale, StartScale * 1.05f, Game.deltaB * 2f);
            //SELECTED SPRITE
            if (!Input.GetMouseButton(0)) {
                // The chosen sprite shows only while the mouse button is up; holding it switches
                // to the press sprite, and the comparison avoids rewriting the same sprite each
                // frame.
                if (OnChoosedSprite && rend.sprite != OnChoosedSprite) {
                    rend.sprite = OnChoosedSprite;
                    if (textMesh) textMesh.color = ChooseColor;
                }
            }
            //PRESSED SPRITE
            else { 
                if (!CANT_PRESS && OnPressSprite && rend.sprite != OnPressSprite) {
                    rend.sprite = OnPressSprite;
                    if (textMesh) textMesh.color = PressColor;
                }
            }

        } else {
            // Runs on every unhovered frame, so the scale keeps easing back toward StartScale over
            // several frames.
            ResetSelect();
        }

        // Hotkeys fire whether or not the button is hovered; each return skips the drag handling
        // for that frame.
        if (!Game.isEmpty(UseAtHotKey)) {
            if (Key.GetKeyDown("escape") && (UseAtHotKey == "escape")) {
                Action();
                return;
            } else if (Key.GetKeyDown("return") && (UseAtHotKey == "return")) {
                Action();
                return;
            } else if (Key.GetKeyDown(Key.KEYACT) && (UseAtHotKey == "Action")) {
                Action();
                return;
            } else if (Key.GetKeyDown(Key.KEYSTRIKE) && (UseAtHotKey == "Strike")) {
                Action();
                return;
            } else if (Key.GetKeyDown(Key.KEYJUMP) && (UseAtHotKey == "Jump")) {
                Action();
                return;
            } else if (Key.GetKeyDown(Key.KEYMAP) && (UseAtHotKey == "Map")) {
                Action();
                return;
            } else if (Key.GetKeyDown(Key.KEYSKILL) && (UseAtHotKey == "Skill")) {
                Action();
                return;
            }
        }

        //DRAG PICTURES
        if (DragIt && DragIt == this) {
            // While the button is held, the content follows the cursor; on release the raycast
            // below decides where it lands.
            if (Input.GetMouseButton(0)) {
                if (MyContent) MyContent.transform.position = new Vector3(Game.MouseWorld.x, Game.MouseWorld.y, 0f) + DragOffset;
            } else {
                bool dropIt = false;
                //DRAG COMPLETE
                RaycastHit2D hit = Physics2D.Raycast(new Vector3(Game.MouseWorld.x, Game.MouseWorld.y, 0f), new Vector3(0f, 0f, 1f),100f);
                if (hit.collider != null) {
                    Button btn = hit.collider.GetComponent<Button>();
                    if (btn) {
                        // CheckDiscard only opens a confirmation menu and returns false, so the
                        // content snaps back while the question is pending.
                        if (btn.forDiscard) {
                            dropIt = CheckDiscard();
                            LastSelected = null;
                        } else {
                            if (btn.isDragable) dropIt = CheckDrag(btn);
                            LastSelected = null;
                        }
                    }
                }
                // Misses and refused drops return the content to its rest position; DragIt is
                // cleared on every release.
                if (!dropIt) if (MyContent) MyContent.transform.localPosition = MyContentPosition;
                DragIt = null;
            }
        }
    }

    /// <summary>
    /// Order matters: MessageOptions goes to MASTER first, the content snaps back, the press is
    /// dispatched, and only then the close check runs.
    /// </summary>
    void Action() {
        if (!ACT_ON) return;

        if (CloseMenuByPress) checkClose = true;
        
        print("Act!");
        if (!Game.isEmpty(MessageOptions) && MASTER) {
            print("MessageOptions: "+ MessageOptions);
            MASTER.SendMessage(MessageOptions, null, SendMessageOptions.DontRequireReceiver);
        }
        if (MyContent) MyContent.transform.localPosition = MyContentPosition;
        // Plain buttons with neither MASTER nor AlterContent send PressIt to their own components;
        // all others go through GeneratedPressIt.
        if (!MASTER && !AlterContent) {
            SendMessage("PressIt", null, SendMessageOptions.DontRequireReceiver);
        } else {
            GeneratedPressIt();
        }

        if (CloseMenuByPress && checkClose) {
            Game.it.CloseMenu(1);
        }
    }

    public void ButtonOn(bool on) {
        // Needs a Collider2D on the same object; turning off also clears hover state through
        // ResetSelect.
        GetComponent<Collider2D>().enabled = on;
        ACT_ON = on;
        if (!on) ResetSelect();
    }

    //MENU LISTS
    public void ContentToButton(GameObject go, bool _isNew = false) {
        if (_isNew) {
            MyContent = Instantiate(go);
            MyContent.name = go.name;
            if (MASTER.SCALE != 1f) MyContent.transform.localScale = MyContent.transform.localScale * MASTER.SCALE;
        } else {
            MyContent = go;
        }
        
        if (MyContent) {
            MyContent.transform.parent = this.transform;
            MyContent.transform.localPosition = new Vector3(0f, 0f, -0.1f);
            MyContentPosition = MyContent.transform.localPosition;
            Collider2D col = MyContent.GetComponent<Collider2D>();
            if (col) Destroy(col);
        }
    }

    /// <summary>
    /// Swaps content between this button and btn; go holds this button's content before
    /// ContentToButton overwrites it. Scales are reset first because hover may have enlarged them.
    /// For example, moving an item from slot 2 of list A into empty slot 5 of list B writes "" to
    /// A.MenuNames[2], the item's name to B.MenuNames[5], and sends SetArray to both Targets; two
    /// slots of one list send it once.
    /// </summary>
    public void Move2Contents(Button btn) {
        if (btn == this) return;
        trans.localScale = StartScale;
        btn.trans.localScale = btn.StartScale;
        GameObject go = MyContent;
        ContentToButton(btn.MyContent);
        btn.ContentToButton(go);
        if (MyContent) MASTER.MenuNames[SlotNum] = MyContent.name; else MASTER.MenuNames[SlotNum] = string.Empty;
        if (btn.MyContent) btn.MASTER.MenuNames[btn.SlotNum] = btn.MyContent.name; else btn.MASTER.MenuNames[btn.SlotNum] = string.Empty;

        MASTER.Target.SendMessage("SetArray", this, SendMessageOptions.DontRequireReceiver);
        if (btn.MASTER != MASTER) {
            btn.MASTER.Target.SendMessage("SetArray", btn, SendMessageOptions.DontRequireReceiver);
        }

    }

    //BUTTON SELECTED METHODS
    void SelectInit() {
        LastSelected = this;

        if (getInfo) {
            if (MyContent) {
                MyContent.SendMessage("GetInfo", string.Empty, SendMessageOptions.DontRequireReceiver);
            } else {
                Game.S["Info"] = Information;
            }
        }
    }

    /// <summary>
    /// Runs on every hovered frame; tips come from the content first, then AlterContent, and
    /// otherwise Information is shown through Tips.it with 0.1.
    /// </summary>
    void Selected() {
        //SHOW TIPS
        if (getTips) {
            if (MyContent) {
                MyContent.SendMessage("GetTips", this, SendMessageOptions.DontRequireReceiver);
            } else if (AlterContent) {
                AlterContent.SendMessage("GetTips", this, SendMessageOptions.DontRequireReceiver);
            } else { 
                
                Tips.it.Show(Information, 0.1f);
            }
        }
    }

    /// <summary>
    /// AlterContent takes priority over everything else. With DontUseContent the button sets
    /// Match3.QUESTNAME from MASTER and, only if MASTER.LevelNum has an entry at SlotNum, QUESTNUM
    /// as well, then sends PressIt; with SlotNum 3 and three entries QUESTNUM is left unchanged.
    /// </summary>
    void GeneratedPressIt() {

        if (AlterContent) {
            AlterContent.SendMessage(PressMyContentMode, this, SendMessageOptions.DontRequireReceiver);
            return;
        }

        if (!DontUseContent) {
            if (MyContent) {
                if (PressMyContentMode == string.Empty || PressMyContentMode == null) MyContent.SendMessage("UseMyContent", this, SendMessageOptions.DontRequireReceiver);
                else MyContent.SendMessage(PressMyContentMode, this, SendMessageOptions.DontRequireReceiver);
            }
        } else {
            Match3.QUESTNAME = MASTER.QuestName;
            if (MASTER.LevelNum.Length > SlotNum) {
                Match3.QUESTNUM = MASTER.LevelNum[SlotNum];
            }
            SendMessage("PressIt", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    //CHECK DISCARD
    bool CheckDiscard(){
        if (MyContent) {
            MenuList.DiscardButton = this;
            Game.it.OpenMenu("TalkMenu", "Discard?", "Yes/No", true, null);
        }
        return false;
    }

    /// <summary>
    /// The slot name is cleared before Target is told, then the content is destroyed and the
    /// reference dropped.
    /// </summary>
    public void RemoveMyContent() {
        if (MyContent) {
            MASTER.MenuNames[SlotNum] = string.Empty;
            MASTER.Target.SendMessage("SetArray", this, SendMessageOptions.DontRequireReceiver);
            Destroy(MyContent);
            MyContent = null;
        }
    }
        

    /// <summary>
    /// this is the dragged button and btn the drop target. Dropping into a "custom" list sends
    /// clothing to that list's equip slot for its group, which need not be btn. Dragging out of a
    /// "custom" list swaps with a same-group target, moves into an empty slot of an "items" list,
    /// or fills an empty target. Any other drop is a plain swap unless it lands on itself. Returns
    /// true only when a move happened.
    /// </summary>
    bool CheckDrag(Button btn) {

        //NO ITEM DRAG TO CUSTOM
        if (btn.MASTER.Mode == "custom") {
            if (MyContent) {
                ClothControl cc = MyContent.GetComponent<ClothControl>();
                if (cc) {

                    // Equip slots are found by group name in parentheses, so group Hat looks up
                    // "(Hat)".
                    Button bb = btn.MASTER.FindEquipButton("(" + cc.Group + ")");
                    if (bb) {
                        
                        if (bb != this) {
                            bb.Move2Contents(this);
                            return true;
                        }
                    }
                }
            }
        } else if(MASTER.Mode == "custom") {
            if (btn.MyContent) {
                ClothControl cc = MyContent.GetComponent<ClothControl>();
                ClothControl cc1 = null;
                if (btn.MyContent) cc1 = btn.MyContent.GetComponent<ClothControl>();
                if (cc && cc1 && cc.Group == cc1.Group) {
                    btn.Move2Contents(this);
                    return true;
                } else if (btn.MASTER.Mode == "items") {
                    Button bb = btn.MASTER.FindEmptyButton();
                    if (bb) {
                        bb.Move2Contents(this);
                        return true;
                    }
                }
            } else {
                // Empty target: the item leaves the custom list and fills that slot.
                btn.Move2Contents(this);
                return true;
            }
        } else if (btn != this) {

            btn.Move2Contents(this);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes the string as given, with no translation step.
    /// </summary>
    public void RenameText(string txt) {
        Transform t = transform.Find("Text");
        if (t) {
            TMP_Text tt = t.GetComponent<TMP_Text>();
            if (tt) tt.text = txt;
        }

    }

    /// <summary>
    /// Called on every unhovered frame and from ButtonOn(false).
    /// </summary>
    void ResetSelect() {
        if (LastSelected == this) {
            LastSelected = null;
            Game.S["Info"] = string.Empty;
        }
        if (!DontScale) trans.localScale = Vector3.Lerp(trans.localScale, StartScale, Game.deltaB * 2f);
        if (rend.sprite!=oldSprite){
            rend.sprite = oldSprite;
            if (textMesh) textMesh.color = oldColor;
        }
    }
}
