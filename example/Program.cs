// The start: does the engine's part and no more. It loads the first scene, runs the frames, turns typed lines into keys
// and button clicks, and fires the animation events that the clips would fire. All the game does stays in src/.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Length 0.6: HandleDame fires at 0.3 s, the clip restarts at 0.6 s, and it fires again at 0.9 s,
/// 1.5 s and so on while ClipOf still picks Robot Punch.
/// </summary>
public static class Host {
    // What each clip fires, with SendMessage, seconds after it starts; a clip with a length plays again while it lasts.
    static readonly Dictionary<string, (float Length, (float At, string Message)[] Events)> Clips = new Dictionary<string, (float, (float, string)[])> {
        ["Punch"] = (0, new[] { (0.15f, "HandleDames"), (0.3f, "PlusSkillJ"), (0.3f, "EndAttack") }),
        ["Skill"] = (0, new[] { (0.15f, "Effects") }),
        ["Charge"] = (0, new[] { (0f, "StatePlusPW") }),
        ["Dead"] = (0, new[] { (0.5f, "Dead"), (0.5f, "DestroyThis"), (0.5f, "OnDestroy") }),
        ["Robot Punch"] = (0.6f, new[] { (0.3f, "HandleDame") }),
        ["Combo"] = (0, new[] { (0.2f, "HandleAttack"), (0.4f, "EndAttack") }),
        ["Hit"] = (0, new[] { (0.2f, "Endhit") }),
        ["Close"] = (0, new[] { (0.3f, "ClosePage"), (0.3f, "ClosePage") }),
        ["Effect"] = (0, new[] { (0.5f, "DestroyThis") }),
    };

    /// <summary>
    /// Per animator: the clip it is on, when that clip began, and how many of its events have
    /// fired.
    /// </summary>
    static Dictionary<Animator, (string Clip, float Start, int Fired)> playing = new Dictionary<Animator, (string, float, int)>();
    /// <summary>
    /// Last text reported per label, so Status lists only labels that are new or whose text
    /// changed.
    /// </summary>
    static Dictionary<Text, string> shown = new Dictionary<Text, string>();

    /// <summary>
    /// The first matching check wins. A player whose state is not Dead always returns at its check:
    /// Attacks 4 gives Charge, 6 gives Skill, 2 gives Punch, and 0 gives no clip.
    /// </summary>
    static string ClipOf(Animator a) {
        GameObject o = a.gameObject;
        int attack = a.GetInteger("Attacks");
        if (a.State == "Dead") return "Dead";
        if (o.GetComponent<Controller>() != null) return attack == 4 ? "Charge" : attack >= 5 ? "Skill" : attack > 0 ? "Punch" : null;
        if (o.GetComponent<Enmity1>() != null && attack == 1) return "Robot Punch";
        if (o.GetComponent<WitEnemys>() != null && attack > 0) return "Combo";
        if (a.GetBool("hit")) return "Hit";
        if (a.GetBool("Close")) return "Close";
        return o.GetComponent<other>() != null ? "Effect" : null;
    }

