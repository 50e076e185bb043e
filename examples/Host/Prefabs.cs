// The host's part: the prefabs that Unity would hold as assets, built as plain objects with the
// game's classes on them. Resources.Load finds those with a name.
using System.Linq;
using UnityEngine;

public static class Prefabs
{
    /// <summary>
    /// Order matters: an item's index i sets its price, craft price and recipe below. The same
    /// names are the shop's buy list and, in Scenes, integer game variables that start at zero.
    /// </summary>
    public static readonly string[] Consumables = { "UseAll", "UseHP", "UseEn", "UseArrow", "UseTrap", "UseChaos", "UseStop" };
    /// <summary>
    /// Inside this class the simple name Resources means this array, not Unity's Resources class.
    /// It needs at least as many entries as Consumables, because recipe i takes Resources[i]; both
    /// hold seven.
    /// </summary>
    public static readonly string[] Resources = { "Wood", "IronOre", "Lotos", "Crystal", "Mushroom", "Berry", "Flower" };
    /// <summary>
    /// Each name becomes an empty object in AwardObjects. Scenes sizes its award check array from
    /// that list, one int per award.
    /// </summary>
    public static readonly string[] Awards = { "awAll", "awCloth1", "awCloth2", "awCloth3", "awCloth4", "awGold1", "awGold2", "awGold3", "awGold4", "awGold5",
        "awLevel1", "awLevel2", "awLevel3", "awLevel4", "awLevel5", "awRang1", "awRang2", "awRang3", "awRang4", "awRang5" };
    /// <summary>
    /// Turned into audio clips of the same names for the Lib built in the LOGO scene.
    /// </summary>
    public static readonly string[] Sounds = { "Block", "Fall", "Punch", "Button", "Menu Clap2", "Alarm1", "Alarm2", "PickUp9", "Bomb8", "Whip", "PowerUp", "Win" };

    /// <summary>
    /// These are null until Build runs. Scenes reads them when its LOGO and Worldmap builders run,
    /// which is why Host.Setup calls Build before any scene loads.
    /// </summary>
    public static GameObject[] Objects, Others, AwardObjects, Boards;
    public static Sprite[] Sprites;
    /// <summary>
    /// The shared spark particle prefab. Build sets it first, because the block and star builders
    /// hand it on.
    /// </summary>
    static GameObject spark;

    /// <summary>
    /// Every prefab here goes through Engine.Prefab. A null name is passed for prefabs that are
    /// reached only through the fields and lists below, never by name.
    /// </summary>
    static GameObject Asset(string name, System.Func<GameObject> build) { return Engine.Prefab(name, build); }

    /// <summary>
    /// With load false the prefab gets a null name, though its object and sprite still carry the
    /// name.
    /// </summary>
    static GameObject Pic(string name, bool load = true)
    {
        return Asset(load ? name : null, () => Make.Pic(name));
    }

    // A picture with no art, as the cursors and the mask, which the screen does not show.
    static GameObject Blank(string name)
    {
        // Make.Sprite with a null sprite leaves the renderer's sprite unset, and Host.Screen
        // passes over a renderer whose sprite gives it no letter.
        return Asset(name, () =>
        {
            GameObject go = Make.Go(name);
            Make.Sprite(go, null);
            return go;
        });
    }

    static GameObject Particle(string name, int count)
    {
        // Count is the only setting: Spark uses 3, while [Gold] and the three fx_ tools use 1.
        return Asset(name, () =>
        {
            Part p = Make.Go(name).AddComponent<Part>();
            p.Count = count;
            return p.gameObject;
        });
    }

    static Block Block(string name, string type = "object", int hp = 1, string fallMode = "", string getMode = "", int getOption = 0)
    {
        // Blocks are never loaded by name. Callers keep the returned component and set more fields
        // on it, as Build does for the bombs and the board blocks.
        return Asset(null, () =>
        {
            GameObject go = Make.Pic(name);
            Make.Collider(go);
            Block b = go.AddComponent<Block>();
            b.Type = type;
            b.HP = hp;
            b.FallMode = fallMode;
            b.GetMode = getMode;
            // GetOption picks a variant of the get mode: the gravity blocks pass their index 0 to
            // 3, and the clock passes 3.
            b.GetOption = getOption;
            b.parts = spark;
            return go;
        }).GetComponent<Block>();
    }

