// The engine's part, not the game's: the scenes that the Unity editor would hold, built in code on the engine stand-in.
// Art is blank placeholders: sprites with a size, clips with a length.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Characters and Prices run in parallel: entry i costs Prices[i], so Hero B costs 500; the menu's
/// shop and every level's heroes are built from Characters in this order.
/// </summary>
public static class Scenes {
    public static readonly string[] Characters = { "Hero A", "Hero B", "Hero C" };
    public static readonly int[] Prices = { 0, 500, 2000 };

    /// <summary>
    /// Registers the menu and one scene per level up to Library.currentLevel, read once: with
    /// currentLevel 3 that is level1 to level3. Level 13 is registered as Level13 and builds the
    /// flying layout; lookups ignore case.
    /// </summary>
    public static void Register() {
        Engine.Scenes["Menu"] = Menu;
        for (int n = 1; n <= Library.currentLevel; n++) {
            bool fly = n == 13;
            // fly is declared inside the loop, so each lambda keeps its own value.
            Engine.Scenes[fly ? "Level13" : "level" + n] = () => Level(fly);
        }
    }

    /// <summary>
    /// The parent is set before the position, so x and y are relative to the parent; the active
    /// state is set last.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged", string layer = "Default", bool active = true) {
        GameObject o = new GameObject(name) { tag = tag, layer = LayerMask.NameToLayer(layer) };
        if (parent != null) o.transform.SetParent(parent);
        o.transform.localPosition = new Vector3(x, y, 0);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Runs set right after adding, before the component's Awake, which the engine holds until the
    /// next frame.
    /// </summary>
    public static T Add<T>(this GameObject o, Action<T> set = null) where T : Component {
        T c = o.AddComponent<T>();
        if (set != null) set(c);
        return c;
    }

    public static Text Label(string name, Transform parent, string text = "", bool enabled = true) {
        return Obj(name, parent).Add<Text>(t => { t.text = text; t.enabled = enabled; });
    }

    public static BoxCollider2D Box(this GameObject o, float w, float h, bool trigger = false) {
        return o.Add<BoxCollider2D>(b => { b.size = new Vector2(w, h); b.isTrigger = trigger; });
    }

    public static GameObject Solid(string name, float x, float y, float w, float h, string tag = "Ground", string layer = "Ground") {
        GameObject o = Obj(name, null, x, y, tag, layer);
        o.Box(w, h);
        return o;
    }

    public static Sprite Art(string name, float w = 1, float h = 1) { return new Sprite(name, new Vector2(w, h)); }