    static void Animate() {
        // The animators are collected into a list first, so objects that the sent messages create
        // or destroy don't disturb the loop; skipped animators keep their entry unchanged.
        foreach (Animator a in Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Animator>()).Where(a => a.enabled).ToList()) {
            string clip = ClipOf(a);
            // An animator seen for the first time gets the default entry, which has no clip.
            playing.TryGetValue(a, out var now);
            if (clip != now.Clip) {
                // Charge sends StatePlusPW with 1 at its start, so leaving it sends 0.
                if (now.Clip == "Charge") a.SendMessage("StatePlusPW", 0);
                now = (clip, Time.time, 0);
            }
            if (clip == null) { playing[a] = now; continue; }
            var (length, events) = Clips[clip];
            // Fires all due events, several in one frame if needed; the 0.001 s margin absorbs
            // float rounding, so an event at 0.3 fires once 0.299 s have passed.
            while (now.Fired < events.Length && Time.time - now.Start >= events[now.Fired].At - 0.001f && a) {
                string message = events[now.Fired++].Message;
                // Clearing the bool lets ClipOf drop Close, so setting it again starts the clip
                // anew.
                if (clip == "Close" && now.Fired == events.Length) a.SetBool("Close", false);
                // Skill passes the current Attacks value; other clips pass null, which a handler
                // with one value-type parameter receives as that type's default.
                a.SendMessage(message, clip == "Charge" ? 1 : clip == "Skill" ? a.GetInteger("Attacks") : null);
            }
            if (length > 0 && Time.time - now.Start >= length) now = (clip, Time.time, 0);
            playing[a] = now;
        }
    }

    public static void Frames(int count) {
        // Stops early once quit was called; clip events are checked after each frame's scripts
        // have run.
        for (int i = 0; i < count && !Engine.QuitCalled; i++) {
            Engine.Step();
            Animate();
        }
    }

    public static void Start() {
        Engine.Reset();
        playing.Clear();
        shown.Clear();
        Scenes.Register();
        Engine.LoadScene("Menu");
        // The one frame lets the menu scripts run Awake and Start before the first status.
        Frames(1);
    }

    static T Find<T>(string name) {
        // The fallback also finds inactive panels; a name found nowhere throws, and Main reports
        // that as an error.
        GameObject o = GameObject.Find(name) ?? Engine.Objects.FirstOrDefault(g => g.name == name);
        if (o == null) throw new KeyNotFoundException("no " + name + " in this scene");
        return o.GetComponent<T>();
    }

    // One typed line: keys, frames or a click on the button that calls the handler.
    public static void Run(string line) {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // "wait 50" gives 50 and "level 3" gives 3; a missing or non-numeric second word gives 0.
        int n = w.Length > 1 && int.TryParse(w[1], out int v) ? v : 0;
        // Key names match in any case: "press space" gives KeyCode.Space.
        KeyCode key = w.Length > 1 && Enum.TryParse(w[1], true, out KeyCode k) ? k : KeyCode.None;
        switch (w[0]) {
            // The key counts as pressed for the next frame only, and as held until release.
            case "hold": Engine.KeyDown(key); Frames(1); break;
            case "release": Engine.KeyUp(key); Frames(1); break;
            case "press": Engine.KeyDown(key); Frames(1); Engine.KeyUp(key); Frames(1); break;
            case "wait": Frames(n); break;
            case "quit": Application.Quit(); break;
            case "play": Find<Buttons>("Menu").OnPlay(); break;
            case "store": Find<Buttons>("Menu").OnStore(); break;
            case "upgrade": Find<Buttons>("Menu").OnUpgrade(); break;
            case "credit": Find<Buttons>("Menu").OnCredit(); break;
            case "exit": Find<Buttons>("Menu").OnExit(); break;
            case "level": Find<LevelSelect>("Level Select").OnPlayLevel(n); break;
            case "next": Find<LevelSelect>("Level Select").Next(); break;
            case "back": Find<LevelSelect>("Level Select").Back(); break;
            case "buy": Find<Store>("Store").HanleClick(n); break;
            case "yes": Find<Warning>("Warning").OnYes(); break;
            case "no": Find<Warning>("Warning").OnNo(); break;
            case "rate": Find<Rating>("Rating").RatingUs(); break;
            case "share": Find<Shared>("Shared").Shares(); break;
            case "close":
                // Closes the first open panel in this order; level scenes hold an active label
                // named Warning with no Warning script, hence the script check.
                if (GameObject.Find("Warning")?.GetComponent<Warning>() != null) Find<Warning>("Warning").OnNo();
                else if (GameObject.Find("Level Select") != null) Find<LevelSelect>("Level Select").OnClose();
                else if (GameObject.Find("Store") != null) Find<Store>("Store").Close();
                else if (GameObject.Find("Credit") != null) Find<Credit>("Credit").CloseGUI();
                else if (GameObject.Find("Upgrade") != null) GameObject.Find("Upgrade").SetActive(false);
                break;
            default: Console.WriteLine("unknown command: " + line); return;
        }
        // Every known command ends with one more frame, so a click's effects show in the status;
        // an unknown one returns before running any.
        Frames(1);
    }

    public static string Status() {
        // Parts are joined by " | "; an enemy shows as, for example, "Robot 300 at 12.0".
        List<string> parts = new List<string> { Application.loadedLevelName };
        GameObject player = GameObject.Find("Player");
        if (player != null) {
            Vector3 p = player.transform.position;
            parts.Add(string.Format("player ({0:0.0}, {1:0.0}) health {2} power {3} hearts {4}", p.x, p.y,
                player.GetComponent<HealthManager>().currentHealth, player.GetComponent<PowerManager>().CurrentPower, Library.heart));
        }
        parts.Add("coins " + Library.GetCoins());
        foreach (Text t in Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Text>()).Where(t => t.enabled)) {
            // Newlines become spaces; disabled labels are neither shown nor recorded.
            if (!shown.TryGetValue(t, out string was) || was != t.text) parts.Add("\"" + t.text.Replace("\n", " ") + "\"");
            shown[t] = t.text;
        }
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy)) {
            EnmitysHealth eh = o.GetComponent<EnmitysHealth>();
            EnemysHealth es = o.GetComponent<EnemysHealth>();
            if (eh != null || es != null) parts.Add(string.Format("{0} {1} at {2:0.0}", o.name, eh != null ? eh.CurrentHealth : es.CurrentHealth, o.transform.position.x));
        }
        return string.Join(" | ", parts);
    }

    public static void Main() {
        Start();
        Console.WriteLine(Status());
        string line;
        while (!Engine.QuitCalled && (line = Console.ReadLine()) != null) {
            // Only a failed Find is caught, so the loop goes on after it.
            try { Run(line); } catch (KeyNotFoundException e) { Engine.Errors.Add(e.Message); }
            Console.WriteLine(Status());
            // Errors from the command go to standard error after the status, then are cleared.
            foreach (string error in Engine.Errors) Console.Error.WriteLine(error);
            Engine.Errors.Clear();
        }
    }
}