    static GameObject Locker(string name, string mode)
    {
        return Asset(null, () =>
        {
            GameObject go = Make.Pic(name);
            Make.Collider(go);
            Locker l = go.AddComponent<Locker>();
            l.Mode = mode;
            l.TipsText = name;
            // A child named Table holding an empty text named Text.
            Make.Text(Make.Go("Table", go), "", "Text");
            return go;
        });
    }

    // A talk menu with a line of its own: a key of the translation table where one is given.
    static GameObject Talk(string name, string line, string key = "")
    {
        return Asset(name, () =>
        {
            GameObject go = Make.Menu(name);
            go.AddComponent<Talk>();
            // The cutscene menus pass their own name as the key with an empty line; WinTalkMenu
            // leaves both empty.
            Make.Text(go, line, "Text", 0, 1).gameObject.AddComponent<EasyLang>().MyText = key;
            // OK answers the return key as well as a click.
            Make.Close(go, "OK", 0, -3, "return");
            return go;
        });
    }

    static GameObject Slot(string name, string press = "", bool tips = false)
    {
        // Slots are reached only through the lists that use them as blank buttons.
        return Asset(null, () =>
        {
            Button b = Make.Button(name);
            b.PressMyContentMode = press;
            b.getTips = tips;
            return b.gameObject;
        });
    }

