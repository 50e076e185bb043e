/*
 * Save-slot button reading PlayerPrefs keys prefixed "S" plus num, e.g. "S0CharName". A filled
 * slot shows name, level and gold; an empty one shows a dimmed "New" entry and is switched off in
 * DeleteMode. PressIt selects and loads the slot, then starts NEXT_LEVEL for an empty slot or
 * "Worldmap" otherwise; in DeleteMode only Deleter acts, deleting the save and reloading
 * "PROFILES".
 */
using UnityEngine;
using TMPro;

public class profileSlot : MonoBehaviour
{

    public int num;
    public string NEXT_LEVEL;
    public bool DeleteMode;

    bool HaveSave;

    // Use this for initialization
    public void Start()
    {
        string _n = "S" + num;
        string _name = string.Empty;
        string _info = string.Empty;
        if (PlayerPrefs.HasKey(_n + "CharName"))
        {
            _name = PlayerPrefs.GetString(_n + "CharName");
            _info = Lang.T("Level") + ": " + PlayerPrefs.GetInt(_n + "HFXRang");
            _info += "\n" + Lang.T("Gold") + ": " + PlayerPrefs.GetInt(_n + "HFXGold");
            HaveSave = true;
        }
        else
        {
            _name = "*" + Lang.T("New") + "*";
            SpriteRenderer _sr = GetComponent<SpriteRenderer>();
            Vector4 _c = _sr.color;
            _c.w = 0.42f;
            _sr.color = _c;
            transform.Find("Text").localPosition = new Vector3(0, 0, -1);
            if (DeleteMode)
            {
                GetComponent<Button>().ButtonOn(false);
            }
        }
        transform.Find("Text").GetComponent<TMP_Text>().text = _name;
        transform.Find("Text2").GetComponent<TMP_Text>().text = _info;
    }

    string LangT(string _txt)
    {
        return Lang.T(_txt);
    }

    void PressIt()
    {
        if (DeleteMode)
        {
            return;
        }
        Game.SaveSlot = num;
        if (!HaveSave)
        {
            Game.it.LOAD();
            // The default name counts slots from 1, so slot 0 gets the translated "Hero" plus 1.
            Game.CharName = Lang.T("Hero") + " " + (Game.SaveSlot + 1);
            Game.it.LoadLEVEL(NEXT_LEVEL);
        }
        else
        {
            Game.it.LOAD();
            Game.it.LoadLEVEL("Worldmap");
        }
    }

    void Deleter()
    {
        if (!DeleteMode)
        {
            return;
        }
        Game.it.DeleteSAVE(num);
        Game.it.LoadLEVEL("PROFILES");
    }

}
