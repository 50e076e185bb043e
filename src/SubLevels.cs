/*
 * Level-group icon for levels numbered from LevelNum, shown according to the progress value
 * Game.I[QuestName]. Each frame CheckInt reacts only to a change in that value: progress below
 * LevelNum - 1 moves the icon far away and clears isOn, otherwise it returns to its start. As a
 * "levels" GetArray receiver it fills the asking menu with one entry per reached level plus the
 * next, each with content name, label, level number and object, and marks the entry for level
 * progress + 1 as current.
 */
using UnityEngine;

public class SubLevels : MonoBehaviour
{
    public int LevelNum;
    /// <summary>
    /// Starts at -111 so the first check applies unless progress is exactly that.
    /// </summary>
    int oldInt = -111;
    Vector3 initPos;
    public GameObject[] levels;
    [HideInInspector]
    public bool isOn;
    public bool isLastSlotBoss;
    public string QuestName = "Quest";

    // Use this for initialization
    void Start()
    {
        initPos = transform.position;
        CheckInt();
    }

    // Update is called once per frame
    void Update()
    {
        CheckInt();
    }

    public void GetArray(MenuList ML)
    {
        if (ML.Mode == "levels")
        {
            Game.LastLevelIcon = gameObject;
            // Example: progress 5 and LevelNum 3 give 4 entries, levels 3 to 6, never fewer than 1
            // or more than levels.Length.
            int _arrayLength = Mathf.Clamp(Game.I[QuestName] - LevelNum + 2, 1, levels.Length);
            MenuList.LastArray = new string[_arrayLength];
            MenuList.LastNames = new string[_arrayLength];
            ML.MenuObjs = new GameObject[_arrayLength];
            ML.QuestName = QuestName;
            ML.LevelNum = new int[_arrayLength];
            ML.Options = new string[_arrayLength];
            bool _iscur = false;
            for (int i = 0; i < MenuList.LastArray.Length; i++)
            {
                if (i == levels.Length - 1)
                {
                    ML.Options[i] = "LastOptions";
                }
                // The current entry is level progress + 1, so with progress 5 and LevelNum 3 it is
                // i = 3.
                if (i + LevelNum - 1 == Game.I[QuestName])
                {
                    if (isLastSlotBoss && i == levels.Length - 1)
                    {
                        MenuList.LastArray[i] = "hudOkayBoss";
                    }
                    else
                    {
                        MenuList.LastArray[i] = "hudOkay";
                    }
                    _iscur = true;
                }
                else
                {
                    if (isLastSlotBoss && i == levels.Length - 1)
                    {
                        MenuList.LastArray[i] = "hudNoBoss";
                    }
                    else
                    {
                        MenuList.LastArray[i] = "hudNo";
                    }
                }
                if (isLastSlotBoss && i == levels.Length - 1)
                {
                    MenuList.LastNames[i] = Lang.T("Boss") + "\n(" + Lang.T("Level") + " " + (i + LevelNum) + ")";
                }
                else
                {
                    MenuList.LastNames[i] = Lang.T("Level") + " " + (i + LevelNum);
                }
                ML.MenuObjs[i] = levels[i];
                ML.LevelNum[i] = i + LevelNum;
            }
            print("******* ML: " + ML.gameObject.name);
            Transform _direction = ML.transform.parent.Find("Play/Direction");
            // A current entry in the menu hides the "Play/Direction" object beside the menu.
            if (_iscur)
            {
                _direction.gameObject.SetActive(false);
            }
            print(">>>>>>>>>> GET ARRAY!");
        }
    }

    void CheckInt()
    {
        if (Game.I[QuestName] != oldInt)
        {
            oldInt = Game.I[QuestName];
            if (oldInt < LevelNum - 1)
            {
                isOn = false;
                transform.position = initPos + new Vector3(-2000, -2000, -2000);
            }
            else
            {
                isOn = true;
                transform.position = initPos;
            }
        }
    }
}
