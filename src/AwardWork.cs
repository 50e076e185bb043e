/*
 * Grants one-time awards by polling game values every 0.1 s of game time while Match3.it tests
 * false and Game.Menus is empty. Events walks Awards in order and skips entries whose AwardsCheck
 * flag is set. It picks a condition from each award object's name and, on success, stores the
 * flag, sets CurrentAward and opens the AwardMessage menu. SaveIt and LoadIt keep the flags in
 * PlayerPrefs by array index.
 */
using UnityEngine;

public class AwardWork : MonoBehaviour
{
    public GameObject[] Awards;
    /// <summary>
    /// One flag per Awards entry, matched by index: 0 means not granted, 1 means granted. It must
    /// be at least as long as Awards, because every loop indexes it up to Awards.Length.
    /// </summary>
    public int[] AwardsCheck;

    public static GameObject CurrentAward;
    /// <summary>
    /// Next Time.time at which Events may run. It starts at 0, so the first unblocked frame checks
    /// at once, and it is not advanced while blocked.
    /// </summary>
    float oldTime;

    public void Init() { }

    void Update()
    {
        if (Match3.it)
        { return; }
        if (Game.Menus.Count > 0)
        { return; }
        if (Time.time > oldTime)
        {
            oldTime = Time.time + 0.1f;
            Events();
        }
    }

    public void SaveIt(string name)
    {
        for (int i = 0; i < Awards.Length; i++)
        {
            // The key is the name, then "AW", then the index: name "p1" with index 3 gives
            // "p1AW3". Reordering Awards therefore moves saved flags onto other awards.
            PlayerPrefs.SetInt(name + "AW" + i, AwardsCheck[i]);
            
        }
    }

    public void LoadIt(string name)
    {
        for (int i = 0; i < Awards.Length; i++)
        {
            // A key that was never saved reads as 0, so that award loads as not granted.
            AwardsCheck[i] = PlayerPrefs.GetInt(name + "AW" + i);
            
        }
    }

    public void ResetIt()
    {
        for (int i = 0; i < Awards.Length; i++)
        {
            // Clears the flags in memory only; stored values stay until SaveIt runs.
            AwardsCheck[i] = 0;
        }
    }

    public int GetAward(string _name)
    {
        for (int i = 0; i < Awards.Length; i++)
        {
            // Returns the flag of the first award whose object name matches. An unknown name gives
            // 0, the same as not granted.
            if (Awards[i].name == _name)
            { return AwardsCheck[i]; }
        }

        return 0;
    }

    void Events()
    {
        for (int i = 0; i < Awards.Length; i++)
        {
            // Checked on every pass of the loop: once any menu is open, the pass ends and the
            // remaining awards wait for a later pass.
            if (Game.Menus.Count > 0)
            {
                return;
            }

            if (AwardsCheck[i] > 0)
            { continue; }
            
            string boxName = Awards[i].name;

            bool check = false;
 
            // A name with no case leaves check false, so that award is never granted. Star and
            // clothing awards need an exact count (150 stars, 21 items). The tiered awards use >=
            // against GetFactor.
            switch (boxName)
            {
                case "awAll":
                    if (HeroFX.GetAllStars() == 150)
                    { check = true; }
                    break;

                case "awCloth1":
                    if (Data.it.GetContainerCount("Foots") == 21)
                    { check = true; }
                    break;

                case "awCloth2":
                    if (Data.it.GetContainerCount("Legs") == 21)
                    { check = true; }
                    break;

                case "awCloth3":
                    if (Data.it.GetContainerCount("Body") == 21)
                    { check = true; }
                    break;

                case "awCloth4":
                    if (Data.it.GetContainerCount("Head") == 21)
                    { check = true; }
                    break;

                case "awGold1":
                    // With HeroFX.Gold at 12000, awGold1 (5000) and awGold2 (10000) pass, while
                    // awGold3 (15000) does not.
                    if (HeroFX.Gold >= GetFactor(boxName))
                    { check = true; }
                    break;

                case "awGold2":
                    if (HeroFX.Gold >= GetFactor(boxName))
                    { check = true; }
                    break;

                case "awGold3":
                    if (HeroFX.Gold >= GetFactor(boxName))
                    { check = true; }
                    break;

                case "awGold4":
                    if (HeroFX.Gold >= GetFactor(boxName))
                    { check = true; }
                    break;

                case "awGold5":
                    if (HeroFX.Gold >= GetFactor(boxName))
                    { check = true; }
                    break;

                case "awLevel1":
                    if (Game.I["Quest"] >= GetFactor(boxName))
                    { check = true; }
                    break;

                case "awLevel2":
                    if (Game.I["Quest"] >= GetFactor(boxName))
                    { check = true; }
                    break;

                case "awLevel3":
                    if (Game.I["Quest"] >= GetFactor(boxName))
                    { check = true; }
                    break;

                case "awLevel4":
                    if (Game.I["Quest"] >= GetFactor(boxName))
                    { check = true; }
                    break;

                case "awLevel5":
                    if (Game.I["Quest"] >= GetFactor(boxName))
                    { check = true; }
                    break;

                case "awRang1":
                    if (HeroFX.Rang >= GetFactor(boxName))
                    { check = true; }
                    break;

                case "awRang2":
                    if (HeroFX.Rang >= GetFactor(boxName))
                    { check = true; }
                    break;

                case "awRang3":
                    if (HeroFX.Rang >= GetFactor(boxName))
                    { check = true; }
                    break;

                case "awRang4":
                    if (HeroFX.Rang >= GetFactor(boxName))
                    { check = true; }
                    break;

                case "awRang5":
                    if (HeroFX.Rang >= GetFactor(boxName))
                    { check = true; }
                    break;
                 
            }

            if (check)
            {
                // Setting the flag here means later passes skip this award.
                AwardsCheck[i] = 1;
                CurrentAward = Awards[i];
                Game.it.OpenMenu("AwardMessage", null, string.Empty, true, null);
            }
        }
    }

    /// <summary>
    /// Tiers rise by a fixed step: 5000 gold, 30 Quest or 15 Rang. Any other name returns 0.
    /// </summary>
    public int GetFactor(string _name)
    {
        switch (_name)
        {
            case "awGold1":
                return 5000;

            case "awGold2":
                return 10000;

            case "awGold3":
                return 15000;

            case "awGold4":
                return 20000;

            case "awGold5":
                return 25000;

            case "awLevel1":
                return 30;

            case "awLevel2":
                return 60;

            case "awLevel3":
                return 90;

            case "awLevel4":
                return 120;

            case "awLevel5":
                return 150;

            case "awRang1":
                return 15;

            case "awRang2":
                return 30;

            case "awRang3":
                return 45;

            case "awRang4":
                return 60;

            case "awRang5":
                return 75;
            
        }
        return 0;
    }

    public string GetText(string _name)
    {
        _name = Lang.T(_name);
        
        return _name;
    }
}
