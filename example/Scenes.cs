// The scenes: one builder per scene that the game loads by name, creating what the scene file
// would hold (objects named and tagged as the scripts find them, the scripts with their inspector
// values, prefabs, colliders, cameras and buttons). Art is a blank placeholder: sprite names only.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    // The sprite collection: names only, no pictures.
    static readonly tk2dSpriteCollectionData Art = new tk2dSpriteCollectionData((
        "bg title2 title2_lite play_but ring plate_ring start_but options_but about_but about_panel buy_but exit_but "
        + "dashboard_but back_but options_panel sound_on_but sound_on_but_press sound_off_but sound_off_but_press music_on_but "
        + "music_on_but_press music_off_but music_off_but_press map_icon lock_icon map_border award easy_but easy_but_press "
        + "medium_but medium_but_press hard_but hard_but_press highscore_but map panel button cursor2 cursor4 tower_gun "
        + "tower_rocket tower_howitzer bullet rocket shell black1 black2 black3 blood1 blood2 blood_explosion1 blood_explosion2 "
        + "black_explosion1 black_explosion2 progress_border Soldier01 Soldier_armored01 jeep01 truck01 Bron01 tank_light01 "
        + "tank_medium01 tank_heavy01 meccha0000 meccha_strong0000 air101 air102 air103 air104 air105 Bron_boss01 tank_boss01 "
        + "meccha_boss0000 dot").Split(' '));

    /// <summary>
    /// Host.LoadScene finds the builders by these names, so Register must run before the first
    /// LoadScene. Level scenes are registered as "GameScene Level 1" to "GameScene Level 10".
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("SplashScene", Splash);
        Host.RegisterScene("MenuScene", Menu);
        Host.RegisterScene("LevelScene", Levels);
        Host.RegisterScene("LoadScene", Loading);
        for (int n = 1; n <= 10; n++)
        {
            // The for-loop variable is shared by every iteration. Without this copy each lambda
            // would see n after the loop, 11.
            int level = n;
            Host.RegisterScene("GameScene Level " + n, () => Game(level));
        }
        Host.RegisterScene("EffectsDemo", EffectsDemo);
    }

    // ---- helpers ----

    static GameObject Obj(string name, float x, float y, float z = 0, Transform parent = null, string tag = null)
    {
        // The tag is set only when given. The position is applied after parenting, so x, y and z
        // are local to the parent, or world coordinates when there is none.
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// The optional setter runs right after AddComponent, before the component is returned to the
    /// caller.
    /// </summary>
    static T Add<T>(GameObject go, Action<T> set = null) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    // A script of the game by its class name (for the ones that are not public).
    static Component AddScript(GameObject go, string type) =>
        (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(typeof(level1).Assembly.GetType(type)).Invoke(go, null);

    static tk2dSprite Sprite(GameObject go, string sprite)
    {
        // The collection is assigned in the setter first, because the name lookup on the next line
        // runs against Art.
        tk2dSprite s = Add<tk2dSprite>(go, c => c.collection = Art);
        s.spriteId = s.GetSpriteIdByName(sprite);
        return s;
    }

    /// <summary>
    /// Commit is called after the text is set, so the mesh is rebuilt with it.
    /// </summary>
    static tk2dTextMesh Label(string name, string text, float x, float y, float z, Transform parent) =>
        Add<tk2dTextMesh>(Obj(name, x, y, z, parent), l => { l.text = text; l.Commit(); });

    /// <summary>
    /// Depth is 0, so the box is a flat rectangle facing the camera.
    /// </summary>
    static BoxCollider Box(GameObject go, float w, float h) => Add<BoxCollider>(go, b => b.size = new Vector3(w, h, 0));

    // A tk2dButton wired to a ButtonClick handler of the target.
    static GameObject Button(string name, string sprite, float x, float y, float z, Transform parent, GameObject target,
        string message, float w = 3f, float h = 1.5f)
    {
        // The sprite shows the button, the box collider takes the mouse hit, and tk2dButton sends
        // messageName to targetObject on a click. The default 3 by 1.5 box suits scenes with an
        // orthographic size of 10.
        GameObject go = Obj(name, x, y, z, parent);
        Sprite(go, sprite);
        Box(go, w, h);
        Add<tk2dButton>(go, b =>
        {
            b.targetObject = target;
            b.messageName = message;
            b.buttonUpSprite = sprite;
        });
        return go;
    }

    static AudioClip Clip(string name, float length = 1f) => new AudioClip(name, length);

    static GameObject Camera2D(float size, float x = 0, float y = 0, Transform parent = null)
    {
        // The MainCamera tag is what Camera.main finds, which Commands.Click projects through. At
        // z -10 it sits in front of everything built at z 5 or less.
        GameObject go = Obj("Main Camera", x, y, -10, parent, "MainCamera");
        Add<Camera>(go, c => c.orthographicSize = size);
        Add<AudioListener>(go);
        // This first AudioSource stays empty. Music adds a second one to the same camera.
        Add<AudioSource>(go);
        return go;
    }

    // The music: the camera's second audio source, playing from the start.
    static void Music(GameObject camera)
    {
        // The 120-second looped clip starts playing while the scene is still being built.
        Add<AudioSource>(camera, a => { a.clip = Clip("music", 120f); a.loop = true; }).Play();
    }

    /// <summary>
    /// Each call builds a new DataManager object, tagged DataManager, and registers it as a prefab.
    /// Every scene that needs one gets its own.
    /// </summary>
    static GameObject DataManagerPrefab() => Host.Prefab(Add<DataManager>(Obj("DataManager", 0, 0, 0, null, "DataManager")).gameObject);

    static void OpenFeint() => Add<OpenFeintController>(Obj("OpenFeint", 0, 0));

    static GameObject Background(float z = 5) => Sprite(Obj("BG", 0, 0, z), "bg").gameObject;

    // ---- SplashScene ----

    static void Splash()
    {
        // A tk2d camera: one world unit a pixel.
        GameObject cam = Camera2D(10);
        // Added by type name through reflection because Ortho2dCamera is not public.
        AddScript(cam, "Ortho2dCamera");
        Background();
        // Splash's play button sends ButtonClick to this object.
        GameObject splash = Add<SplashScene>(Obj("SplashScene", 0, 0)).gameObject;
        Sprite(Obj("Title2", 0, 120), "title2");
        Sprite(Obj("Title2_Lite", 0, 120), "title2_lite");
        // The box is 200 by 80 because units are pixels in this scene. The default 3 by 1.5 would
        // be a few pixels wide.
        Button("Play_Button", "play_but", 0, -150, 0, null, splash, "ButtonClick", 200, 80);
        OpenFeint();
    }

    // ---- MenuScene ----

    static void Menu()
    {
        // The camera is a child of the rig, so MoveCamera moves the view by moving the rig.
        GameObject rig = Add<MoveCamera>(Obj("CameraRig", 0, 0)).gameObject;
        GameObject cam = Camera2D(10, 0, 0, rig.transform);
        Music(cam);
        Background();
        GameObject menu = Add<MenuScene>(Obj("Menu", 0, 0), m =>
        {
            m.DataManagerPrefab = DataManagerPrefab();
            m.SOUND_BUTTON = Clip("button");
        }).gameObject;
        // The plate at z 0.5 sits behind the ring at z 0.4, since smaller z is nearer the camera
        // at -10.
        Sprite(Obj("PlateRing", -8, 2, 0.5f, menu.transform), "plate_ring");
        Sprite(Obj("Ring", -8, 2, 0.4f, menu.transform), "ring");
        // Each entry is "object handler sprite". "Start_Button StartGame start_but" makes a button
        // sending ButtonClick_StartGame with the start_but sprite.
        string[] buttons = { "Start_Button StartGame start_but", "Options_Button Options options_but", "About_Button About about_but",
            "Dashboard_Button OpenDashboard dashboard_but", "Buy_Button Buy buy_but", "Exit_Button ExitGame exit_but" };
        for (int i = 0; i < buttons.Length; i++)
        {
            string[] b = buttons[i].Split(' ');
            // Buttons stack at x 6, 2.4 apart downwards: y = 6, 3.6, 1.2, -1.2, -3.6, -6.
            Button(b[0], b[2], 6, 6 - 2.4f * i, 0, menu.transform, menu, "ButtonClick_" + b[1]);
        }
        // Tagged About and placed at z 1, behind the menu buttons at z 0.
        Sprite(Obj("AboutPanel", 0, 0, 1, null, "About"), "about_panel");
        // Options sit at y -18, below the view of a camera at y 0 with size 10, until the view
        // moves there.
        GameObject options = Obj("OptionsMenu", 0, -18);
        Sprite(Obj("OptionsPanel", 0, 0, 0.5f, options.transform), "options_panel");
        Button("Sound_Button", "sound_on_but", 0, 3, 0, options.transform, menu, "ButtonClick_Sound");
        Button("Music_Button", "music_on_but", 0, 0, 0, options.transform, menu, "ButtonClick_Music");
        Button("Back_Button", "back_but", 0, -4, 0, options.transform, menu, "ButtonClick_Back");
        OpenFeint();
    }

    // ---- LevelScene ----

    static void Levels()
    {
        GameObject cam = Camera2D(10);
        Music(cam);
        Background();
        GameObject root = Obj("LevelsRoot", 0, 0);
        GameObject list = Add<LevelScene>(Obj("LevelList", 0, 0, 0, root.transform), l =>
        {
            l.DataManagerPrefab = DataManagerPrefab();
            l.SOUND_BUTTON = Clip("button");
            // Acceleration is set in the same setter that supplies the prefab and click sound.
            l.Acceleration = 0.05f;
        }).gameObject;
        for (int i = 1; i <= 10; i++)
        {
            // The format pads to two digits: level 1 gives "01", so the objects are Level01_Button
            // to Level10_Button.
            string n = i.ToString("00");
            // Icons run 18 units apart along x, from 0 to 162. They are children of LevelList, so
            // moving the list moves them all.
            GameObject level = Obj("Level" + n + "_Button", (i - 1) * 18, 1, 0, list.transform);
            Sprite(level, "map_icon");
            Box(level, 10, 8);
            Sprite(Obj("SpriteIcon" + n, 0, 0, -0.1f, level.transform), "map_border");
            // Labels start empty and are children of the level icon at z -0.1, just in front of
            // it.
            Label("labelHighScore" + n, "", 0, -4, -0.1f, level.transform);
            GameObject award = Obj("SpriteAward" + n, 3, 3, -0.2f, level.transform);
            Sprite(award, "award");
            Label("labelAward" + n, "", 0, 0, -0.1f, award.transform);
        }
        // The fourth word is the x position. All five buttons share y -7.
        string[] buttons = { "Easy_Button Easy easy_but -9", "Medium_Button Medium medium_but -5", "Hard_Button Hard hard_but -1",
            "HighScore_Button HighScore highscore_but 3", "Play_Button PlayGame play_but 8" };
        foreach (string[] b in buttons.Select(s => s.Split(' ')))
        {
            // These buttons have no parent, so they stay put while LevelList and its icons move.
            Button(b[0], b[2], float.Parse(b[3]), -7, 0, null, list, "ButtonClick_" + b[1]);
        }
        Button("Exit_Button", "exit_but", -12, 8, 0, null, list, "ButtonClick_ExitGame");
        OpenFeint();
    }

    // ---- LoadScene ----

    static void Loading()
    {
        Camera2D(10);
        Background();
        Label("labelInfo", "", 0, 0, 0, null);
        // The label above exists before LoadScene is added, so a script looking it up by name
        // finds it.
        Add<LoadScene>(Obj("LoadScene", 0, 0), l => l.DataManagerPrefab = DataManagerPrefab());
    }

    // ---- GameScene Level N ----

    static void Game(int level)
    {
        // The camera is centred on the map, which spans 0 to 64 by 0 to 48 around its centre at
        // 32, 24.
        GameObject cam = Camera2D(10, 32, 24);
        Music(cam);
        Add<DragObject>(cam);
        Add<DragObjectZoom>(cam);
        Add<AutoResizePanel>(cam);
        Add<DrawRadius>(cam, d => d.mat = new Material("radius"));
        Add<Radar>(cam, r =>
        {
            // Radar centres on the MainCamera tag. Its two blip sets track the tags UnitPrefab and
            // Tower give their objects.
            r.radarCenterTag = "MainCamera";
            r.radarCenterActive = true;
            r.radarBlip1Active = true;
            r.radarBlip1Tag = "UnitEnemy";
            r.radarBlip2Active = true;
            r.radarBlip2Tag = "Tower";
        });
        // HUD pieces are children of the camera, so they follow it when it is dragged or zoomed.
        Transform hud = cam.transform;

        GameObject up = Obj("UpPanel", 0, 0, 1.1f, hud);
        Sprite(up, "panel");
        Add<PanelAutoResize>(up);
        // Each panel collider is tagged CollisionPanel and sits 0.6 in front of its panel.
        Box(Obj("ColliderUpPanel", 0, 0, -0.6f, up.transform, "CollisionPanel"), 30, 1.8f);
        foreach (string n in new[] { "Label_Health", "Label_Info", "Label_Money", "Label_Wave" }) Label(n, "", 0, 0, 0, hud);

        GameObject down = Obj("downBorder", 0, 0, 1.1f, hud);
        Sprite(down, "panel");
        Box(Obj("ColliderDownPanel", 0, 0, -0.6f, down.transform, "CollisionPanel"), 30, 1.8f);
        foreach (string n in new[] { "MachineGun", "RocketLauncher", "Nitrogen", "Lightning", "Flamethrower", "Howitzer" })
        {
            Sprite(Obj("Button_" + n, 0, 0, 0, hud), "button");
            Label("label_" + n, "", 0, 0, 0, hud);
        }
        // FPS must exist and be active before the GameObject.Find calls below. FPSLabel is found
        // the same way once Label has made it.
        Add<DownMenuButtonsAutoResize>(Obj("FPS", 0, -8, 0.5f, hud));
        Label("FPSLabel", "", 0, 0, 0, GameObject.Find("FPS").transform);
        Add<FramesPerSecond>(GameObject.Find("FPSLabel"));

        GameObject settings = Obj("SettingPanelGroup", 0, 0, 0, hud);
        SettingPanel settingPanel = Add<SettingPanel>(settings);
        Sprite(Obj("SettingPanel", 0, 0, 0, settings.transform), "panel");
        foreach (string n in new[] { "Music_Button", "Sound_Button" }) Sprite(Obj(n, 0, 0, 0, settings.transform), "button");
        foreach (string n in new[] { "labelExitGame", "labelRestartLevel", "labelResumeGame", "labelMusic", "labelSound" })
        {
            // Substring(5) drops the "label" prefix for the shown text: "labelExitGame" shows
            // "ExitGame".
            Label(n, n.Substring(5), 0, 0, 0, settings.transform);
        }

        GameObject right = Obj("RightPanelGroup", 0, 0, 0, hud);
        RightPanel rightPanel = Add<RightPanel>(right);
        foreach (string n in new[] { "RightBackground", "Button_Nearest", "Button_Sale", "Button_Strong", "Button_Upgrade",
            "Button_Weak", "Plate", "progressUpgrade", "progressUpgradeBorder" })
        {
            Sprite(Obj(n, 0, 0, 0, right.transform), "button");
        }
        foreach (string n in new[] { "labelTowerInfo", "labelTowerName", "labelNearest", "labelSale", "labelStrong", "labelUpgrade", "labelWeak" })
        {
            Label(n, "", 0, 0, 0, right.transform);
        }
        // RightBackground is found by name, so this line must follow the loop that creates it.
        Box(Obj("ColliderRightPanel", 0, 0, -0.6f, GameObject.Find("RightBackground").transform, "CollisionPanel"), 6.8f, 20f);

        // The 64 by 48 box covers the whole map for clicks.
        GameObject map = Obj("Map", 32, 24, 0);
        Sprite(map, "map");
        Box(map, 64, 48);
        Add<DrawPath>(Obj("Path", 0, 0));

        // The engine comes after the panels it hides and before the arrows that read its lanes.
        GameObject engine = Obj("Engine", 0, 0, 0, null, "Engine");
        Add<LevelData>(engine);
        // The script for level 3 is the class "level3", added by name through reflection.
        Component levelScript = AddScript(engine, "level" + level);
        Type levelType = levelScript.GetType();
        // CountPathLevel is a constant, so its value comes from GetRawConstantValue, not GetValue
        // on the instance.
        int routes = (int)levelType.GetField("CountPathLevel").GetRawConstantValue();
        for (int r = 0; r < routes; r++)
        {
            // Each route has four lanes, stored in fields named like iPoints0Path1 to
            // iPoints0Path4 for route 0.
            for (int k = 1; k <= 4; k++) levelType.GetField("iPoints" + r + "Path" + k).SetValue(levelScript, Lane(r, k));
        }
        // One sprite effect prefab is shared by all explosions. The detonators are five separate
        // prefabs.
        GameObject explosionEffect = SpriteEffectPrefab();
        Add<Explosion>(engine, e =>
        {
            e.SpriteEffectPrefab = explosionEffect;
            e.explosionPrefab = Enumerable.Range(0, 5).Select(i => DetonatorPrefab()).ToArray();
            e.bloodPrefab = new[] { BloodPrefab("blood1"), BloodPrefab("blood2") };
        });
        Add<gameEngine>(engine, g =>
        {
            // gameEngine gets its own DataManager prefab and direct references to the two panels
            // built above.
            g.DataManagerPrefab = DataManagerPrefab();
            g.unitEnemyPrefab = UnitPrefab();
            g.rightPanel = rightPanel;
            g.settingPanel = settingPanel;
        });
        // These buttons target the Engine object, so their messages reach the scripts on it.
        // Button_Wave is a plain sprite with no tk2dButton.
        Button("Button_Options", "options_but", 0, 0, 0, hud, engine, "ButtonClick_Options");
        Button("Button_Speed", "button", 0, 0, 0, hud, engine, "ButtonClick_Speed");
        Button("Button_Pause", "button", 0, 0, 0, hud, engine, "ButtonClick_Pause");
        Sprite(Obj("Button_Wave", 0, 0, 0, hud), "button");
        // The three game-menu buttons are children of the settings group, so they move and hide
        // with it.
        Button("ButtonExitGame", "button", 0, 0, 0, settings.transform, engine, "ButtonClick_ExitGame");
        Button("ButtonRestartLevel", "button", 0, 0, 0, settings.transform, engine, "ButtonClick_RestartLevel");
        Button("ButtonResumeGame", "button", 0, 0, 0, settings.transform, engine, "ButtonClick_ResumeGame");

        // The scene's towers: machine guns and rocket launchers where the lanes meet, a howitzer
        // from level 5 on.
        Tower(engine, "Tower1", 30, 26, 101, "tower_gun", "bullet", 24, 0, 200, 1, 320, 4);
        Tower(engine, "Tower2", 34, 22, 102, "tower_rocket", "rocket", 16, 60, 600, 100, 400, 15);
        Tower(engine, "Tower3", 24, 27, 101, "tower_gun", "bullet", 24, 0, 200, 1, 320, 4);
        Tower(engine, "Tower4", 40, 23, 102, "tower_rocket", "rocket", 16, 60, 600, 100, 400, 15);
        // Levels 1 to 4 get four towers; levels 5 to 10 get five.
        if (level >= 5) Tower(engine, "Tower5", 28, 20, 106, "tower_howitzer", "shell", 14, 80, 800, 100, 500, 40);

        for (int r = 0; r < routes; r++)
        {
            // This copy gives each setter lambda its own route number rather than the shared loop
            // variable.
            int route = r;
            // At z -9 the arrows are nearer the camera than every other game object.
            Sprite(Obj("Arrow" + r, 0, 0, -9), "cursor2");
            Add<DrawCursorPath>(GameObject.Find("Arrow" + r), a => a.PathNumber = route);
        }
        OpenFeint();
    }

    // Lane k of route r: control points in the 1024 x 768 screen of the level editor, entering on
    // the left and leaving on the right.
    static int[] Lane(int route, int lane)
    {
        // Lanes sit 10 apart, from -15 to +15 around the route's line. Routes sit 160 apart. Route
        // 0, lane 1: off = -15 and y0 = 150, giving points (-20,135) (250,135) (497,369) (780,185)
        // (1044,369).
        int off = (lane - 1) * 10 - 15, y0 = 150 + route * 160;
        // x runs from -20 to 1044, so each lane starts and ends 20 past the 1024-wide screen's
        // edges.
        return new[] { -20, y0 + off, 250, y0 + off, 512 + off, 384 + off, 780, 200 + route * 100 + off, 1044, 384 + off };
    }

    static void Tower(GameObject engine, string name, float x, float y, int type, string sprite, string weapon,
        float velocity, float splash, float power, float powerRadius, float range, int interval)
    {
        // Towers are children of Engine, tagged Tower, at z -4, in front of the map at z 0.
        GameObject go = Obj(name, x, y, -4, engine.transform, "Tower");
        Sprite(go, sprite);
        // Each tower gets its own weapon prefab and its own health bar manager prefab.
        GameObject weaponPrefab = WeaponPrefab();
        Add<Tower>(go, t =>
        {
            t.UnitType = type;
            t.weaponImageName = weapon;
            t.WeaponVelosity = velocity;
            t.FireRadiusWeapon = splash;
            t.PowerCurrent = power;
            t.PowerRadius = powerRadius;
            t.FireRadius = range;
            t.FireInterval = interval;
            t.weaponPrefab = weaponPrefab;
        });
        GameObject barManager = Host.Prefab(Add<HealthBarManager>(Obj("HealthBarManager", 0, 0), m => m.colors = new Color[1]).gameObject);
        Add<HealthBar>(go, h =>
        {
            // The bar's one value matches the one colour in its manager.
            h.values = new float[1];
            h.healthBarManagerPrefab = barManager;
        });
    }

    static Texture2D White()
    {
        // A 1 by 1 RGB24 texture with no mipmaps, with its one pixel white.
        var t = new Texture2D(1, 1, TextureFormat.RGB24, false);
        t.SetPixel(0, 0, Color.white);
        return t;
    }

    static void SoundExplosion(Transform parent)
    {
        GameObject go = Obj("SoundExplosion", 0, 0, 0, parent);
        Add<AudioSource>(go);
        SoundExplosion se = Add<SoundExplosion>(go);
        // Fills SOUND_EXPLOSION_01 to SOUND_EXPLOSION_14 by name, each with a 1.5-second clip.
        for (int i = 1; i <= 14; i++) typeof(SoundExplosion).GetField("SOUND_EXPLOSION_" + i.ToString("00")).SetValue(se, Clip("explosion" + i, 1.5f));
    }

    static GameObject UnitPrefab()
    {
        // The UnitEnemy tag is the one the radar's first blip set follows.
        GameObject unit = Obj("UnitEnemy", 0, 0, 0, null, "UnitEnemy");
        Sprite(unit, "Soldier01");
        Add<UnitEnemy>(unit);
        Add<HealthProgressBar>(unit, h =>
        {
            // Three bar colours: green, orange (1, 0.7, 0) and red.
            h.colors = new[] { Color.green, new Color(1, 0.7f, 0), Color.red };
            h.baseTexture = White();
        });
        // The health bar is offset from the unit's centre by -1.25 on x, 1.5 on y, and 0.5 towards
        // the camera.
        GameObject bar = Obj("ProgressBarHealth", -1.25f, 1.5f, -0.5f, unit.transform);
        Add<LineRenderer>(bar);
        GameObject border = Host.Prefab(Sprite(Obj("ProgressBarBorder", 0, 0), "progress_border").gameObject);
        Add<ProgressBarHealth>(bar, p => p.ProgressBarHealthBorderPrefab = border);
        SoundExplosion(unit.transform);
        // The unit becomes a prefab only after its bar and sound children are attached.
        return Host.Prefab(unit);
    }

    static GameObject WeaponPrefab()
    {
        GameObject weapon = Obj("Weapon", 0, 0);
        // The weapon's own source gets a 0.3-second shot clip. The launch and howitzer clips are
        // extra fields.
        Add<AudioSource>(weapon, a => a.clip = Clip("shot", 0.3f));
        Add<Weapon>(weapon, w =>
        {
            w.Rocket_launch_01 = Clip("Rocket_launch_01");
            w.Rocket_launch_02 = Clip("Rocket_launch_02");
            w.Rocket_launch_03 = Clip("Rocket_launch_03");
            w.Rocket_launch_04 = Clip("Rocket_launch_04");
            w.Rocket_launch_05 = Clip("Rocket_launch_05");
            w.Howitzer1 = Clip("Howitzer1");
            w.Howitzer2 = Clip("Howitzer2");
            w.Howitzer3 = Clip("Howitzer3");
            w.Howitzer4 = Clip("Howitzer4");
        });
        Sprite(Obj("Sprite", 0, 0, 0, weapon.transform), "bullet");
        // Flame first, smoke second, as Weapon reads them.
        foreach (string n in new[] { "Flame", "Smoke" })
        {
            // Both emitters use fixed values: 30 particles and 0.5 energy.
            Add<ParticleEmitter>(Obj(n, 0, 0, 0, weapon.transform), e => { e.minEmission = e.maxEmission = 30; e.minEnergy = e.maxEnergy = 0.5f; });
        }
        SoundExplosion(weapon.transform);
        return Host.Prefab(weapon);
    }

    static GameObject DetonatorPrefab()
    {
        GameObject go = Obj("Detonator", 0, 0);
        Add<Detonator>(go);
        Add<DetonatorLight>(go);
        Add<DetonatorHeatwave>(go);
        Add<DetonatorShockwave>(go);
        Add<DetonatorSparks>(go);
        return Host.Prefab(go);
    }

    /// <summary>
    /// Two clips of two frames each; at 10 fps each runs for 0.2 seconds.
    /// </summary>
    static readonly tk2dSpriteAnimation ExplosionClips = new tk2dSpriteAnimation
    {
        clips = new[]
        {
            new tk2dSpriteAnimationClip { name = "BLOOD_EXPLOSION", frames = new[] { "blood_explosion1", "blood_explosion2" }, fps = 10 },
            new tk2dSpriteAnimationClip { name = "BLACK_EXPLOSION", frames = new[] { "black_explosion1", "black_explosion2" }, fps = 10 },
        }
    };

    static GameObject SpriteEffectPrefab()
    {
        GameObject go = Obj("SpriteEffect", 0, 0);
        // The animated sprite needs both the collection for frame names and the clip set.
        Add<tk2dAnimatedSprite>(go, s => { s.collection = Art; s.anim = ExplosionClips; });
        Add<SpriteEffect>(go);
        return Host.Prefab(go);
    }

    static GameObject BloodPrefab(string sprite)
    {
        GameObject go = Obj("Blood", 0, 0);
        Add<tk2dAnimatedSprite>(go, s => s.collection = Art);
        // The blood sprite plays for 3 seconds, with 2 seconds of fading.
        Add<SpriteAnimateEffect>(go, s => { s.imageName = sprite; s.duration = 3; s.durationFade = 2; });
        return Host.Prefab(go);
    }

    // ---- EffectsDemo: the effects pack's demo scene ----

    const int GroundLayer = 8;

    static void EffectsDemo()
    {
        // The perspective camera at (0,12,-20) looks along (0,-12,20), which points straight at
        // the origin.
        GameObject cam = Obj("Main Camera", 0, 12, -20, null, "MainCamera");
        Add<Camera>(cam, c => c.orthographic = false);
        Add<AudioListener>(cam);
        cam.transform.rotation = Quaternion.LookRotation(new Vector3(0, -12, 20));
        GameObject ground = Obj("Ground", 0, 0, 0);
        // Layer 8 marks the ground. Masks built as 1 << 8 = 256 hit only this layer.
        ground.layer = GroundLayer;
        // A 100 by 100 box with zero height, lying flat at y 0.
        Add<BoxCollider>(ground, b => b.size = new Vector3(100, 0, 100));
        Add<EventManager>(Obj("EventManager", 0, 0));
        Add<EffectManager>(Obj("EffectManager", 0, 0));
        Add<AudioManager>(Obj("AudioManager", 0, 0));
        Add<InputManager>(Obj("InputManager", 0, 0), i =>
        {
            i._cullingMask = 1 << GroundLayer;
            i._dot = Host.Prefab(Sprite(Obj("Dot", 0, 0), "dot").gameObject).transform;
        });
        // Plain TextMesh objects for the effect name and LOD text, handed to EffectTester below.
        var name = new GameObject("EffectName").AddComponent<TextMesh>();
        var lod = new GameObject("EffectLOD").AddComponent<TextMesh>();
        // Four look-at points, one for each of the four test effects.
        Transform[] lookAt = Enumerable.Range(1, 4).Select(i => Obj("LookAt" + i, 0, 0, 0).transform).ToArray();
        Add<EffectTester>(Obj("EffectTester", 0, 1, 0), t =>
        {
            // Zoom levels and look-at points follow the same order: rain, wall, fireball,
            // flamethrower.
            t._testEffects = new[] { FireRain(), FireWall(), Fireball(), Flamethrower(true) }.Select(g => g.transform).ToArray();
            t._effectZoomLevels = new[] { 1f, 0.8f, 0.9f, 0.7f };
            t._effectLookAtObjects = lookAt;
            t._effectName = name;
            t._effectLOD = lod;
        });
        // A second flamethrower without the demo script, for Script1 to use.
        GameObject flamethrower = Flamethrower(false);
        Add<Script1>(Obj("Script1", -16, 1, 10), s => s.FlamethrowerPrefab = flamethrower);
    }

    static ParticleEmitter[] Emitters(string name, int count, float rate, float energy)
    {
        // Each emitter is its own prefab. The ranges run up to 1.5 times the given values: rate 60
        // gives 60 to 90, energy 1 gives 1 to 1.5.
        return Enumerable.Range(1, count).Select(i =>
        {
            GameObject go = Obj(name + i, 0, 0);
            Add<ParticleAnimator>(go);
            return Host.Prefab(Add<ParticleEmitter>(go, e =>
            {
                e.minEmission = rate;
                e.maxEmission = rate * 1.5f;
                e.minEnergy = energy;
                e.maxEnergy = energy * 1.5f;
                e.minSize = 0.5f;
                e.maxSize = 1f;
                e.localVelocity = new Vector3(0, 1, 0);
                e.rndVelocity = new Vector3(0.5f, 0.5f, 0.5f);
            }).gameObject).GetComponent<ParticleEmitter>();
        }).ToArray();
    }

    // One, two or three emitters for the low, medium and high level of detail.
    static void LODEmitters(EffectBase effect, string name, float rate, float energy)
    {
        // Each LOD gets its own emitters, named alike: RainStreaks1 exists in all three sets.
        effect._emittersLowLOD = Emitters(name, 1, rate, energy);
        effect._emittersMediumLOD = Emitters(name, 2, rate, energy);
        effect._emittersHighLOD = Emitters(name, 3, rate, energy);
    }

    static EffectInstantInstantiator Impact()
    {
        GameObject go = Obj("Impact", 0, 0);
        Add<ParticleEmitter>(Obj("Sparks", 0, 0, 0, go.transform), e => { e.minEnergy = 0.5f; e.maxEnergy = 1f; e.rndVelocity = Vector3.one; });
        // A burst of 5, 10 or 20 by level of detail.
        return Host.Prefab(Add<EffectInstantInstantiator>(go, i => { i._burstLowLOD = 5; i._burstMediumLOD = 10; i._burstHighLOD = 20; }).gameObject)
            .GetComponent<EffectInstantInstantiator>();
    }

    static EffectImpactInstantiator Projectile()
    {
        GameObject go = Obj("Projectile", 0, 0);
        Add<Rigidbody>(go);
        // One impact prefab serves all three levels of detail.
        EffectInstantInstantiator impact = Impact();
        return Host.Prefab(Add<EffectImpactInstantiator>(go, p =>
        {
            p._impactEffectLowLOD = impact;
            p._impactEffectMediumLOD = impact;
            p._impactEffectHighLOD = impact;
        }).gameObject).GetComponent<EffectImpactInstantiator>();
    }

    static GameObject FireRain()
    {
        GameObject go = Obj("FireRain", 0, 0);
        EffectRainBehaviour rain = Add<EffectRainBehaviour>(go, r =>
        {
            // The chained assignment gives every level of detail the same projectile prefab.
            r._projectileObjectLowLOD = r._projectileObjectMediumLOD = r._projectileObjectHighLOD = Projectile();
            r._impactEffectEmitters = new[] { Impact() };
            r._effectArea = 4;
            r._effectDuration = 3;
            r._effectStartHeight = 15;
            r._numRainStreaks = 90;
            r._energy = 1;
            r._impactEffectFrequency = 0.2f;
            r._impactEffectDelay = 0.5f;
            r._projectileFrequency = 0.3f;
            r._projectileFrequencyNoise = 0.2f;
            r._velocity = new Vector3(0, -20, 0);
            // Rain only hits the ground layer.
            r._cullingMask = 1 << GroundLayer;
            r._activationAudioClip = Clip("rain_start", 0.5f);
            r._ambientAudioClip = Clip("rain_loop", 2f);
            r._activateToAmbientDelay = 0.5f;
        });
        LODEmitters(rain, "RainStreaks", 60, 1);
        Add<FireRainDemo>(go);
        return Host.Prefab(go);
    }

    static GameObject FireWall()
    {
        GameObject go = Obj("FireWall", 0, 0);
        EffectTrackerBehaviour wall = Add<EffectTrackerBehaviour>(go, w =>
        {
            w._emissionDuration = 3;
            w._emissionNoise = 0.5f;
            w._activationAudioClip = Clip("firewall_start", 0.5f);
            w._ambientAudioClip = Clip("firewall_loop", 2f);
            w._activateToAmbientDelay = 0.5f;
        });
        LODEmitters(wall, "WallFlames", 40, 1);
        Add<FireWallDemo>(go);
        return Host.Prefab(go);
    }

    static GameObject Fireball()
    {
        GameObject go = Obj("Fireball", 0, 0);
        EffectImpactInstantiator projectile = Projectile();
        Add<EffectProjectileBehaviour>(go, f =>
        {
            f._projectionForceMin = 10;
            f._projectionForceMax = 30;
            f._projectionForceIncrements = 20;
            // The same projectile is listed once, twice or three times.
            f._projectileLowLOD = new[] { projectile };
            f._projectileMediumLOD = new[] { projectile, projectile };
            f._projectileHighLOD = new[] { projectile, projectile, projectile };
        });
        Add<FireballDemo>(go);
        return Host.Prefab(go);
    }

    static GameObject Flamethrower(bool demo)
    {
        GameObject go = Obj("Flamethrower", 0, 0);
        EffectProjectedBehaviour flame = Add<EffectProjectedBehaviour>(go, f =>
        {
            // These arrays have lengths 1, 2 and 3, matching the emitter counts LODEmitters makes
            // for each level of detail.
            f._useWaveLowLOD = new[] { true };
            f._useWaveMediumLOD = new[] { true, false };
            f._useWaveHighLOD = new[] { true, false, true };
            f._posOffsetsLowLOD = new[] { new Vector2(0.1f, 0.1f) };
            f._posOffsetsMediumLOD = new[] { new Vector2(0.1f, 0.1f), new Vector2(0.2f, 0.2f) };
            f._posOffsetsHighLOD = new[] { new Vector2(0.1f, 0.1f), new Vector2(0.2f, 0.2f), new Vector2(0.3f, 0.3f) };
            f._projectionForce = 8;
            f._projectionForceNoise = 2;
            f._activationAudioClip = Clip("flame_start", 0.5f);
            f._ambientAudioClip = Clip("flame_loop", 2f);
            f._activateToAmbientDelay = 0.5f;
        });
        LODEmitters(flame, "Flames", 60, 0.8f);
        // Only the flamethrower used as a test effect gets the demo script.
        if (demo) Add<FlamethrowerDemo>(go);
        return Host.Prefab(go);
    }
}