    public static void Build()
    {
        // Set first, since the Block and FlyStar builders below hand this prefab on.
        spark = Particle("Spark", 3);

        // Board pieces that the scripts load by name.
        Asset("(TextUp)", () =>
        {
            GameObject go = Make.Go("(TextUp)");
            go.AddComponent<TMPro.TextMeshPro>();
            go.AddComponent<Text2D>();
            return go;
        });
        Blank("(Cursor)");
        Blank("(CursorHelp)");
        // It has no sprite renderer, so Host.Screen never draws it.
        Asset("(Cursor2)", () => Make.Go("(Cursor2)", null, -100, -100, -100));
        Blank("(CursorNeed)");
        Pic("(Border)");
        Blank("(Mask)");
        Asset("(ShowBomb)", () =>
        {
            GameObject go = Make.Pic("(ShowBomb)");
            go.AddComponent<Part>();
            return go;
        });
        Pic("(Okay)");
        // Kept for the tasks of Board2 and Board3 below.
        GameObject step = Pic("(Step)");
        GameObject boss = Pic("(Boss)");
        Asset("(Text2)", () => Make.Go("(Text2)").AddComponent<TMPro.TextMeshPro>().gameObject);
        Asset("(Text3)", () => Make.Go("(Text3)").AddComponent<TMPro.TextMeshPro>().gameObject);
        Asset("(Curtains)", () =>
        {
            GameObject go = Make.Go("(Curtains)");
            go.AddComponent<Animator>();
            go.AddComponent<Curtains>();
            Make.Pic("curtainL", go, -8);
            Make.Pic("curtainR", go, 8);
            Make.Text(go, "", "Text", 0, 3);
            return go;
        });
        Particle("[Gold]", 1);
        // Each loop pass has its own star variable, so each builder renames its object after its
        // own entry; Make.Pic would name all three "star".
        foreach (string star in new[] { "(Star1)", "(Star2)", "(Star4)" })
            Asset(star, () =>
            {
                GameObject go = Make.Pic("star");
                go.name = star;
                FlyStar fs = go.AddComponent<FlyStar>();
                fs.PartsFX = spark;
                Make.Text(go);
                return go;
            });
        // Makes fx_Shovel, fx_Axe and fx_Pickaxe, one particle each.
        foreach (string tool in new[] { "Shovel", "Axe", "Pickaxe" }) Particle("fx_" + tool, 1);
        Asset("(Help1)", () =>
        {
            GameObject go = Make.Go("(Help1)");
            Make.Text(go, "Tap a group of two or more!");
            return go;
        });

        // Lib.Others: board pieces made at run time.
        Block health = Block("Health", "object", 1, "get", "hp");
        Block energy = Block("Energy", "object", 1, "get", "en");
        // Select's index becomes GetOption: GravityD gets 0, GravityUp 1, GravityL 2 and GravityR
        // 3.
        Block[] gravity = new[] { "GravityD", "GravityUp", "GravityL", "GravityR" }.Select((g, i) => Block(g, "object", 1, "get", "gravity", i)).ToArray();
        Block[] bombs = new[] { "BombH", "BombV", "Bomb3x3", "BombAll" }.Select(n => Block(n, "bomb")).ToArray();
        // A radius of 20 is larger than either side of the 6 by 4 boards built below. (1, 1) is
        // the smallest nonzero radius on both axes, used for Bomb3x3.
        bombs[0].BombRadius = new Vector2Int(20, 0);
        bombs[1].BombRadius = new Vector2Int(0, 20);
        bombs[2].BombRadius = new Vector2Int(1, 1);
        bombs[3].BombRadius = new Vector2Int(20, 20);
        // Sixteen entries in this order: five lockers, health, energy, StrikeFX (not loadable by
        // name), four gravity blocks, then four bombs.
        Others = new[] { Locker("Locker_w", "near"), Locker("Locker_w5", "near"), Locker("Locker_w9", "near"), Locker("Locker_r", "bomb"), Locker("Locker_m", "zap"),
            health.gameObject, energy.gameObject, Pic("StrikeFX", false) }
            .Concat(gravity.Select(b => b.gameObject)).Concat(bombs.Select(b => b.gameObject)).ToArray();

        // Lib.Objects: what menus show.
        GameObject[] items = Consumables.Select((n, i) => Asset(null, () =>
        {
            ItemUse u = Make.Pic(n).AddComponent<ItemUse>();
            // Prices rise with the index. UseAll (i = 0) costs 100, crafts for 10 and needs 2 Wood
            // and 1 IronOre. UseStop (i = 6) costs 700, crafts for 70 and needs 2 Flower and 1
            // Wood, because the modulo wraps back to the first resource.
            u.Price = 100 * (i + 1);
            u.CraftPrice = 10 * (i + 1);
            u.Recipe = new[] { Make.Num(Resources[i], 2), Make.Num(Resources[(i + 1) % Resources.Length], 1) };
            return u.gameObject;
        })).ToArray();
        Block[] resources = Resources.Select(n =>
        {
            // Every resource sells at 10 and uses get mode item, like the pickaxe below.
            Block b = Block(n, "item", 1, "get", "item");
            b.Price = 10;
            return b;
        }).ToArray();
        // The tool that Board2's stone needs, among its own blocks: a win hands it over.
        Block pickaxe = Block("Pickaxe", "item", 1, "get", "item");
        pickaxe.Chance = 20;
        GameObject[] clothes = new[] { "Hat:Head", "Boots:Foots" }.Select(c => Asset(null, () =>
        {
            // Each entry is written as name:group, so Hat goes to group Head and Boots to group
            // Foots. Both groups are container names set up in [Data].
            ClothControl cc = Make.Pic(c.Split(':')[0]).AddComponent<ClothControl>();
            cc.Group = c.Split(':')[1];
            return cc.gameObject;
        })).ToArray();
        // Twenty-one entries: seven consumables, seven resources, Hat, Boots, Pickaxe, then four
        // HUD pictures that are not loadable by name.
        Objects = items.Concat(resources.Select(b => b.gameObject)).Concat(clothes).Concat(new[] { pickaxe.gameObject })
            .Concat(new[] { "hudOkay", "hudNo", "hudOkayBoss", "hudNoBoss" }.Select(n => Pic(n, false))).ToArray();
        // Built directly as sprites, not as prefabs.
        Sprites = new[] { "Select", "Cancel", "Shovel", "Axe", "Pickaxe" }.Select(n => new Sprite(n)).ToArray();
        // Empty objects named after the awards, with no sprite.
        AwardObjects = Awards.Select(n => Asset(null, () => Make.Go(n))).ToArray();

        Asset("[Data]", () =>
        {
            Data d = Make.Go("[Data]").AddComponent<Data>();
            NPC hero = Make.Go("Hero", d.gameObject).AddComponent<NPC>();
            hero.Name = "Hero";
            // Names of entries in Objects: the two clothes and the first resource.
            hero.items = new[] { "Hat", "Boots", "Wood" };
            // The outfit list's four slots first, in its order; then what is worn beyond them.
            hero.custom = new[] { "", "", "", "", "Hair", "Cape" };
            // Colours are matched by id to the Hair and Cape entries of custom. Worldmap also
            // draws Hair and Cape as parts of the hero's figure.
            hero.color = new[] { new IdColor { id = "Hair", color = new Color(1, 0.5f, 0) }, new IdColor { id = "Cape", color = new Color(0.2f, 0.4f, 1) } };
            d.hero = hero;
            // Containers follow this order of names, and BagMenu's outfit list has its blank slots
            // in the same order.
            d.container = new[] { "Head", "Body", "Legs", "Foots" }.Select(n => Make.Go(n, d.gameObject).AddComponent<Container>()).ToArray();
            return d.gameObject;
        });

        // Blocks for the boards.
        Block red = Block("Red"), green = Block("Green"), yellow = Block("Yellow");
        yellow.GoldBonus = 2;
        Block jelly = Block("Jelly", "foe", 1);
        jelly.AI = "move";
        jelly.GoldBonus = 1;
        // A foe with 2 HP and fall mode hurt, where the jelly has 1 HP and no fall mode.
        Block troll = Block("Troll", "foe", 2, "hurt");
        troll.AI = "hurt";
        troll.Attack = 1;
        troll.Chance = 30;
        // Has HP 2 and needs the Pickaxe; Board2 lists it together with the pickaxe block.
        Block stone = Block("Stone", "object", 2);
        stone.NeedTool = "Pickaxe";
        stone.Chance = 30;
        Block trap = Block("Trap", "object", 1, "get", "trap");
        Block clock = Block("Clock", "object", 1, "get", "stop", 3);
        // A chained assignment gives both blocks a Chance of 20.
        trap.Chance = clock.Chance = 20;
        Block arrow = Block("Arrow", "object", 1, "toEvent");
        // One exit prefab is shared by all three boards. Its button sits at local (-5.5, -15.5)
        // and carries the message DeleteIt.
        GameObject exit = Asset(null, () =>
        {
            GameObject go = Make.Go("ExitButton");
            Make.Code(Make.Button("Exit", go, -5.5f, -15.5f, "Exit"), message: "DeleteIt");
            return go;
        });
        GameObject taskBoss = Asset(null, () =>
        {
            GameObject go = Make.Pic("Dragon");
            go.AddComponent<EventFX>();
            go.AddComponent<Animation>();
            return go;
        });
        // Each call builds one board prefab. It makes the parts every board shares, then runs
        // more(m) last, so that the caller adds its own blocks, tasks and extras to what is
        // already there.
        System.Func<string, int, System.Action<Match3>, GameObject> board = (name, moveMod, more) => Asset(null, () =>
        {
            GameObject go = Make.Go(name);
            Match3 m = go.AddComponent<Match3>();
            // Every board is 6 by 4.
            m.Size = new Vector2Int(6, 4);
            m.MoveMod = moveMod;
            m.ExitButton = exit;
            // Over the whole view, behind the cells, so that the map under the board takes no clicks.
            m.BackTrans = Make.Collider(Make.Pic("back", go, 0, 0, 3), 18, 10).transform;
            Match3HUDStars hs = Make.Go("Stars", go, -5, 2.5f, -2).AddComponent<Match3HUDStars>();
            // Alpha 0.3 is below the 0.35 that Host.Screen shows, so unlit stars leave no letter
            // there. The same holds for the level and result stars below.
            hs.Star1 = Make.Sprite(Make.Go("Star1", hs.gameObject, -0.5f), "hudstar", 0.3f);
            hs.Star2 = Make.Sprite(Make.Go("Star2", hs.gameObject), "hudstar", 0.3f);
            hs.Star3 = Make.Sprite(Make.Go("Star3", hs.gameObject, 0.5f), "hudstar", 0.3f);
            more(m);
            return go;
        });
        // The order matters to Scenes: Icon1 uses all three boards, Icon2 only the first two.
        Boards = new[]
        {
            board("Board1", 0, m =>
            {
                m.Blocks = new[] { red, green, yellow, resources[0], jelly };
                // Tasks are five red blocks and two Wood, since resources[0] is Wood.
                m.Tasks = new[] { new TaskClass { obj = red.gameObject, num = 5 }, new TaskClass { obj = resources[0].gameObject, num = 2 } };
                m.lockMap = new[] { "w1" };
            }),
            board("Board2", 1, m =>
            {
                m.Blocks = new[] { red, green, yellow, troll, stone, trap, clock, pickaxe };
                // One task on the step picture, with a count of 10.
                m.Tasks = new[] { new TaskClass { obj = step, num = 10 } };
                m.lockMap = new[] { "r" };
                // The text names the (Help1) prefab built above, and Step is set on the component
                // that Make.Code returns.
                Make.Code(m, message: "HelpInit", text: "(Help1)").Step = 1;
            }),
            board("Board3", 0, m =>
            {
                m.Blocks = new[] { red, green, yellow, arrow };
                // Two boss tasks and three green blocks, with the Dragon prefab as TaskBoss.
                m.Tasks = new[] { new TaskClass { obj = boss, num = 2 }, new TaskClass { obj = green.gameObject, num = 3 } };
                m.TaskBoss = taskBoss;
            }),
        };

        // Menus are built after the board pieces.
        Menus();
    }

