/*
 * Checks the world map: icons, flags and the Elder follow Quest, the camera view follows drags and
 * clicks, and the MapFX switch turns map effects on and off. Also covered are the level lists
 * offered per icon, the Elder's talk and the cutscene order. Tests write Game.I["Quest"] directly
 * and run frames so the map reacts, then read scene objects found by path.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
    /// <summary>
    /// At the start, Icon2 sits at x below -1000, the pointer targets Icon1, the Elder's z is not
    /// above -1000 and no flag shows.
    /// </summary>
    [Fact]
    public void TheMapFollowsQuestAndTheViewFollowsDragsAndClicks()
    {
        Board.ToMap();
        GameObject icon2 = Play.Find("Icon2");
        Assert.True(icon2.transform.position.x < -1000);
        Assert.Equal("Icon1", Direction.target.name);
        Assert.False(Play.Find("Elder").transform.position.z > -1000);
        Assert.Equal(new[] { false, false, false }, new[] { "Flag1", "Flag2", "Flag3" }.Select(f => Play.Find("Flags/" + f).activeSelf));

        // Quest rises while a board or a menu is up; the pointer moves once they are gone.
        Game.it.OpenMenu("PauseMenu");
        Game.I["Quest"] = 3;
        Play.Run("frames 2");
        Game.it.CloseMenu();
        Play.Run("frames 3");
        // Once the menu closes, Quest 3 brings Icon2 to (4,2,5), points at it, shows all three
        // flags and puts the Elder at (-1,-3,5) with no talk pending.
        Assert.Equal(new Vector3(4, 2, 5), icon2.transform.position);
        Assert.Equal("Icon2", Direction.target.name);
        Assert.Equal(new[] { true, true, true }, new[] { "Flag1", "Flag2", "Flag3" }.Select(f => Play.Find("Flags/" + f).activeSelf));
        Assert.Equal(new Vector3(-1, -3, 5), Play.Find("Elder").transform.position);
        Assert.False(Play.Find("Elder").GetComponent<VarsPseudoHider>().makeTalk);

        // The 100 frames let the view settle. Dragging from x=2 to x=0 moves the view right by
        // more than 1, and a click at (1,1) brings it to (1,1), rounded to one decimal.
        Play.Run("frames 100");
        Vector3 before = CameraView.view;
        Play.Run("drag 2,0 0,0");
        Assert.True(CameraView.view.x > before.x + 1);
        Play.Run("frames 100", "hover 1,1", "click 1,1");
        Assert.Equal(1f, CameraView.view.x, 1);
        Assert.Equal(1f, CameraView.view.y, 1);

        // MapFX 0 hides the clouds, stops the mill's Animator and halts the wheel; 1 brings clouds
        // and mill back.
        Game.I["MapFX"] = 0;
        Play.Run("frames 2");
        Assert.False(Play.Find("Map/Clouds").activeSelf);
        Assert.False(Play.Get<Animator>("Map/Mill").enabled);
        float turn = Play.Find("Map/Wheel").transform.localEulerAngles.z;
        Play.Run("frames 5");
        Assert.Equal(turn, Play.Find("Map/Wheel").transform.localEulerAngles.z);
        Game.I["MapFX"] = 1;
        Play.Run("frames 2");
        Assert.True(Play.Find("Map/Clouds").activeSelf);
        Assert.True(Play.Get<Animator>("Map/Mill").enabled);

        // Icon1 carries a "(Text2)" marker. Opening and closing its list sets Game.S["New"] to "a"
        // and removes the marker.
        Assert.NotNull(Play.Find("Icon1/(Text2)(Clone)"));
        // An open menu pauses time, and with it the wheel.
        Play.Run("click Icon1");
        turn = Play.Find("Map/Wheel").transform.localEulerAngles.z;
        Play.Run("frames 5");
        Assert.Equal(turn, Play.Find("Map/Wheel").transform.localEulerAngles.z);
        Play.Run("click HUDCamera/LevelsMenu/Close");
        Assert.Equal("a", Game.S["New"]);
        Assert.Null(Play.Find("Icon1/(Text2)(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// The talk opens at Quest 1, and once dismissed it doesn't open again at Quest 2.
    /// </summary>
    [Fact]
    public void TheElderTalksOnceQuestReachesOne()
    {
        Board.ToMap();
        Game.I["Quest"] = 1;
        Play.Run("frames 3");
        Assert.Equal("TalkMenu", Game.MENU.name);
        Play.Run("click HUDCamera/TalkMenu/OK", "frames 3");
        Assert.Empty(Game.Menus);
        Game.I["Quest"] = 2;
        Play.Run("frames 3");
        Assert.Empty(Game.Menus);
    }

    /// <summary>
    /// Returns the name of the content shown on a level slot button in the list.
    /// </summary>
    static string Content(string slot) { return Play.Get<Button>("HUDCamera/LevelsMenu/List/" + slot).MyContent.name; }

    [Fact]
    public void AnIconOffersItsLevelsUpToTheNextAndASlotStartsItsBoard()
    {
        Board.ToMap();
        Play.Run("click Icon1");
        // At Quest 0 the list has one entry and no Direction marker. Entries run up to the next
        // quest, so Quest 2 below gives three.
        Assert.Equal(new[] { "hudOkay" }, Play.Get<MenuList>("HUDCamera/LevelsMenu/List").MenuNames);
        Assert.False(Play.Find("HUDCamera/LevelsMenu/Play/Direction").activeSelf);
        Play.Run("click HUDCamera/LevelsMenu/Close");

        Game.I["Quest"] = 2;
        HeroFX.it.SetStars(1, new Vector3Int(1, 1, 0));
        Play.Run("click Icon1", "frames 1");
        // Levels 1 and 2 show hudNo, and level 3 is the boss. Level 1's stars (1,1,0) show as
        // alpha 1, 1 and 0.3.
        Assert.Equal("hudNo", Content("(Level)"));
        Assert.Equal("hudNo", Content("(Level)#2"));
        Assert.Equal("hudOkayBoss", Content("(Level)#3"));
        Assert.Equal("Boss\n(Level 3)", Play.Get<TMPro.TMP_Text>("HUDCamera/LevelsMenu/List/(Level)#3/Text").text);
        Assert.Equal(new[] { 1f, 1f, 0.3f }, new[] { "Star1", "Star2", "Star3" }.Select(s => Play.Get<SpriteRenderer>("HUDCamera/LevelsMenu/List/(Level)/" + s).color.a));

        Play.Run("click HUDCamera/LevelsMenu/List/(Level)#3", "frames 2");
        // Choosing level 3 opens Board3 with QUESTNAME "Quest" and QUESTNUM 3, and closes the
        // menus.
        Assert.Equal("Board3", Match3.it.name);
        Assert.Equal("Quest", Match3.QUESTNAME);
        Assert.Equal(3, Match3.QUESTNUM);
        Assert.Equal(1, HeroFX.LastSubLevelTest);
        Assert.Empty(Game.Menus);
        // The map under an open board takes no clicks.
        Play.Run("click -3,0", "frames 2");
        Assert.Empty(Game.Menus);
        // An arrow flies to the boss and hits it, not the hero.
        int hp = HeroFX.HP;
        Play.Run("frames 40");
        Board.Tap(Board.Spawn("Arrow", 0, 0));
        // The first task must fall below 2 while HP is unchanged.
        Assert.True(Match3.it.Tasks[0].num < 2);
        Assert.Equal(hp, HeroFX.HP);

        Game.I["Quest"] = 5;
        Match3.it.DeleteIt();
        Play.Run("frames 100", "click Icon2");
        // At Quest 5, after the board is deleted, Icon2 offers two hudNo entries and shows the
        // Direction marker.
        Assert.Equal(new[] { "hudNo", "hudNo" }, Play.Get<MenuList>("HUDCamera/LevelsMenu/List").MenuNames);
        Assert.True(Play.Find("HUDCamera/LevelsMenu/Play/Direction").activeSelf);

        // A list that begins at its second entry shows the rest.
        ((GameObject)Resources.Load("LevelsMenu")).transform.Find("List").GetComponent<MenuList>().FirstSlot = 1;
        Play.Run("click HUDCamera/LevelsMenu/Close", "click Icon1", "frames 1");
        // With FirstSlot 1, Icon1's list shows hudNoBoss in slot #2 and no slot #3.
        Assert.Equal("hudNoBoss", Content("(Level)#2"));
        Assert.Null(Play.Find("HUDCamera/LevelsMenu/List/(Level)#3"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CutscenesPlayOnceInOrderAndTheEndAtQuest150()
    {
        // Cutscene is already 3 on the map here, so no cutscene menu opens.
        Board.ToMap();
        Assert.Equal(3, Game.I["Cutscene"]);
        Assert.Empty(Game.Menus);

        Play.Start();
        // A new game through Play, Slot1 and OK starts at Cut1. Its OK leads to Cut2, the return
        // key to Cut3, and Cut3's OK closes every menu.
        Play.Run("frames 150", "click Play", "frames 30", "click Slot1", "frames 30", "click OK", "frames 30");
        Assert.Equal("Cut1", Game.MENU.name);
        Assert.Equal("Long ago the valley was green.\nIts people lived in peace.", Play.Get<TMPro.TMP_Text>("HUDCamera/Cut1/Text").text);
        Play.Run("click HUDCamera/Cut1/OK");
        Assert.Equal("Cut2", Game.MENU.name);
        Play.Run("key return", "frames 1");
        Assert.Equal("Cut3", Game.MENU.name);
        Play.Run("click HUDCamera/Cut3/OK", "frames 10");
        Assert.Empty(Game.Menus);

        // Quest 150 opens CutEnd and moves Cutscene to 4.
        Game.I["Quest"] = 150;
        Play.Run("frames 2");
        Assert.Equal("CutEnd", Game.MENU.name);
        Assert.Equal(4, Game.I["Cutscene"]);
    }
}
