/*
 * Drives menus, HUD and camera through the Play and Board helpers, asserting what a player would
 * see. Each test starts a fresh host with Board.ToMap or Play.Start, so no state carries over
 * between tests. "frames N" advances the host so animations, fades and timers can move before each
 * assert. Menus behave as a stack: Game.Menus lists the open ones bottom first, Game.MENU is the
 * top one, and Time.timeScale shows whether play is paused.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenusStackPauseTimeAndCloseByCountOrAll()
    {
        Board.ToMap();
        // Opening any menu stops time, and the newest menu is placed at local z 6.
        Game.it.OpenMenu("PauseMenu");
        Game.it.OpenMenu("ShopMenu");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new Vector3(0, 0, 6), Game.MENU.transform.localPosition);
        // Reopening PauseMenu, already under ShopMenu, brings it to the top instead of adding a
        // copy, so the list stays two long.
        Game.it.OpenMenu("PauseMenu");
        Assert.Equal(new[] { "ShopMenu", "PauseMenu" }, Game.Menus.ConvertAll(m => m.name));
        // An unknown menu name opens nothing and leaves the count at 2.
        Game.it.OpenMenu("NoSuchMenu");
        Assert.Equal(2, Game.Menus.Count);
        // CloseMenu(1) removes only the top menu; time stays stopped because ShopMenu is still
        // open.
        Game.it.CloseMenu(1);
        Assert.Equal("ShopMenu", Game.MENU.name);
        Assert.Equal(0f, Time.timeScale);
        Game.it.OpenMenu("BagMenu");
        // With no argument CloseMenu closes every menu, BagMenu and ShopMenu alike; once none are
        // left, MENU is null and timeScale is back to 1.
        Game.it.CloseMenu();
        Assert.Empty(Game.Menus);
        Assert.Null(Game.MENU);
        Assert.Equal(1f, Time.timeScale);

        // The third argument lists choices separated by slashes; clicking the second one,
        // (Choice)#2, sets Answer to "No" and closes the menu.
        Game.it.OpenMenu("TalkMenu", "Go on?", "Yes/No/");
        // Two frames let the menu fill in its text before it is read.
        Play.Run("frames 2");
        Assert.Equal("Go on?", Play.Get<TMPro.TMP_Text>("HUDCamera/TalkMenu/Text").text);
        Play.Run("click HUDCamera/TalkMenu/Choices/(Choice)#2", "frames 1");
        Assert.Equal("No", Game.Answer);
        Assert.Empty(Game.Menus);
        // Without a choices string no Choices object is made and Answer stays empty, so the return
        // key is what dismisses it.
        Game.it.OpenMenu("TalkMenu", "Hello");
        Play.Run("frames 2");
        Assert.Null(Play.Find("HUDCamera/TalkMenu/Choices"));
        Assert.Equal("", Game.Answer);
        Play.Run("key return", "frames 1");
        Assert.Empty(Game.Menus);
    }

    [Fact]
    public void ThePauseKeyOpensThePauseMenuOnlyWhileTheHUDShows()
    {
        Play.Start();
        // Before the map is reached, neither escape nor "a" opens a menu.
        Play.Run("frames 150", "key escape", "key a");
        Assert.Empty(Game.Menus);
        Board.ToMap();
        // On the map the "a" key also opens PauseMenu, and escape closes it again.
        Play.Run("key a");
        Assert.Equal("PauseMenu", Game.MENU.name);
        Play.Run("key escape", "frames 1");
        Assert.Empty(Game.Menus);
        Game.it.OpenMenu("ShopMenu");
        // While ShopMenu is open, tab does not replace it.
        Play.Run("key tab");
        Assert.Equal("ShopMenu", Game.MENU.name);
    }

    [Fact]
    public void TheVolumeSlidersSetSFXAndMFXAndTheGameAppliesThem()
    {
        Board.ToMap();
        Play.Run("key escape", "frames 2");
        // Expects the SFX knob's position at SFX's start value of 100.
        Assert.Equal(new Vector3(3, 1.5f, -0.6f), Play.Find("HUDCamera/PauseMenu/SFXKnob").transform.localPosition);
        // The pointer comes to the knob before it is pressed, as a mouse does.
        Play.Run("hover HUDCamera/PauseMenu/SFXKnob", "drag HUDCamera/PauseMenu/SFXKnob HUDCamera/PauseMenu/SFX", "frames 1");
        // Dropping the knob on its bar sets SFX to 0 and mutes Ambient, and MFX does the same to
        // Music.
        Assert.Equal(0, Game.I["SFX"]);
        Assert.True(Game.Ambient.mute);
        Play.Run("hover HUDCamera/PauseMenu/MFXKnob", "drag HUDCamera/PauseMenu/MFXKnob HUDCamera/PauseMenu/MFX", "frames 1");
        Assert.Equal(0, Game.I["MFX"]);
        Assert.True(Game.Music.mute);
        // Dropping the MFX knob on Continue gives 50, so Music plays at 50 / 100 = 0.5 and is no
        // longer muted.
        Play.Run("hover HUDCamera/PauseMenu/MFXKnob", "drag HUDCamera/PauseMenu/MFXKnob HUDCamera/PauseMenu/Continue", "frames 1");
        Assert.Equal(50, Game.I["MFX"]);
        Assert.Equal(0.5f, Game.Music.volume, 3);
        Assert.False(Game.Music.mute);

        Assert.False(Cursor.visible);
        // CursorOn(-1) toggles the cursor: the first call sets Mouse to 0 and shows it, the second
        // hides it again.
        Game.it.CursorOn(-1);
        Assert.Equal(0, Game.I["Mouse"]);
        Assert.True(Cursor.visible);
        Game.it.CursorOn(-1);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void TheHUDShowsMessagesTipsTextsAndTheQuake()
    {
        Board.ToMap();
        Transform msg = Play.Find("HUDCamera/Message").transform;
        Vector3 hidden = msg.localPosition;
        // Within 30 frames the message slides down more than 9 units from its hidden place.
        Message.it.Run("Hello");
        Play.Run("frames 30");
        Assert.True(msg.localPosition.y < hidden.y - 9);
        Vector3 shown = msg.localPosition;
        // Sending the same text while it shows does not lift it back up.
        Message.it.Run("Hello");
        Play.Run("frames 1");
        Assert.True(msg.localPosition.y <= shown.y + 0.01f);
        // After 120 more frames it is back within 1 unit of where it was hidden.
        Play.Run("frames 120");
        Assert.True(msg.localPosition.y > hidden.y - 1);

        // The tip text appears at once for the given item and is empty again six frames later.
        Tips.it.Show("UseHP", 0.1f);
        Assert.Equal("Health Potion", Play.Get<TMPro.TMP_Text>("HUDCamera/Tips/Text").text);
        Play.Run("frames 6");
        Assert.Equal("", Play.Get<TMPro.TMP_Text>("HUDCamera/Tips/Text").text);

        // Game.Last is whatever was created last, so each object is captured straight after its
        // call.
        Game.it.CreateText("+1", Vector3.zero, Color.yellow, 0);
        GameObject text = Game.Last;
        Game.it.Parts(Lib.OTHER("Health").GetComponent<Block>().parts, 1, Vector3.zero, Vector2.zero);
        GameObject part = Game.Last;
        Play.Run("frames 20");
        // The floating text rises above 0.2 within 20 frames and keeps yellow's green channel.
        Assert.True(text.transform.position.y > 0.2f);
        Assert.Equal(Color.yellow.g, text.GetComponent<TMPro.TMP_Text>().color.g);
        Play.Run("frames 40");
        // Unity's bool conversion is false for destroyed objects, so by frame 60 both the text and
        // the part are gone.
        Assert.False(text);
        Assert.False(part);

        // QUAKE reads 5 after five frames and 0 after fifteen.
        Game.QuakeStart(10, 70);
        Play.Run("frames 5");
        Assert.Equal(5f, Game.QUAKE);
        Play.Run("frames 10");
        Assert.Equal(0f, Game.QUAKE);
    }

    [Fact]
    public void TheCameraKeepsSixteenByNineAndEasesToItsView()
    {
        Board.ToMap();
        // At 2560 x 1080, a 16:9 view needs 1920 pixels of width, so the width is 1920 / 2560 =
        // 0.75, centred by (1 - 0.75) / 2 = 0.125 on each side.
        Screen.width = 2560;
        Play.Run("frames 1");
        Assert.Equal(0.125f, Camera.main.rect.x, 4);
        Assert.Equal(0.75f, Camera.main.rect.width, 4);
        // At 1920 x 1440 the view needs 1080 rows, so the height is 0.75 and y is 0.125.
        Screen.width = 1920;
        Screen.height = 1440;
        Play.Run("frames 1");
        Assert.Equal(0.125f, Camera.main.rect.y, 4);
        Screen.height = 1080;
        Play.Run("frames 1");

        // After one frame the camera has moved toward x 20 by more than 0.1 but is still more than
        // 0.1 short of it; 200 frames bring it to 20 at one decimal.
        CameraView.view = new Vector3(20, 0, 0);
        float x = Camera.main.transform.position.x;
        Play.Run("frames 1");
        float step = Camera.main.transform.position.x - x;
        Assert.InRange(step, 0.1f, 20 - x - 0.1f);
        Play.Run("frames 200");
        Assert.Equal(20f, Camera.main.transform.position.x, 1);
    }

    [Fact]
    public void ToolsAndTheRightPanelShowOnlyOverABoardAndTheHUDSlides()
    {
        Board.ToMap();
        HUDFX tools = Play.Get<HUDFX>("Main Camera/Tools"), right = Play.Get<HUDFX>("Main Camera/Right");
        // On the map both panels are forced off.
        Assert.True(tools.ForceOff);
        Assert.True(right.ForceOff);
        Vector3 off = tools.transform.localPosition;
        // Once a board is open the panels show, the Tools panel slides more than 9 units down, and
        // Axe 2 is written as "x2".
        Game.I["Axe"] = 2;
        Board.Open();
        Play.Run("frames 40");
        Assert.False(tools.ForceOff);
        Assert.False(right.ForceOff);
        Assert.Equal("x2", Play.Get<TMPro.TMP_Text>("Main Camera/Tools/Axe").text);
        Assert.True(tools.transform.localPosition.y < off.y - 9);
        // Opening a menu forces Tools off but leaves the right panel on.
        Game.it.OpenMenu("PauseMenu");
        Play.Run("frames 1");
        Assert.True(tools.ForceOff);
        Assert.False(right.ForceOff);
    }
}
