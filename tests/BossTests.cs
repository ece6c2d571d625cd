/*
 * Integration tests for the boss scripts. Each Fact calls Play.Level, builds a boss from named
 * child objects, colliders and inspector values, and drives frames through Host.Run and
 * Host.Frames. It then asserts on positions, animator states, player health, label text and the
 * Hole clones left behind. CallHole is attached to the boss object in B1 and B2 and to the Bosses
 * parent in B3. Those tests check for Hole(Clone) only after the boss or its parent has been
 * destroyed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests {
    /// <summary>
    /// Shorthand for Scenes.Obj with the Untagged tag and Default layer. Passing active=false
    /// builds children that the scripts are expected to switch on later, such as Doors and Big
    /// Thunders.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true) { return Scenes.Obj(name, parent, x, y, "Untagged", "Default", active); }
    /// <summary>
    /// Gives each CallHole a fresh Hole effect. The tests later look the effect up by its clone
    /// name, Hole(Clone).
    /// </summary>
    static GameObject Hole() { return Scenes.Effect("Hole"); }

    /// <summary>
    /// The dragon carries a 14x4 box, a disabled 2x2 box and a disabled trigger circle, with
    /// Bottom, Right and Top marks under Script. After an 80-frame wait the Doors must be active
    /// and unparented and the dragon above y=4. A camera shake must follow within 200 frames, and
    /// destroying Script must remove the whole boss and leave one Hole.
    /// </summary>
    [Fact]
    public void B1_DragonBossWakesRisesDivesShakesHurtsAndLeavesTheHole() {
        Play.Level();
        GameObject d = Obj("Dragon Boss", null, 6, 1);
        d.Add<Rigidbody2D>(r => { r.gravityScale = 0; r.freezeRotation = true; });
        d.Add<AudioSource>();
        d.Box(14, 4, true);
        d.Box(2, 2, true).enabled = false;
        d.Add<CircleCollider2D>(c => { c.radius = 2; c.isTrigger = true; c.enabled = false; });
        d.Add<CallHole>(c => c.Hole = Hole());
        GameObject script = Obj("Script", d.transform);
        script.Add<Animator>();
        Obj("hb", script.transform);
        Obj("Bottom", script.transform, 0, -1);
        Obj("Right", script.transform, 1, 0);
        Obj("Top", script.transform, 0, 1);
        GameObject doors = Obj("Doors", d.transform, 0, 0, false);
        d.Add<DragonBoss>(b => { b.Effect = Scenes.Effect("Quake"); b.SoundExplosion = new AudioClip("boom"); b.SoundDragon = new AudioClip("roar"); });
        Host.Run("wait 80");
        Assert.True(doors.activeSelf && doors.transform.parent == null);
        Assert.True(d.transform.position.y > 4);
        bool shook = false;
        // Polls one frame at a time and stops at the first frame where MainCamera.IsShake is true.
        // If the loop reaches 200 frames without a shake, the assert below fails.
        for (int i = 0; i < 200 && !shook; i++) {
            Host.Frames(1);
            shook = Camera.main.GetComponent<MainCamera>().IsShake;
        }
        Assert.True(shook);
        // Health starts at 1000, which B2's loop relies on, so 750 means 250 has been lost by this
        // point.
        Assert.Equal(750, Play.Health());
        // Destroying the Script child ends the fight here. Thirty frames later the Dragon Boss
        // object itself must compare equal to null, and exactly one Hole clone must exist.
        Object.Destroy(script);
        Host.Run("wait 30");
        Assert.True(d == null);
        Assert.Equal(1, Play.Count("Hole(Clone)"));
    }

    /// <summary>
    /// The eyebot gets a Right probe 0.6 ahead, an 'info kills' label and a TimeDestroy of 10, then
    /// serves as the template the Boss PC sends. With TotalKill=2 the boss counter must read '0/2'
    /// before any kill and '2/2' after two. The boss must then play Dead and be removed with a Hole
    /// left.
    /// </summary>
    [Fact]
    public void B2_BossPCSendsEyebotsCountingKillsThunderingOnMissesUntilItDies() {
        Play.Level();
        GameObject bot = Play.Enemy("Eyebot", 0, 0, "Enemys");
        bot.GetComponent<Rigidbody2D>().gravityScale = 0;
        bot.transform.FindChild("Right").localPosition = new Vector3(0.6f, 0, 0);
        Scenes.Label("Count", Obj("info kills", bot.transform).transform);
        bot.Add<eyebot>(e => e.TimeDestroy = 10);
        GameObject boss = Obj("Boss PC", null, -6, 1);
        boss.Box(16, 6, true);
        boss.Add<Animator>();
        boss.Add<AudioSource>(a => a.clip = new AudioClip("thunder"));
        boss.Add<CallHole>(c => c.Hole = Hole());
        Text count = Scenes.Label("Count", Obj("Info kills", boss.transform).transform);
        GameObject thunders = Obj("Big Thunders", boss.transform, 0, 0, false);
        // Engine.Prefab(bot) is passed as the boss's eyebot template. The kill loop below finds
        // the spawned copies by the name 'Eyebot(Clone)'.
        BossPC pc = boss.Add<BossPC>(b => { b.eyebot = Engine.Prefab(bot); b.TotalKill = 2; b.WaitInt = 0.5f; });
        // Runs until health first drops from 1000, or for 150 frames. A 70-point loss gives 930,
        // and by then Big Thunders must be on with no kills counted.
        for (int i = 0; i < 150 && Play.Health() == 1000; i++) Host.Frames(1);
        Assert.Equal(930, Play.Health());
        Assert.True(thunders.activeSelf);
        Assert.Equal("0/2", count.text);

        // Each frame, kills every living clone that has moved more than 2 units right of the
        // boss's x=-6. The loop ends once CountKillEnemys reaches 2 or after 200 frames. The
        // CurrentHealth > 0 check damages each clone only once.
        for (int i = 0; i < 200 && pc.CountKillEnemys < 2; i++) {
            Host.Frames(1);
            foreach (EnemysHealth eh in Engine.Objects.Where(o => o.name == "Eyebot(Clone)").Select(o => o.GetComponent<EnemysHealth>())) {
                if (eh.CurrentHealth > 0 && eh.transform.position.x > -4) eh.ChangedHealth(-1000);
            }
        }
        Assert.Equal("2/2", count.text);
        Assert.Equal("Dead", boss.GetComponent<Animator>().State);
        Host.Run("wait 30");
        Assert.True(boss == null);
        Assert.True(Play.Count("Hole(Clone)") > 0);
    }

    /// <summary>
    /// Two bosses share a Bosses parent that holds BossMore and CallHole. The mage's Script has a
    /// 20x10 box and a MageNew whose Boss is the inactive Piccolo. After 80 frames Lock Ground must
    /// be on, with at least 10 bullets fired and 50 health lost. The mage's death must free
    /// Piccolo, and the last boss's death must place the Hole where it stood.
    /// </summary>
    [Fact]
    public void B3_MageRainsBulletsItsDeathFreesTheNextBossAndTheLastLeavesTheHole() {
        Play.Level();
        GameObject bosses = Obj("Bosses", null, 5, 1);
        bosses.Add<CallHole>(c => c.Hole = Hole());
        bosses.Add<BossMore>();
        GameObject mage = Play.Enemy("mage new", 5, 1, "Enemys");
        mage.transform.SetParent(bosses.transform);
        GameObject lockGround = Obj("Lock Ground", mage.transform, 0, 0, false);
        // Limits marks: Top 1.5 above and Bottom 0.5 below the mage, while Left (-6) and Right
        // (-4) both lie to its left.
        GameObject limits = Obj("Limits", mage.transform);
        Obj("Top", limits.transform, 0, 1.5f);
        Obj("Bottom", limits.transform, 0, -0.5f);
        Obj("Left", limits.transform, -6, 0);
        Obj("Right", limits.transform, -4, 0);
        GameObject next = Play.Enemy("Piccolo", 8, 1, "Enemys");
        next.transform.SetParent(bosses.transform);
        next.SetActive(false);
        GameObject bullet = Obj("Mage Bullet");
        bullet.Add<CircleCollider2D>(c => { c.radius = 0.3f; c.isTrigger = true; });
        bullet.Add<SpriteRenderer>();
        bullet.Add<Animator>();
        bullet.Add<AudioSource>(a => a.clip = new AudioClip("hum", 0.2f));
        bullet.Add<MageBullet>(m => m.TimeExplsion = 0.5f);
        GameObject script = Obj("Script", mage.transform);
        script.Box(20, 10, true);
        script.Add<MageNew>(m => { m.Boss = next; m.bullet = Engine.Prefab(bullet); });
        Host.Run("wait 80");
        Assert.True(lockGround.activeSelf);
        Assert.True(Play.Count("Mage Bullet(Clone)") >= 10);
        Assert.Equal(950, Play.Health());

        // Killing the mage through EnemysHealth must, within 20 frames, activate Piccolo and
        // detach Lock Ground from the mage so it survives the mage's removal.
        mage.GetComponent<EnemysHealth>().ChangedHealth(-1000);
        Host.Run("wait 20");
        Assert.True(next.activeSelf && lockGround.transform.parent == null);
        Object.Destroy(mage);
        Host.Run("wait 2");
        // Moves Piccolo to x=12 before it dies. The final assert can then check that the Hole
        // appears at 12, to one decimal place.
        Play.At(next, 12, 1);
        next.GetComponent<EnemysHealth>().ChangedHealth(-1000);
        Host.Run("wait 1");
        Object.Destroy(next);
        Host.Run("wait 2");
        // Once both children are destroyed, the Bosses parent is expected to remove itself.
        Assert.True(bosses == null);
        Assert.Equal(12, GameObject.Find("Hole(Clone)").transform.position.x, 1);

        // A bullet that exploded on the player hurts once, however often the player walks back into it.
        GameObject p = GameObject.Find("Player");
        // Moves the player to x=20, away from the fight, then instantiates the bullet template
        // directly on the player.
        Play.At(p, 20, 1);
        Host.Run("wait 2");
        Object.Instantiate(bullet, p.transform.position, Quaternion.identity);
        Host.Run("wait 30");
        // Health was 950 before this bullet, so 900 means it did 50. Walking 3 units away and back
        // must not change that.
        Assert.Equal(900, Play.Health());
        Play.At(p, p.transform.position.x + 3, 1);
        Host.Run("wait 2");
        Play.At(p, p.transform.position.x - 3, 1);
        Host.Run("wait 2");
        Assert.Equal(900, Play.Health());
    }

    /// <summary>
    /// The Heart Shadow caller (20x10 box, LimitBottom mark) spawns copies of the Shadow template.
    /// The first copy must appear at x=-1, bring the player to 900 or less and be in Down. After
    /// OnDead its HealthBar/Time text must read 4, and the copy must be gone after a further
    /// 100-frame wait.
    /// </summary>
    [Fact]
    public void B4_HeartShadowCallsShadowsThatShootCountDownAndGo() {
        Play.Level();
        GameObject shot = Obj("Shadow Shot");
        shot.Add<Rigidbody2D>(r => r.isKinematic = true);
        shot.Box(0.5f, 0.5f, true);
        shot.Add<Animator>();
        shot.Add<ShadowEffect>();
        GameObject shadow = Obj("Shadow");
        shadow.Add<Animator>();
        shadow.Add<SpriteRenderer>();
        shadow.Box(1, 2, true);
        shadow.Add<ShadowBoss>(s => s.EffectSkill = Engine.Prefab(shot));
        // The Time label starts inactive under HealthBar. The countdown check reads its Text after
        // OnDead.
        GameObject time = Obj("Time", Obj("HealthBar", shadow.transform).transform, 0, 0, false);
        time.Add<Text>();
        time.Add<Outline>();
        GameObject heart = Play.Enemy("Shadow Heart", 5, 1, "Enemys");
        GameObject caller = Obj("Heart Shadow", heart.transform);
        caller.Box(20, 10, true);
        Obj("LimitBottom", caller.transform, 0, -1);
        caller.Add<HeartShadow>(h => h.ShadowBoss = Engine.Prefab(shadow));
        Host.Run("wait 60");
        GameObject first = GameObject.Find("Shadow(Clone)");
        Assert.Equal(-1, first.transform.position.x, 1);
        Host.Run("wait 160");
        Assert.True(Play.Health() <= 900);
        Assert.Equal("Down", first.GetComponent<Animator>().State);
        // SendMessage calls OnDead by name, so the shadow's death path runs without any damage
        // being dealt.
        first.SendMessage("OnDead");
        Host.Run("wait 25");
        Assert.Equal("4", first.transform.FindChild("HealthBar").FindChild("Time").GetComponent<Text>().text);
        Host.Run("wait 100");
        Assert.True(first == null);
    }

    /// <summary>
    /// Two parts run in one test. A Disciple with a 20x10 box and TimeCreate=1 must cast a Cast
    /// copy that costs 50 and has its Animator enabled. A piccoloEA4 Leap under Piccolo with
    /// NewWalkX=-10 must then be above y=4 after 20 frames and, 30 frames later, have cost 10 more
    /// with its Animator enabled.
    /// </summary>
    [Fact]
    public void B5_DiscipleCastsAtThePlayerInRangeAndPiccoloLeapsOntoThePlayer() {
        GameObject p = Play.Level();
        GameObject cast = Obj("Cast");
        cast.Add<Rigidbody2D>(r => r.gravityScale = 0);
        cast.Add<CircleCollider2D>(c => { c.radius = 0.5f; c.isTrigger = true; });
        // The Animator starts disabled, so the later assert can tell that the script switched it
        // on.
        cast.Add<Animator>().enabled = false;
        cast.Add<DiscipleEffect>();
        GameObject disciple = Obj("Disciple", null, 5, 1);
        disciple.Box(20, 10, true);
        disciple.Add<Disciple>(d => { d.Effect = Engine.Prefab(cast); d.TimeCreate = 1; });
        Host.Run("wait 60");
        Assert.Equal(950, Play.Health());
        Assert.True(GameObject.Find("Cast(Clone)").GetComponent<Animator>().enabled);
        // Removes the disciple so that only the leap can account for the drop from 950 to 940.
        Object.Destroy(disciple);

        GameObject leap = Obj("Leap", Obj("Piccolo", null, -3, 1).transform);
        leap.Add<Rigidbody2D>(r => r.gravityScale = 0);
        leap.Add<SpriteRenderer>();
        leap.Add<Animator>().enabled = false;
        leap.Box(1, 1, true);
        leap.Add<piccoloEA4>(l => { l.NewWalkX = -10; l.AudioExplosion = new AudioClip("boom"); });
        Host.Run("wait 20");
        Assert.True(leap.transform.position.y > 4);
        Host.Run("wait 30");
        Assert.Equal(940, Play.Health());
        Assert.True(leap.GetComponent<Animator>().enabled);
    }

    /// <summary>
    /// After D is held for 20 frames, the dragon must carry the player past x=8 with their gap held
    /// to one decimal place, and the Arena Wall must rise. The camera must chase at some point and
    /// the dragon must be gone. Afterwards the robot must be in Shooter with Fire and its health
    /// on, and the pervent piece must be off and retagged Ground. One Shoot must cost 10.
    /// </summary>
    [Fact]
    public void B6_TheChestLetsThePlayerRideTheDragonAndEnmity10LaunchesAndShoots() {
        GameObject p = Play.Level();
        Obj("Chest", null, 0.5f, 1).Add<Chest>().gameObject.Box(1, 1, true);
        GameObject dragon = Scenes.Obj("dragon", null, 5, 3, "Untagged", "Dragon");
        dragon.Add<Rigidbody2D>(r => r.gravityScale = 0);
        dragon.Box(3, 1, true);
        dragon.Box(3, 4, true);
        GameObject speech = Obj("Speech", dragon.transform);
        Dragon ride = dragon.Add<Dragon>(d => d.mask_ground = Play.Mask("Ground"));
        Scenes.Obj("Dragon End", null, 20, 3, "Ground", "Ground").Box(1, 1, true);
        GameObject pieces = Scenes.Obj("Pervent", null, 25, 1, "pervent");
        pieces.Box(1, 1, true);
        pervent piece = pieces.Add<pervent>(v => v.IsAction = true);
        GameObject arena = Obj("Lock Ground", null, 6, 1);
        arena.Box(1, 2, true);
        GameObject wall = Obj("Arena Wall", arena.transform, 0, 0, false);
        arena.Add<LockGround>(l => l.UseDragon = false);

        GameObject robot = Obj("Red Robot", null, 14, 3);
        Obj("Point", robot.transform, -3, 0);
        Obj("Sign", robot.transform);
        Obj("Right", robot.transform, 1, 0);
        GameObject fire = Obj("Fire", robot.transform, 1, 0, false);
        Obj("Health Bar", robot.transform, 0, 1, false);
        robot.Add<Rigidbody2D>(r => r.gravityScale = 0);
        robot.Box(2, 2);
        robot.Add<SpriteRenderer>(s => s.sprite = Scenes.Art("robot", 2, 2));
        robot.Add<Animator>();
        robot.Add<AudioSource>();
        // The robot's health component starts disabled. The final asserts expect it enabled once
        // the robot starts fighting.
        robot.Add<EnmitysHealth>(h => { h.TotalHealth = h.CurrentHealth = 100; h.enabled = false; });
        GameObject rock = Obj("Rock Walk");
        rock.Add<Rigidbody2D>();
        GameObject bullet = Obj("Bolt");
        bullet.Add<Rigidbody2D>(r => r.isKinematic = true);
        // Enmity10's ground mask covers both the Dragon and Ground layers, and its dragon field
        // points at the ride built above.
        robot.Add<Enmity10>(e => { e.dragon = ride; e.mask_ground = Play.Mask("Dragon", "Ground"); e.bullet = Engine.Prefab(bullet); e.RockWalk = rock; });

        Host.Run("wait 2");
        Assert.False(dragon.GetComponent<BoxCollider2D>().isTrigger);
        Assert.False(speech.activeSelf);
        Host.Run("hold D");
        Host.Run("wait 20");
        Host.Run("release D");
        Host.Run("wait 30");
        // Measures the player-to-dragon gap during the ride and compares it 30 frames later, to
        // check the player moves with the dragon.
        float offset = p.transform.position.x - dragon.transform.position.x;
        Host.Run("wait 30");
        Assert.True(dragon.transform.position.x > 8);
        Assert.Equal(offset, p.transform.position.x - dragon.transform.position.x, 1);
        Assert.True(wall.activeSelf);
        bool chased = false;
        // Runs a fixed 150 frames and ORs LeftCamera on each one. A chase on any frame counts,
        // even though LeftCamera must be false again by the end.
        for (int i = 0; i < 150; i++) {
            Host.Frames(1);
            chased |= Camera.main.GetComponent<MainCamera>().LeftCamera;
        }
        Assert.True(chased);
        Assert.True(dragon == null);
        // Reads the destroyed dragon's last x. Library.SavePosition is expected to hold that x,
        // rounded to whole units.
        Assert.Equal(dragon.transform.position.x, Library.SavePosition.Value.x, 0);
        Assert.Equal("Shooter", robot.GetComponent<Animator>().State);
        Assert.True(fire.activeSelf && robot.GetComponent<EnmitysHealth>().enabled);
        Assert.False(piece.IsAction);
        Assert.Equal("Ground", pieces.tag);
        Assert.False(Camera.main.GetComponent<MainCamera>().LeftCamera);
        int health = Play.Health();
        robot.SendMessage("Shoot");
        Assert.Equal(health - 10, Play.Health());
    }
}
