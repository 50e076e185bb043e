/*
 * Marks places with a "New" label until the player presses them. In the editor, ticking UPDATE
 * gives each NewPlace without an ID a one-character ID from Dic that no other holds, after
 * clearing duplicates, and ticking RESET clears every ID. In play, Start shows the label unless
 * the ID already appears in the Game.S["New"] string, and PressIt appends the ID there and removes
 * the label.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NewPlace : MonoBehaviour
{
    bool isNEW;
    public bool UPDATE;
    public bool RESET;
    [HideInInspector]
    public string Dic = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ!?";
    public string ID = string.Empty;
    GameObject TextObj;

    /// <summary>
    /// CheckNEW runs before the label is made, so a place already seen or without an ID never gets
    /// one.
    /// </summary>
    void Start()
    {
        if (Application.isPlaying)
        {
            isNEW = true;
            CheckNEW();
            if (isNEW)
            {
                TextObj = Instantiate(Resources.Load("(Text2)")) as GameObject;
                TextObj.transform.parent = transform;
                TextObj.transform.localPosition = new Vector3(0, -0.15f, -0.1f);
                TextObj.transform.localScale *= 0.7f;
                TMPro.TMP_Text _tm = TextObj.GetComponent<TMPro.TMP_Text>();
                _tm.text = Lang.T("New");
            }
        }
    }

    void Update()
    {
        if (Application.isPlaying)
        {
            return;
        }
        UpdateInEditor();
        ResetInEditor();
    }

    void UpdateInEditor()
    {
        if (!UPDATE)
        {
            return;
        }
        UPDATE = false;
        NewPlace[] _np = FindObjectsOfType(typeof(NewPlace)) as NewPlace[];
        string _records = string.Empty;
        foreach (NewPlace np in _np)
        {
            if (np.ID != string.Empty && np.ID != null)
            {
                // IndexOf on the joined IDs detects repeats; the later holder loses its ID and is
                // reassigned below.
                if (_records.IndexOf(np.ID) > -1)
                {
                    print("DOUBLE ID: " + np.ID);
                    np.ID = string.Empty;
                }
                else
                {
                    _records += np.ID;
                }
            }
        }
        string _dic2 = Dic;
        print("TEST!");
        for (int i = 0; i < _records.Length; i++)
        {
            print(">>> " + i + " " + _dic2.IndexOf(_records[i]) + " " + _records[i]);
            // Removes used characters so the pool only offers free ones: with "0" and "2" taken,
            // new IDs come out as "1", "3", "4" in the order the objects are found.
            _dic2 = _dic2.Replace(string.Empty + _records[i], string.Empty);
        }
        print("_dic2: " + _dic2);
        foreach (NewPlace np in _np)
        {
            if (np.ID == string.Empty || np.ID == null)
            {
                np.ID = _dic2.Substring(0, 1);
                _dic2 = _dic2.Substring(1);
                print("WORK _DIC2: " + _dic2);
            }
        }
    }

    void ResetInEditor()
    {
        if (!RESET)
        {
            return;
        }
        RESET = false;
        NewPlace[] _np = FindObjectsOfType(typeof(NewPlace)) as NewPlace[];
        foreach (NewPlace np in _np)
        {
            np.ID = string.Empty;
        }
    }

    public void PressIt()
    {
        if (ID == string.Empty || ID == null)
        {
            isNEW = false;
            return;
        }
        // Recorded only once, so MakeOld runs just on the first press.
        if (Game.S["New"].IndexOf(ID) <= -1)
        {
            Game.S["New"] += ID;
            MakeOld();
        }
    }

    void CheckNEW()
    {
        if (!isNEW)
        {
            return;
        }
        if (ID == string.Empty || ID == null)
        {
            isNEW = false;
            return;
        }
        if (Game.S["New"].IndexOf(ID) > -1)
        {
            MakeOld();
        }
    }

    void MakeOld()
    {
        isNEW = false;
        if (TextObj)
        {
            Destroy(TextObj);
        }
    }
}
