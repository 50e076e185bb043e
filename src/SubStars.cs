/*
 * Lights the three star sprites of a level button from HeroFX.it.GetStars, each component above
 * zero making its star opaque white.
 */
using UnityEngine;

public class SubStars : MonoBehaviour
{
    public SpriteRenderer Star1;
    public SpriteRenderer Star2;
    public SpriteRenderer Star3;

    private void Start()
    {
        Button _button = GetComponent<Button>();
        // Relies on MASTER and SlotNum set by MenuList.InitMenu and LevelNum filled by a "levels"
        // receiver.
        int _levelnum = _button.MASTER.LevelNum[_button.SlotNum];
        Vector3Int _stars = HeroFX.it.GetStars(_levelnum);
        if (_stars.x > 0)
        {
            Star1.color = new Color(1, 1, 1, 1);
        }
        if (_stars.y > 0)
        {
            Star2.color = new Color(1, 1, 1, 1);
        }
        if (_stars.z > 0)
        {
            Star3.color = new Color(1, 1, 1, 1);
        }
    }
}
