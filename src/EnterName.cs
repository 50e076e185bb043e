/*
 * A name-entry field with a movable, blinking caret. Awake seeds the word from Game.CharName or a
 * default, Update moves the caret with key repeat, and InputIt applies deletes, Home and End,
 * typed characters, and redraws the text. Enter_Name stores the word back, falling back to the
 * default when it is empty.
 */
using UnityEngine;
using TMPro;

public class EnterName : MonoBehaviour {
    TMP_Text textMesh;
    string Word;
    /// <summary>
    /// Blink timer running from 0 to 100.
    /// </summary>
    float tilda_Timer;
    int Position;
    public int MaxSymbols = 18;

    /// <summary>
    /// Key-repeat wait, reduced by Game.deltaB * 0.02 each frame; caret moves and deletes only
    /// happen at zero.
    /// </summary>
    float delay;
    /// <summary>
    /// False until the first repeat step: that step waits 0.2 (0.3 for delete), later steps 0.03,
    /// and releasing left, right or delete resets it.
    /// </summary>
    bool firstTime;

    void Awake() {
        if (Game.isEmpty(Game.CharName)) Game.CharName = DefaultName();
        Word = Game.CharName;
        Position = Word.Length;
        textMesh = transform.Find("Text").GetComponent<TMP_Text>();
    }

    void Start() {
    }

    // Update is called once per frame
    void Update() {

        if (delay > 0f) {
            delay -= Game.deltaB * 0.02f;
            if (delay <= 0f) delay = 0f;
        }

        if (Key.GetKeyUp("delete") || Key.GetKeyUp("right") || Key.GetKeyUp("left")) {
            firstTime = false;
        }

        if (delay <= 0f) { 
            if (Key.GetKey("left") || Key.GetKey("right")) {
                if (firstTime) delay = 0.03f; else {
                    delay = 0.2f;
                    firstTime = true;
                }
                if (Key.GetKey("left")) Position--;
                if (Key.GetKey("right")) Position++;
                // Keeps the caret between 0 and the word length, so holding left at the start does
                // nothing.
                Position = Mathf.Clamp(Position, 0, Word.Length);
            }
        }


        InputIt();
    }


    public void Enter_Name() {

        print("ENTER NAME!");
        if (Game.isEmpty(Word)) Word = DefaultName();
        Game.CharName = Word;
    }

    string DefaultName() {
        // Save slot 0 gives the translated "Hero" followed by " 1".
        return Lang.T("Hero") + " " + (Game.SaveSlot+1);
    }

    void InputIt() {
        
        // Delete removes the character after the caret, so the caret must be before the end.
        if (Key.GetKey("delete") && Position < Word.Length && delay <= 0f) {
            if (firstTime) delay = 0.03f; else {
                delay = 0.3f;
                firstTime = true;
            }
            Word = Word.Substring(0, Position) + Word.Substring(Position + 1, Word.Length - Position - 1);
        }

        if (Key.GetKeyDown("home")) Position = 0;
        if (Key.GetKeyDown("end")) Position = Word.Length;

        // Input.inputString holds the characters typed this frame.
        foreach (char c in Input.inputString) {
            switch (c) {
                // A backslash stops the loop, dropping it and any later characters typed in the
                // same frame.
                case '\\':
                    return;
            }
            switch (c) {
                case '#':   //no symbols in my names! :)
                case '$':
                case '%':
                case '*':
                case '/':
                case '@':
                case '|':
                    // These symbols stop the loop the same way.
                    return;
            }
            switch (c) {
                // Backspace removes the character before the caret.
                case '\b':
                    if (Position > 0) {
                        Word = Word.Substring(0, Position - 1) + Word.Substring(Position, Word.Length - Position);
                        Position--;
                    }
                    break;


                // Enter is ignored here; storing the name is Enter_Name's job.
                case '\n':
                case '\r':
                    // This is the enter/return button
                    break;


                default:
                    // This is another type of character
                    if (Word.Length < MaxSymbols) {
                        Word = Word.Substring(0, Position) + c + Word.Substring(Position, Word.Length - Position);
                        Position++;
                    } else {
                        Position = MaxSymbols;
                    }                    
                    break;
            }
        }

        // Grows by 100 per unscaled second and wraps at 100, so the caret is "|" for 0.7 s and "'"
        // for 0.3 s of each second, even when time scale is zero.
        tilda_Timer += Time.unscaledDeltaTime * 100f;
        if (tilda_Timer >= 100) tilda_Timer = 0;
        string Tilda = "|";
        if (tilda_Timer > 70) Tilda = "'";

        if (Word.Length != 0) {
            if (Position < Word.Length) {
                textMesh.text = Word.Substring(0, Position) + Tilda + Word.Substring(Position, Word.Length - Position);
            } else {
                textMesh.text = Word + Tilda;
            }
        } else textMesh.text = Tilda;
        
    }
}