    static void Menus()
    {
        // Shared by ResultMenu's item list; the other menus make their own slot prefabs.
        GameObject slot = Slot("(Slot)");

        Asset("LevelsMenu", () =>
        {
            GameObject go = Make.Menu("LevelsMenu");
            // A nested prefab built inside LevelsMenu's builder. It carries a Code component with
            // no settings and three faint stars below its centre.
            GameObject level = Asset(null, () =>
            {
                Button b = Make.Button("(Level)");
                b.DontUseContent = true;
                b.gameObject.AddComponent<Code>();
                SubStars s = b.gameObject.AddComponent<SubStars>();
                s.Star1 = Make.Sprite(Make.Go("Star1", b.gameObject, -0.4f, -0.6f, -0.2f), "levelstar", 0.3f);
                s.Star2 = Make.Sprite(Make.Go("Star2", b.gameObject, 0, -0.6f, -0.2f), "levelstar", 0.3f);
                s.Star3 = Make.Sprite(Make.Go("Star3", b.gameObject, 0.4f, -0.6f, -0.2f), "levelstar", 0.3f);
                return b.gameObject;
            });
            // Three cells in a row at scale 2, so the level buttons stand two world units apart.
            MenuList list = Make.List(go, "List", "levels", "button", 3, 1, 0, 1, 2, level);
            list.ForceResizeArray = true;
            list.gameObject.AddComponent<LastSubLevelOptions>();
            // Play sits below the list, with Direction as its child.
            Make.Pic("Direction", Make.Pic("Play", go, 0, -2, -0.5f));
            Make.Close(go, "Close", 6, -3.5f, "escape");
            return go;
        });

        Asset("ResultMenu", () =>
        {
            GameObject go = Make.Menu("ResultMenu");
            ResultTable r = go.AddComponent<ResultTable>();
            go.AddComponent<AudioSource>();
            r.WinClip = new AudioClip("Win");
            r.LoseClip = new AudioClip("Lose");
            r.titleText = Make.Text(go, "", "Title", 0, 3.5f);
            r.expTextMesh = Make.Text(go, "", "EXP", -4, 2);
            r.totalExpTextMesh = Make.Text(go, "", "TotalEXP", -4, 1.5f);
            r.timeTextMesh = Make.Text(go, "", "Gold", -4, 1);
            r.noBonusText = Make.Text(go, "", "NoBonus", 0, -1);
            r.starsTextMesh = Make.Text(go, "", "Stars", 3, 2);
            r.Star1 = Make.Sprite(Make.Go("Star1", go, 2, 1, -0.5f), "resultstar", 0.3f);
            r.Star2 = Make.Sprite(Make.Go("Star2", go, 3, 1, -0.5f), "resultstar", 0.3f);
            r.Star3 = Make.Sprite(Make.Go("Star3", go, 4, 1, -0.5f), "resultstar", 0.3f);
            r.BackForColoring = Make.Sprite(Make.Go("Back", go, 0, 0, 0.2f), "resultback");
            // Four cells at scale 1.5, using the shared slot.
            Make.List(go, "Items", "GetItems", "", 4, 1, 0, -1, 1.5f, slot).ForceResizeArray = true;
            Make.Close(go, "OK", 0, -3.5f, "return");
            return go;
        });

        Asset("TalkMenu", () =>
        {
            GameObject go = Make.Menu("TalkMenu");
            go.AddComponent<Talk>();
            Make.Text(go, "", "Text", 0, 1);
            MenuList choices = Make.List(go, "Choices", "talk", "it", 2, 1, 0, -1, 2, Slot("(Choice)"));
            choices.ForceResizeArray = true;
            Make.Close(go, "OK", 0, -3.5f, "return");
            return go;
        });
        Talk("WinTalkMenu", "");
        Talk("AwardMessage", "New award!");
        // Each cutscene menu passes its own name as the translation key.
        foreach (string cut in new[] { "Cut1", "Cut2", "Cut3", "CutEnd" }) Talk(cut, "", cut);

        Asset("PauseMenu", () =>
        {
            GameObject go = Make.Menu("PauseMenu");
            Make.Close(go, "Continue", 0, -3, "escape");
            // Each bar sits 2 units below the last: SFX at y 1.5, MFX at y -0.5.
            float y = 1.5f;
            foreach (string variable in new[] { "SFX", "MFX" })
            {
                // The bar and its knob are both children of the menu, the bar at x -3 and the knob
                // at x 3 with a 0.6 square collider. Only bar.Knob ties them together.
                Bar2D bar = Make.Go(variable, go, -3, y, -0.5f).AddComponent<Bar2D>();
                bar.GameVariable = variable;
                bar.MaxVariable = 100;
                Make.Pic("Bar", bar.gameObject);
                Make.Text(bar.gameObject, variable, "Text", -1.5f);
                GameObject knob = Make.Pic(variable + "Knob", go, 3, y, -0.6f);
                Make.Collider(knob, 0.6f, 0.6f);
                bar.Knob = knob.AddComponent<Scroll2D>();
                y -= 2;
            }
            return go;
        });

        Asset("ShopMenu", () =>
        {
            GameObject go = Make.Menu("ShopMenu");
            // Seven cells for the seven consumables named in MenuNames; the sell list below
            // likewise has seven cells for the seven resources.
            MenuList buy = Make.List(go, "Buy", "vars", "it", 7, 1, 0, 1.5f, 1.5f, Slot("(BuySlot)", "BuyIt", true));
            buy.MenuNames = Consumables;
            buy.ForceResizeArray = true;
            MenuList sell = Make.List(go, "Sell", "vars", "it", 7, 1, 0, -1.5f, 1.5f, Slot("(SellSlot)", "SellIt", true));
            sell.MenuNames = Resources;
            sell.ForceResizeArray = true;
            Make.Close(go, "Close", 6, -3.5f, "escape");
            return go;
        });

        Asset("WitchMenu", () =>
        {
            GameObject go = Make.Menu("WitchMenu");
            WitchShop w = go.AddComponent<WitchShop>();
            w.butts = new[] { "UseHP", "UseEn", "UseAll" }.Select((n, i) =>
            {
                // The index gives x = (i - 1) * 3, so the three craft buttons sit at -3, 0 and 3.
                // Each shows a child named after the item it crafts.
                Button b = Make.Button("Craft" + (i + 1), go, (i - 1) * 3, 0, "", 2, 2, -0.5f);
                b.PressMyContentMode = "CraftIt";
                b.getTips = true;
                b.AlterContent = Make.Go(n, b.gameObject, 0, 0.3f, -0.1f);
                return b;
            }).ToArray();
            Make.Close(go, "Close", 6, -3.5f, "escape");
            return go;
        });

        Asset("BagMenu", () =>
        {
            GameObject go = Make.Menu("BagMenu");
            // Eight bag cells, 4 by 2, on the left.
            Make.List(go, "Items", "items", "", 4, 2, -4, 0.5f, 1.5f, Slot("(BagSlot)")).isDragable = true;
            // Four cells, 2 by 2, each with its own blank slot named after a container, in the
            // containers' order.
            Make.List(go, "Outfit", "custom", "", 2, 2, 4, 0.5f, 1.5f, new[] { "(Head)", "(Body)", "(Legs)", "(Foots)" }.Select(n => Slot(n)).ToArray()).isDragable = true;
            // The Trash button is marked for discarding.
            Make.Button("Trash", go, 0, -3, "Trash", 1, 1, -0.5f).forDiscard = true;
            Make.Close(go, "Close", 6, -3.5f, "escape");
            return go;
        });
    }
}
