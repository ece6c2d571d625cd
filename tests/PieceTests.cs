/*
 * Builds small layouts by hand inside a loaded level, attaching level pieces (a condition door, a
 * door warning, a black button, an object spawner, an enemy-wave arena and a boss exit hole) to
 * bare objects, then checks their effects after waiting frames. The child names and nesting
 * created here ("doors", "info kills", "Info", "Boxes", spawn points with a "From" child) are the
 * layout these pieces work on. Unity's overloaded == makes a destroyed object compare equal to
 * null, which is how removals are checked.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PieceTests {
    /// <summary>
    /// Makes an untagged object on the Default layer at (x, y), optionally under a parent and
    /// optionally inactive.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true) {
        return Scenes.Obj(name, parent == null ? null : parent.transform, x, y, "Untagged", "Default", active);
    }

    [Fact]
    public void X1_ConditionDoorOpensWhenItsEnemiesAreDeadAndDoorWarningWhenItsGuardDies() {
        Play.Level();
        GameObject a = Obj("Foe A"), b = Obj("Foe B"), door = Obj("Condition Door", null, 3, 1);
        door.Box(8, 4, true);
        // The leaf's Animator starts disabled; enabling it is the door opening.
        Animator leaf = Obj("Leaf", Obj("doors", door)).Add<Animator>(l => l.enabled = false);
        leaf.gameObject.Add<other>();
        Text count = Scenes.Label("Count", Obj("info kills", door).transform);
        door.Add<ConditionDoor>(c => c.Enemys = new[] { a, b });
        Host.Run("wait 1");
        // The kill counter reads killed over total, starting at "0/2".
        Assert.Equal("0/2", count.text);
        Object.Destroy(a);
        Host.Run("wait 30");
        Assert.Equal("1/2", count.text);
        Assert.True(leaf != null);
        Assert.False(leaf.enabled);
        // Once both listed enemies are gone, the door opens, plays clip 2 on the fourth
        // AudioSource and destroys itself within 30 frames.
        Object.Destroy(b);
        Host.Run("wait 2");
        Assert.Equal("2/2", count.text);
        Assert.True(leaf.enabled);
        SoundEffects sounds = Play.Get<SoundEffects>("Sound Effects");
        Assert.Equal(sounds.clips[2], sounds.GetComponents<AudioSource>()[3].clip);
        Host.Run("wait 30");
        Assert.True(door == null);

        GameObject guard = Play.Enemy("Guard", 8, 1, "Enemys");
        Animator gate = Obj("Gate", Obj("doors", guard)).Add<Animator>(l => l.enabled = false);
        guard.Add<DoorWarning>();
        Host.Run("wait 1");
        // Killing the guard that carries DoorWarning enables its gate's Animator.
        guard.GetComponent<EnemysHealth>().ChangedHealth(-1000);
        Host.Run("wait 1");
        Assert.True(gate.enabled);
    }

    [Fact]
    public void X2_BlackButtonFreesItsObjectWhileStoodOnCreateObjectAndOtherDestroy() {
        GameObject p = Play.Level();
        Play.At(p, -5, 1);
        // The gate starts fully frozen; the button sits at x 3 as a thin trigger.
        Rigidbody2D gate = Obj("Gate", null, 10, 3).Add<Rigidbody2D>(r => r.constraints = RigidbodyConstraints2D.FreezeAll);
        GameObject button = Obj("Button", null, 3, 0.1f);
        button.Box(1, 0.2f, true);
        SpriteRenderer look = button.Add<SpriteRenderer>();
        button.Add<blackButton>(b => b.obj = gate.gameObject);
        Host.Run("wait 1");
        Play.At(p, 3, 1);
        Host.Run("wait 2");
        // While the player stands on the button, only X and rotation stay frozen and the button
        // turns blue; stepping off freezes all again and turns it black.
        Assert.Equal(RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation, gate.constraints);
        Assert.Equal(Library.HexColor("#00A0FFFF"), look.color);
        Play.At(p, -5, 1);
        Host.Run("wait 2");
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, gate.constraints);
        Assert.Equal(Library.HexColor("#000000FF"), look.color);
        // A Rigidbody crate tagged "box" resting on the button also frees the gate, which then
        // falls below y 3.
        GameObject crate = Scenes.Obj("Crate", null, 3, 1, "box");
        crate.Add<Rigidbody2D>();
        crate.Box(1, 1);
        Host.Run("wait 5");
        Assert.True(gate.transform.position.y < 3);

        GameObject hidden = Obj("Reward", null, 0, 0, false), guard = Play.Enemy("Guard", 8, 1);
        guard.Add<CreateObject>(c => c.obj = hidden);
        Host.Run("wait 1");
        // The guard's death activates the hidden reward and removes its CreateObject component.
        guard.GetComponent<EnmitysHealth>().MinusHealth(1000, Vector2.zero);
        Host.Run("wait 1");
        Assert.True(hidden.activeSelf);
        Assert.Null(guard.GetComponent<CreateObject>());
        GameObject smoke = Obj("Smoke");
        // The other component's DestroyThis message destroys its own object.
        smoke.Add<other>().SendMessage("DestroyThis");
        Host.Run("wait 1");
        Assert.True(smoke == null);
    }

    [Fact]
    public void X3_StillArenaSendsRobotsThenFrogsCountingEachWaveMovingTheCameraAndShowingItsBox() {
        Play.Level();
        GameObject arena = Obj("Still"), info = Obj("Info", arena), boxes = Obj("Boxes", arena);
        Text total = Scenes.Label("Total", Obj("Panel", info).transform);
        SpriteRenderer icon = Obj("Icon", info).Add<SpriteRenderer>();
        GameObject box1 = Obj("Box 1", boxes, 0, 0, false), box2 = Obj("Box 2", boxes, 0, 0, false);
        Obj("From", Obj("Frog Spawn", arena, 20, 1), -2, 0);
        Obj("From", Obj("Robot Spawn", arena, 10, 1), -2, 0);
        // Two waves: one robot then one frog, with totals of 2 and 1 kills, refilled from spawner
        // prefabs.
        still s = arena.Add<still>(st => {
            st.enmitys1 = new[] { Obj("Robot One") }; st.enmitys2 = new[] { Obj("Frog One") }; st.totals = new[] { 2, 1 };
            st.robot = Engine.Prefab(Obj("Robot Spawnling")); st.Frog = Engine.Prefab(Obj("Frog Spawnling")); st.frog = Scenes.Art("frog");
        });
        MainCamera mc = Camera.main.GetComponent<MainCamera>();
        Host.Run("wait 1");
        Assert.Equal("0/2", total.text);
        // Each robot killed below the wave total is replaced by a clone at the Robot Spawn's
        // "From" point, x 10 minus 2.
        Object.Destroy(s.enmitys1[0]);
        Host.Run("wait 60");
        Assert.Equal("1/2", total.text);
        Assert.Equal("Robot Spawnling(Clone)", s.enmitys1[0].name);
        Assert.InRange(s.enmitys1[0].transform.position.x, 8, 10);
        Object.Destroy(s.enmitys1[0]);
        Host.Run("wait 1");
        Assert.Equal("2/2", total.text);
        // Finishing a wave moves the camera and locks the player's health; 20 frames later the
        // camera rests at x 92.
        Assert.True(mc.MoveCamera && Play.Get<HealthManager>("Player").lockHealth);
        Host.Run("wait 20");
        Assert.Equal(92, mc.transform.position.x);
        // The next wave shows Box 1, the frog icon and a fresh "0/1" count.
        Assert.True(box1.activeSelf);
        Assert.Equal(s.frog, icon.sprite);
        Assert.Equal("0/1", total.text);
        Host.Run("wait 60");
        Assert.False(mc.MoveCamera);
        Object.Destroy(s.enmitys2[0]);
        Host.Run("wait 20");
        // The final wave's kill shows Box 2 and hides the info panel.
        Assert.True(box2.activeSelf);
        Assert.False(info.activeSelf);
    }

    [Fact]
    public void X4_ADeadBossLeavesTheExitHoleWhereItFell() {
        Play.Level();
        GameObject boss = Play.Enemy("Boss", 3, 1);
        // The hole effect is spawned where the boss dies, here x 3, and the boss is gone within 30
        // frames.
        boss.Add<CallHole>(c => c.Hole = Scenes.Effect("Hole"));
        Host.Run("wait 1");
        boss.GetComponent<EnmitysHealth>().MinusHealth(1000, Vector2.zero);
        Host.Run("wait 30");
        Assert.True(boss == null);
        Assert.Equal(3, GameObject.Find("Hole(Clone)").transform.position.x, 1);
    }
}
