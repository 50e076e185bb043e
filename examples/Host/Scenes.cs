// The host's part: the scenes that Unity would load, built as plain objects with the game's classes
// on them. Each builder runs when the scripts load its scene by name.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    static GameObject MainCamera()
    {
        // Placed at z -10, and tagged MainCamera, which is the tag Unity's Camera.main looks for
        // when Host uses it.
        GameObject go = Make.Go("Main Camera", null, 0, 0, -10);
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        go.AddComponent<CameraView>();
        return go;
    }

    public static void Register()
    {
        // Each builder runs when its scene loads. The names chain on: LOGO's FirstLevel is TITLE,
        // TITLE's Play names PROFILES, the profile slots name NAME, and NAME's OK names Worldmap.
        Engine.Scene("LOGO", Logo);
        Engine.Scene("TITLE", () =>
        {
            MainCamera();
            Make.Code(Make.Button("Play", null, 0, 0, "Play", 3, 1), level: "PROFILES");
        });
        Engine.Scene("PROFILES", () =>
        {
            MainCamera();
            // Three columns at x -5, 0 and 5. Each holds a profile button with its delete button
            // 2.5 units below, and both carry num 0 to 2.
            for (int i = 0; i < 3; i++)
            {
                profileSlot slot = Make.Button("Slot" + (i + 1), null, (i - 1) * 5, 1, "", 4, 2).gameObject.AddComponent<profileSlot>();
                slot.num = i;
                slot.NEXT_LEVEL = "NAME";
                Make.Text(slot.gameObject, "", "Text2", 0, -0.5f);
                profileSlot delete = Make.Button("Delete" + (i + 1), null, (i - 1) * 5, -1.5f, "", 2, 1).gameObject.AddComponent<profileSlot>();
                delete.num = i;
                delete.DeleteMode = true;
                Make.Code(delete, message: "Deleter");
                Make.Text(delete.gameObject, "", "Text2", 0, -0.5f);
            }
        });
        Engine.Scene("NAME", () =>
        {
            MainCamera();
            GameObject name = Make.Go("Name", null, 0, 1);
            name.AddComponent<EnterName>();
            Make.Text(name);
            // The target Name matches the object made above with EnterName on it.
            Make.Code(Make.Button("OK", null, 0, -2, "OK", 2, 1), level: "Worldmap", message: "Enter_Name", target: "Name");
        });
        Engine.Scene("Worldmap", Worldmap);
    }

    static void Logo()
    {
        // Only this scene builds GAME and the HUD camera; the other scenes add just a main camera
        // and their own objects.
        MainCamera();

        GameObject game = Make.Go("GAME");
        Game g = game.AddComponent<Game>();
        // Nineteen integer variables, all starting at zero: Quest, Cutscene, the three tools, then
        // the seven consumables and the seven resources in the Prefabs order.
        g.VarsInt = new[] { "Quest", "Cutscene", "Shovel", "Axe", "Pickaxe" }.Concat(Prefabs.Consumables).Concat(Prefabs.Resources).Select(n => Make.Num(n, 0)).ToArray();
        g.VarsStr = new[] { new IdText { id = "New", text = "" } };
        AwardWork aw = game.AddComponent<AwardWork>();
        aw.Awards = Prefabs.AwardObjects;
        // One check slot per award object, which is twenty with the current list.
        aw.AwardsCheck = new int[Prefabs.AwardObjects.Length];
        Key key = game.AddComponent<Key>();
        // Forty-seven key names: 26 letters, 10 digits and eleven named keys. These include return
        // and escape, the hot keys that the close buttons in Prefabs use.
        key.AllKeys = "abcdefghijklmnopqrstuvwxyz0123456789".Select(c => c.ToString())
            .Concat(new[] { "up", "down", "left", "right", "return", "escape", "space", "tab", "delete", "home", "end" }).ToArray();
        Lang lang = game.AddComponent<Lang>();
        // Read from a Resources folder beside the program. File.ReadAllText throws if the file is
        // missing.
        lang.texts = new[] { new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Lang.txt"))) };
        Lib lib = game.AddComponent<Lib>();
        lib.Objects = Prefabs.Objects;
        lib.Others = Prefabs.Others;
        lib.Sounds = Prefabs.Sounds.Select(n => new AudioClip(n)).ToArray();
        lib.Sprites = Prefabs.Sprites;

        // x 1000 places the HUD and its children far from the map that the main camera shows.
        // Depth 1 makes Host.Point try this camera before the main camera.
        GameObject hud = Make.Go("HUDCamera", null, 1000, 0, -10);
        hud.AddComponent<Camera>().depth = 1;
        CameraView view = hud.AddComponent<CameraView>();
        view.isHUDCam = true;
        hud.AddComponent<HUDCam>();
        Make.Sprite(Make.Go("Fader", hud, 0, 0, 1), "fader");
        Make.Sprite(Make.Go("Fader2", hud, 0, 0, 1), "fader");
        // The cursor sits nearer than the two faders at local z 1.
        view.MouseCursor = Make.Pic("MouseCursor", hud, 0, 0, 0.5f);
        GameObject message = Make.Go("Message", hud, 0, 3.5f, 5);
        message.AddComponent<Message>();
        Make.Text(message);
        GameObject tips = Make.Go("Tips", hud, 0, -4, 5);
        tips.AddComponent<Tips>();
        Make.Text(tips);

        // The logo object starts with no sprite; logo holds the sprite to show and FirstLevel
        // names the scene after it.
        LogoRead logo = Make.Go("Logo").AddComponent<LogoRead>();
        Make.Sprite(logo.gameObject, null);
        logo.logo = new[] { new Sprite("logo") };
        logo.FirstLevel = "TITLE";
    }

    static TMPro.TextMeshPro Label(GameObject parent, string name, float x, float y)
    {
        // The text's parent is the picture, which Worldmap reads back for HPPlus and EnPlus.
        return Make.Text(Make.Pic(name, parent, x, y), "", "Text");
    }

    static void Worldmap()
    {
        GameObject cam = MainCamera();

        // A child of the main camera, so it moves with it; local z 9 puts it at world z -1.
        GameObject heroGo = Make.Go("Hero", cam, -6.5f, -1, 9);
        heroGo.AddComponent<Animator>();
        HeroFX hero = heroGo.AddComponent<HeroFX>();
        heroGo.AddComponent<HUDFX>().QuakeOn = true;
        Customizer look = heroGo.AddComponent<Customizer>();
        hero.GlobalData = "hero";
        Make.Pic("Body", heroGo);
        look.Core = Make.Go("Figure", heroGo, 0, 0, -0.1f);
        foreach (string part in new[] { "Hair", "Cape", "Hat", "Boots" }) Make.Pic(part, look.Core);
        hero.HPAlarm = Make.Pic("HPAlarm", heroGo, -1, 2.5f);
        hero.EnAlarm = Make.Pic("EnAlarm", heroGo, 1, 2.5f);
        hero.HPPlusText = Label(heroGo, "HPPlus", -1, 3.5f);
        hero.HPPlus = hero.HPPlusText.transform.parent.gameObject;
        hero.EnPlusText = Label(heroGo, "EnPlus", 1, 3.5f);
        hero.EnPlus = hero.EnPlusText.transform.parent.gameObject;
        hero.DiffName = Make.Text(heroGo, "", "DiffName", 0, -1.5f);
        hero.HPBar = Bar(heroGo, "HPBar", 2);
        hero.EnBar = Bar(heroGo, "EnBar", 1.5f);

        GameObject inventory = Make.Go("Inventory", cam, 0, -4.2f, 5);
        inventory.AddComponent<InventoryBar>();
        inventory.AddComponent<HUDFX>();
        // The inventory object is itself a seven-cell list of item uses.
        MenuList uses = inventory.AddComponent<MenuList>();
        uses.Mode = "uses";
        uses.target = "it";
        uses.Size = new Vector2Int(7, 1);
        // Its blank slot prefab is given a null name.
        uses.BlankButton = new[] { Engine.Prefab(null, () => Make.Button("(Slot)").gameObject) };

        ToolTable tools = Make.Go("Tools", cam, -7.5f, 3, 5).AddComponent<ToolTable>();
        tools.gameObject.AddComponent<HUDFX>();
        tools.Shovel = Make.Text(tools.gameObject, "", "Shovel", 0, 0.5f);
        tools.Axe = Make.Text(tools.gameObject, "", "Axe", 0, 0);
        tools.Pickaxe = Make.Text(tools.gameObject, "", "Pickaxe", 0, -0.5f);
        Make.Pic("Right", cam, 7.8f, -1.5f, 5).AddComponent<RightPanel>().gameObject.AddComponent<HUDFX>();
        Make.Code(Make.Button("Shop", cam, 8.2f, 4.3f, "Shop", 1, 0.8f, 5), menu: "ShopMenu");
        Make.Code(Make.Button("Witch", cam, 8.2f, 3.3f, "Witch", 1, 0.8f, 5), menu: "WitchMenu");
        Make.Code(Make.Button("Bag", cam, 8.2f, 2.3f, "Bag", 1, 0.8f, 5), menu: "BagMenu");

        // The map sits at z 10, behind the HUD parts on the camera, and its 200 by 200 collider
        // covers the map for clicks.
        GameObject map = Make.Go("Map", null, 0, 0, 10);
        Make.Collider(map, 200, 200);
        QuestMap quest = map.AddComponent<QuestMap>();
        quest.Backgrounds = Make.Pic("Backgrounds", map);
        quest.MapToHide = new[] { Make.Pic("Clouds", map, 5, 4, -1) };
        GameObject mill = Make.Pic("Mill", map, -6, 3, -1);
        mill.AddComponent<Animator>();
        quest.MapToStop = new[] { mill.AddComponent<Animer>() };
        quest.AutoTurnToStop = new[] { Make.Pic("Wheel", map, -5, 3, -1).AddComponent<AutoTurn>() };

        // Icon1 (level 1, place a) offers all three boards, and its last slot, Board3 with the
        // Dragon as task boss, is marked as the boss. Icon2 (level 4, place b) offers only the
        // first two boards.
        Icon("Icon1", -3, 0, 1, "a", Prefabs.Boards[0], Prefabs.Boards[1], Prefabs.Boards[2]).isLastSlotBoss = true;
        Icon("Icon2", 4, 2, 4, "b", Prefabs.Boards[0], Prefabs.Boards[1]);

        Make.Pic("Pointer", null, 0, 0, 4).AddComponent<Direction>();
        Make.Go("Cutscenes").AddComponent<Cutscenes>();
        GameObject elder = Make.Pic("Elder", null, -1, -3, 5);
        // The Elder is tied to Quest with NumberToShow 1, and its Code names TalkMenu with a line
        // of its own.
        VarsPseudoHider hider = elder.AddComponent<VarsPseudoHider>();
        hider.VarInt = "Quest";
        hider.NumberToShow = 1;
        Make.Code(elder.transform, menu: "TalkMenu", text: "Well done! The next place waits for you.");
        GameObject flags = Make.Go("Flags", null, 2, -3, 5);
        VarsGroupHider group = flags.AddComponent<VarsGroupHider>();
        group.VarInt = "Quest";
        group.Number = 1;
        // Flag1 to Flag3 sit at local x -1, 0 and 1 under Flags, which is world x 1, 2 and 3; the
        // group is tied to Quest number 1.
        group.Objects = Enumerable.Range(1, 3).Select(i => Make.Pic("Flag" + i, flags, i - 2, 0)).ToArray();
    }

    static Bar2D Bar(GameObject parent, string name, float y)
    {
        Bar2D bar = Make.Go(name, parent, 0, y).AddComponent<Bar2D>();
        // Adds the bar picture and an empty text as children.
        Make.Pic("Bar", bar.gameObject);
        Make.Text(bar.gameObject);
        return bar;
    }

    static SubLevels Icon(string name, float x, float y, int levelNum, string id, params GameObject[] levels)
    {
        // Behind the boards that open over the map.
        Button b = Make.Button(name, null, x, y, name, 1, 1, 5);
        // sub.levels holds the board prefabs, and the button's Code names LevelsMenu.
        SubLevels sub = b.gameObject.AddComponent<SubLevels>();
        sub.LevelNum = levelNum;
        sub.levels = levels;
        b.gameObject.AddComponent<NewPlace>().ID = id;
        Make.Code(b, menu: "LevelsMenu");
        return sub;
    }
}
