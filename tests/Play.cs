using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game the way the example does, on a fresh scene and fresh saved state.
public static class Play {
    public static void Menu() {
        // Saved state goes to a temp file so tests never read or overwrite a player's real prefs.
        Engine.PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests", "PlayerPrefs.txt");
        // Cleared before Host.Start so the game boots on default saved values.
        PlayerPrefs.DeleteAll();
        Host.Start();
    }

    // Level 1 as the example builds it, without its robot and flyer, so a test places what it needs.
    public static GameObject Level(string scene = "level1") {
        Menu();
        Engine.LoadScene(scene);
        // Robots and flyers come out so only the enemies a test places can take hits or hurt the
        // player.
        foreach (GameObject o in Engine.Objects.Where(o => o.name.StartsWith("Robot") || o.name.StartsWith("Flyer"))) Object.Destroy(o);
        // Object.Destroy takes effect at the end of a frame, so a few frames pass before the level
        // is used.
        Host.Frames(3);
        return GameObject.Find("Player");
    }

    public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    public static string Text(GameObject o) { return o.GetComponent<Text>().text; }
    public static int Health() { return Get<HealthManager>("Player").currentHealth; }
    public static void At(GameObject o, float x, float y) { o.transform.position = new Vector3(x, y, 0); }
    public static int Count(string name) { return Engine.Objects.Count(o => o.name == name); }

    // An enemy body as a level holds one: collider, body, animator, sound, health bar, front and foot marks.
    public static GameObject Enemy(string name, float x, float y, string tag = "Enmitys", int health = 100) {
        GameObject e = Scenes.Obj(name, null, x, y, tag, tag);
        Scenes.Obj("Right", e.transform, -0.8f, 0);
        Scenes.Obj("Bottom", e.transform, 0, -1);
        // The bar's child name depends on the tag: "HealthBar" under Enemys, "Health Bar"
        // otherwise, and tests look it up by that name.
        GameObject bar = Scenes.Obj(tag == "Enemys" ? "HealthBar" : "Health Bar", e.transform, 0, 1.3f);
        Scenes.Obj("Bar", bar.transform).Add<Image>();
        e.Add<Rigidbody2D>(r => r.freezeRotation = true);
        e.Box(1, 2);
        e.Add<Animator>();
        e.Add<AudioSource>();
        e.Add<SpriteRenderer>(s => s.sprite = Scenes.Art(name, 1, 2));
        if (tag == "Enemys") e.Add<EnemysHealth>(h => { h.TotalHealth = h.CurrentHealth = health; h.MinCoins = 5; h.MaxCoins = 9; });
        else e.Add<EnmitysHealth>(h => { h.TotalHealth = h.CurrentHealth = health; h.minusHealth = Scenes.Effect("Hit"); h.MinCoins = 10; h.MaxCoins = 20; });
        return e;
    }

    public static int Mask(params string[] layers) { return LayerMask.GetMask(layers); }
}