    /// <summary>
    /// Clips("punch", 2) gives two clips, "punch 0" and "punch 1", each 0.5 s long.
    /// </summary>
    public static AudioClip[] Clips(string name, int count) {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++) clips[i] = new AudioClip(name + " " + i, 0.5f);
        return clips;
    }

    // A blank effect that its clip removes (the "other" script's DestroyThis at the clip's end).
    public static GameObject Effect(string name) {
        GameObject o = Obj(name);
        o.Add<SpriteRenderer>(s => s.sprite = Art(name));
        o.Add<Animator>();
        o.Add<other>();
        return Engine.Prefab(o);
    }

    static void Menu() {
        Obj("Main Camera", null, 0, 0, "MainCamera").Add<Camera>();
        Obj("Admob").Add<ADS>();
        // Both texts start disabled, and Info Plus has no text.
        Obj("Info Plus").Add<Text>(t => t.enabled = false);
        Obj("infoupdate").Add<Text>(t => { t.text = "The next levels come with an update."; t.enabled = false; });

        // The panels (level select, loading, warning, store, credit and upgrade) are all built
        // inactive on the UI layer, so GameObject.Find sees none of them until they are switched
        // on.
        GameObject select = Obj("Level Select", null, 0, 0, "Untagged", "UI", false);
        select.Add<Animator>();
        Obj("Title", select.transform);
        // Ten level buttons, Level 1 to Level 10, each with a Number label showing its index and a
        // Lock image.
        for (int i = 1; i <= 10; i++) {
            GameObject button = Obj("Level " + i, select.transform);
            button.Add<Image>();
            Label("Number", button.transform, i.ToString());
            Obj("Lock", button.transform).Add<Image>();
        }
        Obj("Next", select.transform).Add<Image>();
        Obj("Back", select.transform).Add<Image>();
        GameObject page1 = Obj("Page 1", select.transform), page2 = Obj("Page 2", select.transform);
        page1.Add<Image>();
        page2.Add<Image>();
        GameObject loading = Obj("Loading", null, 0, 0, "Untagged", "UI", false);
        select.Add<LevelSelect>(l => {
            l.pages = new[] { page1, page2 };
            l.loading = loading;
            l.iback = Art("back"); l.iback1 = Art("back on"); l.inext = Art("next"); l.inext1 = Art("next off");
            l.pagehide = Art("page"); l.pageshow = Art("page on");
            l.Level1Star = Art("1 star"); l.Level2Star = Art("2 stars"); l.Level3Star = Art("3 stars"); l.levellock = Art("lock");
        });

        GameObject warning = Obj("Warning", null, 0, 0, "Untagged", "UI", false);
        Text message = Label("Message", warning.transform);
        GameObject store = Obj("Store", null, 0, 0, "Untagged", "UI", false);
        store.Add<Animator>();
        Text coins = Label("Coins", store.transform);
        GameObject shop = Obj("Shop", store.transform);
        // One shop entry per character. For Hero C, that is a Name label and a Button with an
        // Image, a Price label reading 2000, and a child named new.
        for (int i = 0; i < Characters.Length; i++) {
            GameObject entry = Obj(Characters[i], shop.transform);
            Label("Name", entry.transform, Characters[i]);
            GameObject button = Obj("Button", entry.transform);
            button.Add<Image>();
            Label("Price", button.transform, Prices[i].ToString());
            Obj("new", button.transform);
        }
        Store s = store.Add<Store>(st => {
            st.Coins = coins; st.Shop = shop; st.Warning = warning;
            st.OwnedButton = Art("owned"); st.BuyButton = Art("buy");
        });
        // Added after the store so it can point at the Store script; the warning's Message label
        // is its text.
        warning.Add<Warning>(w => { w.text = message; w.store = s; });

        GameObject credit = Obj("Credit", null, 0, 0, "Untagged", "UI", false);
        credit.Add<Animator>();
        Label("Names", credit.transform, "Battle of Saiyan Heroes by SelveTo");
        credit.Add<Credit>(c => c.Menu = credit);

        GameObject upgrade = Obj("Upgrade", null, 0, 0, "Untagged", "UI", false);
        Text upgradeCoins = Label("Coins", upgrade.transform);
        GameObject heroes = Obj("Characters", upgrade.transform);
        foreach (string name in Characters) Label("Stars", Obj(name, heroes.transform).transform);
        upgrade.Add<Upgrade>(u => { u.Coins = upgradeCoins; u.Characters = heroes; });

        // The host's play, store, upgrade, credit and exit commands reach these panels through
        // this Buttons script, found by the name Menu.
        Obj("Menu").Add<Buttons>(b => { b.playSelect = select; b.Store = store; b.Warning = warning; b.Credit = credit; b.upgrade = upgrade; });
        Obj("Rating").Add<Rating>();
        // Shared and Warning point at the same Store script.
        Obj("Shared").Add<Shared>(sh => sh.store = s);
    }

    // One layout for every level: a floor from x -10 to 90, a wall at its end, a robot and a flyer that drop coins.
    static void Level(bool fly) {
        // Centred at x 40 and 100 wide, the floor spans x -10 to 90 and y -1 to 0.
        Solid("Floor", 40, -0.5f, 100, 1);
        // The solid end wall spans x 90.5 to 91.5 and y -1 to 9; the trigger Wall, of the same
        // height, stands at x 89, 2 units before it.
        Solid("End Wall", 91, 4, 1, 10);
        Obj("Wall", null, 89, 4, "Ground", "Ground").Box(1, 10, true);
        Obj("sp0", null, 0, 1);
        Obj("sky").Add<SpriteRenderer>(s => s.sprite = Art("sky", 40, 20));
        // The camera gets this mark at x 85 as endmap.
        GameObject end = Obj("End Map", null, 85, 0);

        GameObject camera = Obj("Main Camera", null, 0, 0, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.Add<Camera>();
        camera.Add<MainCamera>(m => { m.endmap = end.transform; m.SmoothTimeX = 0.1f; m.SmoothTimeY = 0.1f; m.IsFly = fly; });
        camera.Add<ADS>();
        if (fly) {
            // Only the flying layout gets these four solid boxes, centred on x -10 and 90 and on y
            // -1 and 15.
            GameObject limit = Obj("Limit Map");
            Obj("Limit Right", limit.transform, -10, 0).Box(1, 40);
            Obj("Limit Left", limit.transform, 90, 0).Box(1, 40);
            Obj("Limit Top", limit.transform, 40, 15).Box(100, 1);
            Obj("Limit Bottom", limit.transform, 40, -1).Box(100, 1);
        }

        GameObject info = Obj("Information");
        // The warning label starts disabled; the lose menu is an inactive child of Information.
        Label("Warning", info.transform, "you can't fly here.", false);
        Label("TCoins", info.transform);
        info.Add<Information>(i => i.loseMenu = Obj("Lose Menu", info.transform, 0, 0, "Untagged", "UI", false));
        Obj("THeart").Add<Text>();
        Obj("Life").Add<Image>();
        Obj("power").Add<Image>();
        Obj("power (1)").Add<Image>();
        Obj("Life effect").Add<ParticleSystem>();
        GameObject controls = Obj("Control Freark");
        GameObject pause = Obj("Pause-Button", controls.transform);
        Obj("Icon", pause.transform).Add<Image>();
        GameObject dpad = Obj("DPad", controls.transform);
        dpad.Add<Image>();
        dpad.Add<Animator>();
        dpad.Add<DPad>(d => { d.Default = Art("dpad"); d.Left = Art("dpad left"); d.Right = Art("dpad right"); d.Top = Art("dpad up"); d.Bottom = Art("dpad down"); });

        GameObject sounds = Obj("Sound Effects");
        sounds.Add<SoundEffects>(s => s.clips = Clips("effect", 4));
        for (int i = 0; i < 4; i++) sounds.Add<AudioSource>();

        GameObject[] heroes = new GameObject[Characters.Length];
        // Each hero is built as its own prefab, and all three go to Config together with the
        // level's fly flag.
        for (int i = 0; i < heroes.Length; i++) heroes[i] = Hero(Characters[i]);
        Obj("Config").Add<Config>(c => { c.Character = heroes; c.Active = true; c.IsFly = fly; });

        // With these numbers the robot patrols between marks at x 6 and 18, and the flyer starts
        // at (30, 2) inside marks at x 22 and 40.
        Robot(12);
        Flyer(30, 2, 22, 40);
    }

    public static GameObject Hero(string name) {
        GameObject root = Obj(name);
        // Only the Player child carries the scripts; the root just groups it, and the whole
        // hierarchy becomes a prefab at the end.
        GameObject p = Obj("Player", root.transform, 0, 0, "Player", "Player");
        Obj("Aura", p.transform, 0, 0, "Untagged", "Default", false);
        // Child offsets from the player's centre: Right at x +0.6, Bottom 1 below, GroundFX an
        // inactive trigger 1.1 below, Attack at x +0.5.
        Transform right = Obj("Right", p.transform, 0.6f, 0).transform;
        Transform bottom = Obj("Bottom", p.transform, 0, -1).transform;
        Obj("GroundFX", p.transform, 0, -1.1f, "Untagged", "GroundFX", false).Box(1, 0.2f, true);
        Transform attack = Obj("Attack", p.transform, 0.5f, 0).transform;

        p.Add<Rigidbody2D>(r => r.freezeRotation = true);
        p.Box(1, 2);
        p.Add<SpriteRenderer>(s => s.sprite = Art(name, 1, 2));
        p.Add<Animator>();
        p.Add<AudioSource>();
        p.Add<AudioSource>();
        // Eight sound clips named after the hero, such as "Hero A 0" to "Hero A 7".
        p.Add<SoundPlayer>(s => s.acs = Clips(name, 8));
        p.Add<Controller>(c => {
            c.mask_ground = LayerMask.GetMask("Ground");
            c.mask_deadGround = LayerMask.GetMask("DeadGround");
            c.Right = right;
            c.Bottom = bottom;
            c.DeadEffect = Effect("Dead Effect");
            c.DustJump = Effect("Dust Jump");
            c.Mdefault = new Material("default");
            c.MFullPower = new Material("full power");
        });
        // Two animator controllers named after the hero, such as "Hero A 1" and "Hero A 2".
        p.Add<PowerManager>(m => { m.Level1 = new RuntimeAnimatorController(name + " 1"); m.Level2 = new RuntimeAnimatorController(name + " 2"); });
        p.Add<HealthManager>(h => h.minusHealth = Effect("Hit"));
        // The damage number is its own prefab: a Text at font size 100 with a Rigidbody2D and
        // HMHandle, given to DamesManager.
        GameObject number = Obj("Damage Number");
        number.Add<Text>(t => t.fontSize = 100);
        number.Add<Rigidbody2D>();
        number.Add<HMHandle>();
        p.Add<DamesManager>(d => { d.Attack = attack.gameObject; d.HMText = Engine.Prefab(number); });

        // The Ki Blast prefab has Animator and other but none of the scripts that ClipOf checks
        // first. A copy therefore plays the Effect clip, unless its hit or Close flag is set, and
        // is sent DestroyThis 0.5 s after it appears.
        GameObject blast = Obj("Ki Blast");
        blast.Add<Rigidbody2D>(r => r.isKinematic = true);
        blast.Add<CircleCollider2D>(c => { c.radius = 0.3f; c.isTrigger = true; });
        blast.Add<Skills>();
        blast.Add<Animator>();
        blast.Add<other>();
        Engine.Prefab(blast);
        GameObject wave = Engine.Prefab(Obj("Ki Wave"));
        // The wave is made a prefab before its Effects script is added; Prefab only flags objects,
        // so the script still belongs to the prefab.
        wave.Add<Effects>(e => { e.effect = blast; e.Total = 3; e.WaitTime = 0.1f; e.TimeCreate = 0.1f; });
        GameObject star = Obj("Star");
        star.Add<SpriteRenderer>();
        p.Add<ConfigLevel>(c => {
            // Chained assignments give both fields the same array, so a change through one shows
            // through the other; SkillPowers1 and 2 are separate arrays with equal values. A copy
            // made by Instantiate gives each field its own array.
            c.FixPosEffect1 = c.FixPosEffect2 = new Vector2[7];
            c.SpeedKills1 = c.SpeedKills2 = new float[] { 0, 0, 15, 0, 15, 20, 25 };
            c.SkillPowers1 = new[] { 0, 0, 0, 0, 150, 300, 500 };
            c.SkillPowers2 = new[] { 0, 0, 0, 0, 150, 300, 500 };
            // Each table has seven entries; Dames2 is 1.5 times Dames1, as with 50 to 75 and 250
            // to 375.
            c.Dames1 = new[] { 50, 60, 80, 0, 100, 150, 250 };
            c.Dames2 = new[] { 75, 90, 120, 0, 150, 225, 375 };
            c.Distances1 = c.Distances2 = new[] { 1.5f, 1.5f, 2f, 0, 8, 8, 10 };
            c.singles1 = c.singles2 = new[] { true, true, false, false, false, false, false };
            c.effect_skill_5_1 = c.effect_skill_5_2 = c.effect_skill_6_1 = c.effect_skill_6_2 = c.effect_skill_7_1 = c.effect_skill_7_2 = wave;
            c.ImageStars = new[] { Art("1 star"), Art("2 stars"), Art("3 stars"), Art("4 stars"), Art("5 stars") };
            c.Star = Engine.Prefab(star);
        });
        return Engine.Prefab(root);
    }

    // An Enmity1 robot patrolling between its end marks, chasing and punching.
    public static GameObject Robot(float x) {
        // The two end marks stand 6 units on each side of the robot, on the layer named in
        // mask_pos; this layout builds no object on the EndPos, StartPos or RestartPos layers.
        Obj("Robot End", null, x - 6, 0, "Untagged", "Pos").Box(0.5f, 0.5f, true);
        Obj("Robot End", null, x + 6, 0, "Untagged", "Pos").Box(0.5f, 0.5f, true);
        GameObject e = Obj("Robot", null, x, 1, "Enmitys", "Enmitys");
        // The Right and Bottom marks sit at x -0.8, on the robot's left.
        Transform right = Obj("Right", e.transform, -0.8f, 0).transform;
        Transform bottom = Obj("Bottom", e.transform, -0.8f, -1).transform;
        GameObject bar = Obj("Health Bar", e.transform, 0, 1.3f);
        Image fill = Obj("Bar", bar.transform).Add<Image>();
        e.Add<Rigidbody2D>(r => r.freezeRotation = true);
        e.Box(1, 2);
        e.Add<Animator>();
        e.Add<AudioSource>();
        // Starts at full health, 300, with MinCoins 10 and MaxCoins 20.
        e.Add<EnmitysHealth>(h => { h.TotalHealth = h.CurrentHealth = 300; h.bar = fill; h.minusHealth = Effect("Hit"); h.MinCoins = 10; h.MaxCoins = 20; });
        e.Add<Enmity1>(m => {
            m.Right = right; m.Bottom = bottom; m.UseChase = true; m.Punchs = Clips("punch", 2);
            m.mask_pos = LayerMask.GetMask("Pos"); m.mask_player = LayerMask.GetMask("Player");
            m.mask_endpos = LayerMask.GetMask("EndPos"); m.mask_startpos = LayerMask.GetMask("StartPos"); m.mask_restartpos = LayerMask.GetMask("RestartPos");
        });
        return e;
    }

    // A WitEnemys flyer keeping inside the area between the marks left and right, up to y 6.
    public static GameObject Flyer(float x, float y, float left, float right) {
        // For Flyer(30, 2, 22, 40) the side marks stand at x 22 and 40, 4 tall around y 2; the top
        // and floor marks are centred at x 31, 18 wide, at y 6 and -1.
        Transform l = Obj("Flyer Left", null, left, 2, "Untagged", "EMP").transform, r = Obj("Flyer Right", null, right, 2, "Untagged", "EMP").transform;
        l.gameObject.Box(0.5f, 4, true);
        r.gameObject.Box(0.5f, 4, true);
        Transform top = Obj("Flyer Top", null, (left + right) / 2, 6).transform, floor = Obj("Flyer Floor", null, (left + right) / 2, -1).transform;
        top.gameObject.Box(right - left, 0.2f, true);
        floor.gameObject.Box(right - left, 0.2f, true);
        GameObject e = Obj("Flyer", null, x, y, "Enemys", "Enemys");
        Obj("Right", e.transform, 0.6f, 0);
        Obj("Bottom", e.transform, 0, -0.9f);
        Obj("Bar", Obj("HealthBar", e.transform, 0, 1.2f).transform);
        e.Add<Rigidbody2D>(b => { b.gravityScale = 0; b.freezeRotation = true; });
        e.Box(1, 1.5f);
        e.Add<Animator>();
        e.Add<AudioSource>();
        e.Add<EnemysHealth>(h => { h.TotalHealth = h.CurrentHealth = 200; h.MinCoins = 5; h.MaxCoins = 15; });
        e.Add<EnemySounds>(s => { s.Punchs = Clips("punch", 2); s.Dead = new AudioClip("dead"); });
        e.Add<EnemyDames>(d => d.EffectDame = Effect("Hit"));
        e.Add<WitEnemys>(w => {
            w.EMP1 = l; w.EMP2 = r; w.EMPT1 = top; w.EMPT2 = floor;
            // AttackCombat 2 matches the two entries in each of Distaces and DAMES.
            w.AttackCombat = 2; w.Distaces = new[] { 1.5f, 1.5f }; w.DAMES = new[] { 20, 30 };
        });
        return e;
    }
}
