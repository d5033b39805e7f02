/*
 * Builds each scene in code at load time. Register hands the engine one builder per build index,
 * with the tutorial reusing the game builder, and it adds two named resources. BuildGame makes
 * templates under an inactive "prefabs" holder and live objects at the root, then wires the game
 * component on the camera to both. Level maps are written as rows of characters, top row first.
 * Each character picks a tile through the shared index of Tiles and TileColors: LevelGen pieces
 * get a texture of those colours, and hand-laid pieces get tile copies at 0.4 spacing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes as the engine would load them, built in code: 0 the menu, 1 the game and 14 the
/// tutorial (the game scene with game.tutorial on). There is no art: sprites are blank.
/// Prefabs sit under an inactive holder, so they don't run.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Tutorial is registered under index 14 with the same builder as Game, differing only in the
    /// tutorial flag.
    /// </summary>
    public const int Menu = 0, Game = 1, Tutorial = 14;

    // Map characters of the level pieces, the colours LevelGen reads them by, and their tiles.
    const string Tiles = "SE=wvlkpx_";
    /// <summary>
    /// TileColors[i] goes with Tiles[i]. Both hold ten entries in the same order, and TileAt,
    /// Level, Piece and the colour mappings all rely on that pairing, so an entry added to one must
    /// go in the other at the same place.
    /// </summary>
    static readonly Color[] TileColors =
    {
        new Color(1f, 0f, 0f), new Color(0f, 1f, 0f), new Color(0f, 0f, 0f), new Color(0f, 0f, 1f),
        new Color(0f, 1f, 1f), new Color(1f, 0.5f, 0f), new Color(1f, 1f, 0f), new Color(1f, 0f, 1f),
        new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0f, 0.5f),
    };

    /// <summary>
    /// Each scene is registered as a builder, so every load makes its objects anew; the two
    /// resources are made once here and looked up by name.
    /// </summary>
    public static void Register()
    {
        EngineStandIn.AddScene(Menu, "menu", BuildMenu);
        EngineStandIn.AddScene(Game, "game", () => BuildGame(false));
        EngineStandIn.AddScene(Tutorial, "tutorial", () => BuildGame(true));
        var container = new GameObject("SlowTimeContainer");
        // The container's one child, "slowtime1", carries the Image.
        Add<Image>(Make("slowtime1", container.transform));
        EngineStandIn.AddResource("SlowTimeContainer", container);
        var label = new GameObject("SlowTimeNumLabel");
        Add<TextMesh>(label);
        EngineStandIn.AddResource("SlowTimeNumLabel", label);
    }

    /// <summary>
    /// SetParent with false keeps the local transform, and the position set after it always has z
    /// 0; a caller that needs depth, as the game camera does, sets it afterwards.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f, string tag = "Untagged")
    {
        var g = new GameObject(name);
        g.tag = tag;
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0f);
        return g;
    }

    static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

    static SpriteRenderer Sprite(GameObject g)
    {
        var r = Add<SpriteRenderer>(g);
        // Each sprite gets its own material named after its object, not a shared one.
        r.sharedMaterial = new Material((Shader)null) { name = g.name };
        return r;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        // Made with a plain GameObject rather than Make, so the label keeps the default tag and
        // position.
        var t = Add<Text>(new GameObject(name));
        t.transform.SetParent(parent, false);
        t.text = text;
        return t;
    }

    static Button ButtonTo(string name, Transform parent, Action click)
    {
        var b = Add<Button>(new GameObject(name));
        b.transform.SetParent(parent, false);
        // The label child shows the button's name, and that name is what Program's click command
        // looks for.
        Label(name + " label", b.transform, name);
        // A null click adds no listener, so the button can be clicked but does nothing.
        if (click != null) b.onClick.AddListener(() => click());
        return b;
    }

    static void Music()
    {
        // Both the menu and the game build call this, so each scene makes its own music object
        // carrying ddol.
        var music = Make("music");
        Add<AudioSource>(music);
        Add<musicControler>(music).bpm = 40;
        Add<ddol>(music);
    }

    static void BuildMenu()
    {
        // The menu object carries the scripts whose methods the buttons call.
        var menu = Make("menu");
        Add<gameStart>(menu);
        var load = Add<loadScene>(menu);
        var changer = Add<SceneChanger>(menu);
        var unlock = Add<unlocker>(menu);
        var light = Make("light");
        Add<Light>(light);
        var canvas = Make("Canvas");
        Add<Canvas>(canvas);
        var title = Label("title", canvas.transform, "flip and run");
        ButtonTo("play", canvas.transform, () => load.sceneSwap2(1));
        ButtonTo("game", canvas.transform, () => load.sceneSwap(1));
        // Passes true only when the saved "tut" preference is 1; an unset preference reads as 0,
        // which gives false.
        ButtonTo("tutorial", canvas.transform, () => load.tut(PlayerPrefs.GetInt("tut") == 1));
        ButtonTo("link", canvas.transform, () => load.openLink("https://example.com/more-games"));
        ButtonTo("ad", canvas.transform, changer.ShowDefaultAd);
        ButtonTo("scene 1", canvas.transform, () => changer.changeScene(1));
        ButtonTo("continue", canvas.transform, unlock.continueC);
        // The unlock button would open the store, which isn't here: no click reaches onPurchaseComplete.
        var unlockButton = ButtonTo("unlock", canvas.transform, null);
        // unlockLoader is given the unlock button's object, not its Button component.
        Add<unlockLoader>(menu).button = unlockButton.gameObject;
        // The name and the tag together let both Program's GameObject.Find("Main Camera") and
        // Camera.main find it.
        var cam = Make("Main Camera", null, 0f, 0f, "MainCamera");
        Add<Camera>(cam);
        var colors = Add<CameraColor>(cam);
        colors.color1 = new Color(0.3f, 0.5f, 0.7f);
        // The title text is the only other object CameraColor is given.
        colors.others = new[] { title };
        colors.light = light;
        colors.colorTime = 3f;
        Music();
    }

    static void BuildGame(bool tutorialScene)
    {
        var prefabs = Make("prefabs");
        // Anything parented under this inactive holder is a template: it exists in the scene but
        // does not run.
        prefabs.SetActive(false);
        Transform p = prefabs.transform;

        // The runner is made before the camera, so its Start runs first and the level's time scale,
        // which game.Start sets, stands.
        var checkpointObject = Make("checkpoint");
        Add<checkpoint>(checkpointObject);
        var woosh = Make("woosh");
        Add<AudioSource>(woosh);
        var bubble = Make("bubble");
        Add<AudioSource>(bubble);
        var background = Make("Background");
        var canvas1 = Make("Canvas1");
        var dead = Make("dead", p);
        Add<ParticleSystem>(dead);
        // Two runners built alike: this live one at the scene root, and a copy under the prefab
        // holder that becomes g.runnerPrefab.
        var runnerObject = Runner("runner", null, checkpointObject, woosh, bubble, canvas1, dead);
        var runnerPrefab = Runner("runner", p, checkpointObject, woosh, bubble, canvas1, dead);
        var cam = Make("Main Camera", null, 0f, 0f, "MainCamera");
        // Set after Make, since Make always puts z at 0.
        cam.transform.localPosition = new Vector3(0f, 0f, -10f);
        Add<Camera>(cam);
        Add<AudioSource>(cam).volume = 0f;
        var g = Add<game>(cam);
        var tut = Add<tutorial>(cam);
        // Both runners report to the same game component.
        runnerObject.GetComponent<runner>().manager = g;
        runnerPrefab.GetComponent<runner>().manager = g;
        g.tutorial = tutorialScene;
        g.color1 = new Color(0.2f, 0.3f, 0.5f);
        g.color2 = new Color(0.9f, 0.9f, 0.8f);
        g.levelColors = new[] { new Color(0.2f, 0.3f, 0.5f), new Color(0.5f, 0.2f, 0.3f), new Color(0.2f, 0.5f, 0.3f), new Color(0.4f, 0.4f, 0.1f) };
        g.initAmt = 3;
        g.jumpForce = 300f;
        g.translate = 1.2f;
        g.width = 0.4f;
        g.despawnPoint = -20f;
        g.spawnPoint = 30f;
        g.speed = 4f;
        g.dback = 0.05f;
        // The camera target is the live runner's "cameracenter" child, which Runner makes at the
        // runner's origin.
        g.target = runnerObject.transform.Find("cameracenter");
        g.fadeSpeedIn = 1f;
        g.fadeSpeedOut = 1f;
        g.maxvol = 0.5f;
        g.paraScale = 0.1f;
        g.colorTime = 1f;
        g.powerZ = -12f;
        g.imGey = new Color(0.5f, 0.5f, 0.5f, 0.6f);
        g.imGey2 = new Color(0.3f, 0.3f, 0.3f, 0.7f);
        // Four empty slots.
        g.sequence = new GameObject[4];

        Add<Canvas>(canvas1);
        var ui = Add<uicontrol>(canvas1);
        ui.lives = Label("lives", canvas1.transform);
        ui.coins = Label("coins", canvas1.transform);
        ui.dist = Label("distance", canvas1.transform);
        ui.lvl = Label("level", canvas1.transform);
        ui.lvl2 = Label("next level", canvas1.transform);
        ui.gauge = Add<Image>(new GameObject("gauge"));
        ui.gauge.transform.SetParent(canvas1.transform, false);
        ui.offset = 0.1f;
        // Starts disabled, so Show leaves it out until something enables it.
        Label("lvlcomplete", canvas1.transform, "level complete").enabled = false;
        ButtonTo("leave", canvas1.transform, ui.leave);
        var overlay = Add<Image>(new GameObject("overlay"));
        overlay.transform.SetParent(canvas1.transform, false);
        // Fully transparent at first; ImageFade raises its alpha, and the levelEnder on the finish
        // gets this same Image.
        overlay.color = Color.clear;
        Add<ImageFade>(overlay.gameObject);

        var panel = Make("tutPanel", canvas1.transform);
        // The panel and its dots start hidden; the two arrows are children of the camera, 2 above
        // and 2 below it.
        panel.SetActive(false);
        tut.tutPanel = panel;
        tut.dot = Add<Image>(Make("dot", panel.transform)).gameObject;
        tut.dot1 = Add<Image>(Make("dot1", panel.transform)).gameObject;
        tut.upArrow = Sprite(Make("upArrow", cam.transform, 0f, 2f)).gameObject;
        tut.downArrow = Sprite(Make("downArrow", cam.transform, 0f, -2f)).gameObject;

        // The end-screen container sits at x -100, away from the play area.
        Add<AdsManager>(Make("GameManager")).container = Make("container", null, -100f);
        g.sun = Make("sun");
        Add<Animator>(g.sun);
        g.moon = Make("moon");
        Add<Animator>(g.moon);
        foreach (var name in new[] { "firework", "firework2" })
            Add<ParticleSystem>(Make("sparks", Make(name).transform));
        Make("distance object");
        Sprite(Make("grad", cam.transform));
        Sprite(Make("grad1", cam.transform));
        g.ps = Make("ps");

        // The particle effects and sounds that coins copy, and the scene's own coin they copy from.
        var spec = Make("spec");
        Add<ParticleSystem>(spec);
        Add<ParticleSystemRenderer>(spec);
        var norm = Make("norm");
        Add<ParticleSystem>(norm);
        Add<ParticleSystemRenderer>(norm);
        Sprite(norm);
        foreach (var name in new[] { "coin1", "coin2", "powerup" })
            Add<AudioSource>(Make(name));
        // The scene's own coin, named "coin", is parked at y -200; only it gets the power and life
        // colours.
        var templateCoin = Coin("coin", null);
        templateCoin.transform.localPosition = new Vector3(0f, -200f, 0f);
        templateCoin.GetComponent<coin>().powerColor = new Color(1f, 0.2f, 0.2f);
        templateCoin.GetComponent<coin>().lifeColor = new Color(0.2f, 1f, 0.2f);
        // The coin template is a "goldcoin" under the inactive holder.
        g.coin = Coin("goldcoin", p);
        var coins = Make("coins", p);
        for (int i = 0; i < 3; i++)
            Coin("goldcoin", coins.transform).transform.localPosition = new Vector3(2f + 0.8f * i, 1.2f, 0f);

        Music();

        // Tiles and level pieces.
        var tiles = new GameObject[Tiles.Length];
        // Each slot matches the character at the same place in Tiles: S floor start, E floor end,
        // = floor, w wall, v spikes, l lava, k checkp, p slowmo, x smoke, _ platform.
        tiles[0] = Tile("floor start", p, "Player", true);
        // The marker is the start tile's first child, which Piece reads with GetChild(0) for
        // seq.start; the end tile's marker serves seq.end.
        Make("marker", tiles[0].transform);
        tiles[1] = Tile("floor end", p, "Player", true);
        Make("marker", tiles[1].transform);
        tiles[2] = Tile("floor", p, "Player", true);
        tiles[3] = Tile("wall", p, "lvl", true);
        var wall = Add<deathwall>(tiles[3]);
        // Only the wall's deathwall has wall and up set; the spikes keep the defaults.
        wall.wall = true;
        wall.up = true;
        tiles[4] = Tile("spikes", p, "lvl", true);
        Add<deathwall>(tiles[4]);
        tiles[5] = Tile("lava", p, "lava", false);
        tiles[6] = Tile("checkp", p, "checkp", false);
        tiles[7] = Tile("slowmo", p, "Untagged", false);
        Add<PowerUp>(tiles[7]);
        tiles[8] = Tile("smoke", p, "smok", false);
        tiles[9] = Tile("platform", p, "platform", true);
        // Layer 8 is set on this tile and on no other object made here.
        tiles[9].layer = 8;
        // mappings[i] ties TileColors[i] to tiles[i], the pairing LevelGen gets as colorMappings.
        var mappings = new ColToPrefab[Tiles.Length];
        for (int i = 0; i < Tiles.Length; i++)
            mappings[i] = new ColToPrefab { color = TileColors[i], prefab = tiles[i] };

        // Indexes run 0 to 3 with difficulties 0, 0, 0 and 1. Every piece floors its bottom row
        // with S, = and E, and '.' is not in Tiles, so it becomes a clear pixel.
        g.lvlload = new[]
        {
            Level("start", p, 0, 0, null, mappings, "S==================E"),
            Level("lvl (0)", p, 1, 0, coins, mappings, ".....k......p.......", "..........w.........", "S==================E"),
            Level("lvl (1)", p, 2, 0, coins, mappings, "...............x....", "........ll..........", "S==================E"),
            Level("lvl (2)", p, 3, 1, null, mappings, "......._____........", "....................", "S=====vvvvv========E"),
        };
        // The end and tutorial pieces are laid out with tile copies instead of a LevelGen map.
        g.end = Piece("end", p, tiles, "S==================E");
        // At 0.4 spacing, the finish at (6.4, 0.4) sits at column 16, row 1 of the end piece.
        var finish = Make("finish", g.end.transform, 6.4f, 0.4f);
        Add<BoxCollider2D>(finish);
        Add<levelEnder>(finish).img = overlay;
        g.tutBlock = Piece("tutBlock", p, tiles, "..........w.........", "S==================E");
        g.runnerPrefab = runnerPrefab;
        g.endScreen = EndScreen(p);
        // Two background sets, both tied to this camera.
        g.bag = new[] { Bag("bag0", p, cam), Bag("bag1", p, cam) };

        var parallax = Add<Parallaxing>(background);
        parallax.backgrounds = new[] { Make("mountains", background.transform).transform, Make("trees", background.transform).transform };
        // The mountains at z 2 stand behind the trees at z 1.
        parallax.backgrounds[0].localPosition = new Vector3(0f, 0f, 2f);
        parallax.backgrounds[1].localPosition = new Vector3(0f, 0f, 1f);
    }

    static GameObject Runner(string name, Transform parent, GameObject cp, GameObject woosh, GameObject bubble, GameObject canvas1, GameObject dead)
    {
        // Tagged "Player", like the floor tiles.
        var r = Make(name, parent, 0f, 0f, "Player");
        Add<Rigidbody2D>(r);
        Sprite(r);
        Add<Animator>(r);
        Add<AudioSource>(r).volume = 0.3f;
        Add<BoxCollider2D>(r);
        Make("cameracenter", r.transform);
        var parts = Make("parts", r.transform);
        // main is a view onto the system, so setting startSize through this copy reaches the
        // particle system.
        var main = Add<ParticleSystem>(parts).main;
        main.startSize = 0.1f;
        Add<ParticleSystemRenderer>(parts).trailMaterial = new Material((Shader)null) { name = "trail" };
        var colorParticles = Add<ColorParticles>(parts);
        colorParticles.mod = 2f;
        colorParticles.max = 0.5f;
        colorParticles.oFs = 1f;
        var run = Add<runner>(r);
        run.checkpoint = cp;
        run.woosh = woosh;
        run.bubble = bubble;
        run.canvas = canvas1;
        run.parts = parts;
        run.deadPart = dead;
        run.jumpTime = 0.5f;
        run.wooshCoeficient = 1f;
        run.wooshGood = 0.02f;
        run.bubbleCo = 1f;
        run.bubbleG = 0.02f;
        return r;
    }

    static GameObject Coin(string name, Transform parent)
    {
        var c = Make(name, parent);
        c.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
        Add<coin>(c);
        Sprite(c);
        Add<CircleCollider2D>(c);
        return c;
    }

    static GameObject Tile(string name, Transform parent, string tag, bool solid)
    {
        var t = Make(name, parent, 0f, 0f, tag);
        // The 0.4 scale matches the 0.4 spacing Piece uses between tiles.
        t.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
        Sprite(t);
        // Solid tiles get a box collider, the others a circle collider.
        if (solid) Add<BoxCollider2D>(t);
        else Add<CircleCollider2D>(t);
        return t;
    }

    /// <summary>A piece that LevelGen builds from its map; rows are given top first.</summary>
    static GameObject Level(string name, Transform parent, int index, int difficulty, GameObject coins, ColToPrefab[] mappings, params string[] rows)
    {
        // Parked at y -100.
        var piece = Make(name, parent, 0f, -100f);
        // The texture is as wide as the first row and as tall as the row count; every row is read
        // up to the first row's length, so a shorter row would throw.
        var map = new Texture2D(rows[0].Length, rows.Length);
        for (int y = 0; y < rows.Length; y++)
            for (int x = 0; x < rows[0].Length; x++)
            {
                // TileAt flips the rows so that y counts from the bottom; with three rows, y 0
                // reads rows[2], the floor row.
                int k = TileAt(rows, x, y);
                // A character not in Tiles gives a clear pixel; any other gives the colour of its
                // tile.
                map.SetPixel(x, y, k < 0 ? Color.clear : TileColors[k]);
            }
        var gen = Add<LevelGen>(piece);
        gen.map = map;
        gen.index = index;
        gen.difficulty = difficulty;
        gen.coins = coins;
        gen.colorMappings = mappings;
        AddSequence(piece, rows);
        return piece;
    }

    /// <summary>The tile index at (x, y) of a map given top row first, counting y from the bottom; -1 for none.</summary>
    static int TileAt(string[] rows, int x, int y) => Tiles.IndexOf(rows[rows.Length - 1 - y][x]);

    static Sequence AddSequence(GameObject piece, string[] rows)
    {
        var seq = Add<Sequence>(piece);
        // length is the piece's width in columns, 20 for every piece here.
        seq.length = rows[0].Length;
        seq.rigRev = 1f;
        return seq;
    }

    /// <summary>A piece laid out by hand, as the end and tutorial pieces are in the scene.</summary>
    static GameObject Piece(string name, Transform parent, GameObject[] tiles, params string[] rows)
    {
        var piece = Make(name, parent);
        var seq = AddSequence(piece, rows);
        for (int y = 0; y < rows.Length; y++)
            for (int x = 0; x < rows[0].Length; x++)
            {
                int k = TileAt(rows, x, y);
                if (k < 0) continue;
                // For example, column 19 of the floor row lands at (7.6, 0) inside the piece.
                var tile = UnityEngine.Object.Instantiate(tiles[k], piece.transform);
                tile.transform.localPosition = new Vector3(x * 0.4f, y * 0.4f, 0f);
                // Only the first child of a start or end tile, the marker, is used; a map with
                // several S or E keeps the last one found.
                if (k == 0) seq.start = tile.transform.GetChild(0).gameObject;
                if (k == 1) seq.end = tile.transform.GetChild(0).gameObject;
            }
        return piece;
    }

    static GameObject EndScreen(Transform parent)
    {
        // The end screen is a template under the holder, with its own unlocker behind its continue
        // button.
        var screen = Make("endScreen", parent);
        Add<Canvas>(screen);
        var ui = Add<DeathUI>(screen);
        ui.distText = Label("run distance", screen.transform).gameObject;
        ui.highscoreText = Label("highscore", screen.transform).gameObject;
        var unlock = Add<unlocker>(screen);
        ButtonTo("continue", screen.transform, unlock.continueC);
        return screen;
    }

    /// <summary>A background set: sky and ground follow the game's colours, clouds wrap, hills recycle.</summary>
    static GameObject Bag(string name, Transform parent, GameObject cam)
    {
        var bag = Make(name, parent);
        var sky = Add<colorize>(Sprite(Make("sky", bag.transform)).gameObject);
        sky.target = cam;
        // Only the sky is inverted; the ground keeps the plain setting.
        sky.inverted = true;
        Add<colorize>(Sprite(Make("ground", bag.transform, 0f, -4f)).gameObject).target = cam;
        var clouds = Add<cloudUI>(Sprite(Make("clouds", bag.transform, 0f, 3f)).gameObject);
        // The clouds move at -0.5 between a spawn point of 20 and a despawn point of -20.
        clouds.speed = -0.5f;
        clouds.despawn = -20f;
        clouds.spawn = 20f;
        var hill = Make("hill", bag.transform, 0f, -3f);
        hill.transform.localScale = new Vector3(4f, 2f, 1f);
        Sprite(hill);
        Add<layer>(hill).speed = 1f;
        var hills = Add<foremidground>(Make("hills", bag.transform));
        // The hill made above is the template the hills use, with a length of 5.
        hills.hill = hill;
        hills.length = 5;
        var stars = Make("stars", bag.transform);
        Add<ParticleSystem>(stars);
        Add<backgroundParticles>(stars);
        var far = Add<layer>(Sprite(Make("far clouds", bag.transform, 0f, 4f)).gameObject);
        far.speed = 0.2f;
        // The cloud flag is set only on the far clouds.
        far.cloud = true;
        return bag;
    }
}
