/*
 * Integration tests for the regular enemy scripts. Each Fact calls Play.Level, builds an enemy
 * with Play.Enemy or a Scenes helper, attaches its script with layer masks from Play.Mask, and
 * runs frames through Host. The asserts cover patrol spans, facing read from localScale.x,
 * animator parameters, player health, coins and clone counts. Animation-event handlers are called
 * by name with SendMessage, so each damage figure is checked right after the call that deals it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests {
    /// <summary>
    /// Shorthand for Engine.Prefab, used to turn a configured object into the template a script
    /// spawns from.
    /// </summary>
    static GameObject Prefab(GameObject o) { return Engine.Prefab(o); }

    // The lowest and highest x an enemy walks to in the given frames.
    static (float, float) Reach(GameObject e, int frames) {
        // Both bounds start at the current x, so zero frames returns (x, x). Each frame's x can
        // only widen the span.
        float min = e.transform.position.x, max = min;
        for (int i = 0; i < frames; i++) {
            Host.Frames(1);
            min = System.Math.Min(min, e.transform.position.x);
            max = System.Math.Max(max, e.transform.position.x);
        }
        return (min, max);
    }

    /// <summary>
    /// Scenes.Robot(10) must patrol within about 5 to 15 while the player waits at -8. Placed 1.5
    /// units away it must punch (Attacks=1) and do damage. When the player moves 6 units right it
    /// must follow by more than one unit. With a Chase End mark 8 back and the player 20 back, it
    /// must face left yet stay right of x-6.
    /// </summary>
    [Fact]
    public void E1_Enmity1PatrolsBetweenItsMarksPunchesInReachAndChases() {
        GameObject p = Play.Level();
        Play.At(p, -8, 1);
        GameObject e = Scenes.Robot(10);
        (float min, float max) = Reach(e, 300);
        Assert.InRange(min, 4, 6);
        Assert.InRange(max, 14, 16);

        // Uses localScale.x as the facing sign. At scale 1 the player lands at x-1.5, and at scale
        // -1 at x+1.5.
        Play.At(p, e.transform.position.x - 1.5f * e.transform.localScale.x, 1);
        Host.Run("wait 40");
        Assert.Equal(1, e.GetComponent<Animator>().GetInteger("Attacks"));
        Assert.True(Play.Health() < 1000);
        float x = e.transform.position.x;
        Play.At(p, x + 6, 1);
        Host.Run("wait 20");
        Assert.True(e.transform.position.x > x + 1);

        x = e.transform.position.x;
        Scenes.Obj("Chase End", null, x - 8, 0, "Untagged", "EndPos").Box(0.5f, 0.5f, true);
        Play.At(p, x - 20, 1);
        Host.Run("wait 100");
        Assert.Equal(-1, e.transform.localScale.x);
        Assert.True(e.transform.position.x > x - 6);
    }

    /// <summary>
    /// The Bird helper builds gravity-free trigger birds facing by their own transform. A bird at
    /// 2.5 must reach the player within 20 frames, cost 30 and play Explode. A bird at 20 sent
    /// BirdDead must climb above y=2 and be removed after a further 100-frame wait.
    /// </summary>
    [Fact]
    public void E2_Enmity2BirdDivesAndExplodesOnThePlayerOrDies() {
        Play.Level();
        GameObject Bird(float x) {
            GameObject b = Play.Enemy("Bird", x, 1, "Bird");
            b.GetComponent<Rigidbody2D>().gravityScale = 0;
            b.GetComponent<BoxCollider2D>().isTrigger = true;
            b.Add<Enmity2>(m => { m.turn = b.transform; m.mask_player = Play.Mask("Player"); });
            return b;
        }
        GameObject bird = Bird(2.5f);
        Host.Run("wait 20");
        Assert.Equal(970, Play.Health());
        Assert.Equal("Explode", bird.GetComponent<Animator>().State);

        GameObject far = Bird(20);
        Host.Run("wait 2");
        far.SendMessage("BirdDead");
        Host.Run("wait 10");
        Assert.True(far.transform.position.y > 2);
        Host.Run("wait 100");
        Assert.True(far == null);
    }

    /// <summary>
    /// A Turn mark on the Pos layer under the frog at x=10 must make it face left and hop below
    /// 9.5. The frog must then turn to face a player kept ahead of it, raise Attack at 1.2 units
    /// and bite for 5. A second frog over a DeadGround mark must die within 3 frames without
    /// granting coins.
    /// </summary>
    [Fact]
    public void E3_Enmity3FrogHopsTurnsChasesBitesAndDiesOnADeadGround() {
        GameObject p = Play.Level();
        Play.At(p, -8, 1);
        GameObject Frog(float x) {
            GameObject f = Play.Enemy("Frog", x, 1);
            f.transform.FindChild("Right").localPosition = new Vector3(0.8f, 0, 0);
            f.Add<Enmity3>(m => {
                m.Right = f.transform.FindChild("Right"); m.Bottom = f.transform.FindChild("Bottom");
                m.mask_ground = Play.Mask("Ground"); m.mask_pos = Play.Mask("Pos"); m.mask_player = Play.Mask("Player");
                m.mask_dead = Play.Mask("DeadGround"); m.mask_endpos = Play.Mask("EndPos");
            });
            return f;
        }
        GameObject frog = Frog(10);
        Scenes.Obj("Turn", null, 10, 0, "Untagged", "Pos").Box(0.5f, 0.5f, true);
        Host.Run("wait 60");
        Assert.Equal(-1, frog.transform.localScale.x);
        Assert.True(frog.transform.position.x < 9.5f);

        // Keeps the player 2 units to the frog's right every frame for 60 frames, so the frog must
        // end facing right (scale 1).
        for (int i = 0; i < 60; i++) {
            Play.At(p, frog.transform.position.x + 2, 1);
            Host.Frames(1);
        }
        Assert.Equal(1, frog.transform.localScale.x);
        Play.At(p, frog.transform.position.x + 1.2f, 1);
        Host.Run("wait 2");
        Assert.True(frog.GetComponent<Animator>().GetBool("Attack"));
        frog.SendMessage("HandleAttack");
        Assert.Equal(995, Play.Health());

        GameObject doomed = Frog(30);
        Scenes.Obj("Spikes", null, 30, 0, "Untagged", "DeadGround").Box(2, 0.2f, true);
        Host.Run("wait 3");
        Assert.True(doomed.GetComponent<EnmitysHealth>().Isdead);
        Assert.Equal(0, Library.GetCoins());
    }

    /// <summary>
    /// The brawler stands on a 10-wide ground at x=5 with the player at 12. It must chase until
    /// Attacks becomes 2 and end right of x=10. Its three handlers are then called directly, and
    /// the shot's third Part must move at 50.
    /// </summary>
    [Fact]
    public void E4_Enmity4BrawlerChasesOnItsGroundPunchesShootsAndDashes() {
        GameObject p = Play.Level();
        Play.At(p, 12, 1);
        GameObject ground = Scenes.Obj("Brawler Ground", null, 5, 0);
        ground.Box(10, 0.2f, true);
        GameObject shot = Scenes.Obj("Shot");
        for (int i = 0; i < 3; i++) Scenes.Obj("Part", shot.transform);
        // Only the third Part gets a body, and it is the one whose velocity HandleAttack1 is
        // expected to set.
        shot.transform.GetChild(2).gameObject.Add<Rigidbody2D>(r => r.isKinematic = true);
        GameObject e = Play.Enemy("Brawler", 7, 1);
        e.transform.FindChild("Right").localPosition = new Vector3(0.8f, 0, 0);
        Enmity4 m = e.Add<Enmity4>(b => {
            b.Right = e.transform.FindChild("Right"); b.Bottom = e.transform.FindChild("Bottom"); b.ground = ground.transform;
            b.mask_pos = Play.Mask("Pos"); b.mask_player = Play.Mask("Player"); b.mask_endpos = Play.Mask("EndPos");
            b.Effect_1 = Prefab(shot); b.Punchs = Scenes.Clips("punch", 1);
        });
        Animator ani = e.GetComponent<Animator>();
        for (int i = 0; i < 100 && ani.GetInteger("Attacks") != 2; i++) Host.Frames(1);
        Assert.Equal(2, ani.GetInteger("Attacks"));
        Assert.True(e.transform.position.x > 10);

        // Health trace: HandleAttack2 costs 5 (1000 to 995), HandleAttack1 costs 30 (to 965), and
        // HandleAttack3 costs 40 (to 925) with the player 1.2 ahead.
        e.SendMessage("HandleAttack2");
        Assert.Equal(995, Play.Health());
        e.SendMessage("HandleAttack1");
        Assert.Equal(965, Play.Health());
        Assert.Equal(50, GameObject.Find("Shot(Clone)").transform.GetChild(2).GetComponent<Rigidbody2D>().velocity.x);
        Play.At(p, e.transform.position.x + 1.2f, 1);
        e.SendMessage("HandleAttack3");
        Assert.Equal(925, Play.Health());

        // An end mark reached while the next attack waits cancels it; past the mark the chase winds up again.
        m.DefSpeed = m.RDSpeed = 1;
        Play.At(p, 14.3f, 1);
        Scenes.Obj("End", null, e.transform.position.x + 0.3f, 0, "Untagged", "EndPos").Box(0.3f, 0.5f, true);
        for (int i = 0; i < 120 && ani.GetInteger("Attacks") != 1; i++) Host.Frames(1);
        Assert.Equal(1, ani.GetInteger("Attacks"));
    }

    /// <summary>
    /// The bomb template has a trigger circle and Enmity5. Enmity6 (the thrower) and Enmity16 (the
    /// rain) both receive the bomb object, and their throws and drops are counted as Bomb(Clone).
    /// </summary>
    [Fact]
    public void E5_BombsExplodeOnThePlayerOrAfter5sAndAreThrownOrRained() {
        Play.Level();
        GameObject bomb = Scenes.Obj("Bomb");
        bomb.Add<Rigidbody2D>();
        bomb.Add<CircleCollider2D>(c => { c.radius = 0.3f; c.isTrigger = true; });
        bomb.Add<Animator>();
        bomb.Add<Enmity5>(b => b.Explosion = new AudioClip("boom"));
        Prefab(bomb);

        // Attack is sent straight to the thrower at x=2. The thrown clone must have AutoDead set
        // and a velocity.x between -7 and -5, and within 20 frames it must cost 50 and play Boom
        // Explode.
        Scenes.Obj("Thrower", null, 2, 1).Add<Enmity6>(t => { t.boom = bomb; }).SendMessage("Attack");
        GameObject thrown = GameObject.Find("Bomb(Clone)");
        Assert.True(thrown.GetComponent<Enmity5>().AutoDead);
        Assert.InRange(thrown.GetComponent<Rigidbody2D>().velocity.x, -7, -5);
        Host.Run("wait 20");
        Assert.Equal(950, Play.Health());
        Assert.Equal("Boom Explode", thrown.GetComponent<Animator>().State);

        GameObject ground = Scenes.Obj("Rain Ground", null, 10, 0);
        ground.Box(10, 0.2f, true);
        // The rain sits at x=15, y=8 over a 10-wide ground at x=10. After 2 frames one bomb
        // exists, and after the player moves to 12 there are four. With the rain destroyed, 50
        // more is lost (to 900), and two clones remain after 250 more frames.
        Scenes.Obj("Rain", null, 15, 8).Add<Enmity16>(r => { r.ground = ground.transform; r.boom = bomb; });
        Host.Run("wait 2");
        Assert.Equal(1, Play.Count("Bomb(Clone)"));
        Play.At(GameObject.Find("Player"), 12, 1);
        Host.Run("wait 2");
        Assert.Equal(4, Play.Count("Bomb(Clone)"));
        Object.Destroy(GameObject.Find("Rain"));
        Host.Run("wait 30");
        Assert.Equal(900, Play.Health());
        Host.Run("wait 250");
        Assert.Equal(2, Play.Count("Bomb(Clone)"));
    }

    /// <summary>
    /// Two Pos-layer Turn marks at x=2 and x=10 must bound the shooter's patrol to roughly 2–4 and
    /// 8–10. With the player 2 units behind, it must turn to face left and raise Attack. Shooter
    /// must fire a bullet at -50 for 5 damage, and Attack must drop once the player's health is
    /// gone.
    /// </summary>
    [Fact]
    public void E6_Enmity7ShooterPatrolsChasesAndShootsInRange() {
        GameObject p = Play.Level();
        Play.At(p, -8, 1);
        GameObject bullet = Scenes.Obj("Bullet");
        bullet.Add<Rigidbody2D>(r => r.isKinematic = true);
        GameObject e = Play.Enemy("Shooter", 5, 1);
        e.transform.FindChild("Right").localPosition = new Vector3(0.8f, 0, 0);
        e.transform.FindChild("Bottom").localPosition = new Vector3(0.8f, -1, 0);
        e.Add<Enmity7>(m => {
            m.Right = e.transform.FindChild("Right"); m.Bottom = e.transform.FindChild("Bottom"); m.bullet = Prefab(bullet);
            m.mask_pos = Play.Mask("Pos"); m.mask_player = Play.Mask("Player"); m.mask_endpos = Play.Mask("EndPos");
        });
        Scenes.Obj("Turn", null, 10, 0, "Untagged", "Pos").Box(0.5f, 0.5f, true);
        Scenes.Obj("Turn", null, 2, 0, "Untagged", "Pos").Box(0.5f, 0.5f, true);
        (float min, float max) = Reach(e, 300);
        Assert.InRange(min, 2, 4);
        Assert.InRange(max, 8, 10);
        float x = e.transform.position.x;

        Play.At(p, x - 2, 1);
        Host.Run("wait 3");
        Assert.Equal(-1, e.transform.localScale.x);
        Assert.True(e.GetComponent<Animator>().GetBool("Attack"));
        e.SendMessage("Shooter");
        Assert.Equal(-50, GameObject.Find("Bullet(Clone)").GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(995, Play.Health());
        // MinusHealth(995, ...) removes the player's remaining 995, leaving 0. Within 3 frames the
        // shooter must stop attacking.
        p.GetComponent<HealthManager>().MinusHealth(995, 1, Vector2.zero, 0);
        Host.Run("wait 3");
        Assert.False(e.GetComponent<Animator>().GetBool("Attack"));
    }

    /// <summary>
    /// The squid sits on a 10-wide ground at x=-5. After 30 frames three Tentacle clones must
    /// exist, the first one found at the player's x to one decimal place. Its HandleDame must cost
    /// 5. The squid must keep 50 damage taken on the ground but read 100 again once lifted to y=5
    /// with gravity off.
    /// </summary>
    [Fact]
    public void E7_Enmity8TentaclesRiseUnderThePlayerAndItIsInvulnerableOffItsGround() {
        GameObject p = Play.Level();
        GameObject ground = Scenes.Obj("Tentacle Ground", null, -5, 0);
        ground.Box(10, 0.2f, true);
        GameObject tentacle = Scenes.Obj("Tentacle");
        tentacle.Box(0.5f, 2, true);
        tentacle.Add<ojbE8>();
        GameObject e = Play.Enemy("Squid", 3, 1);
        e.Add<Enmity8>(m => { m.ground = ground.transform; m.tentacles = Prefab(tentacle); m.bottom = e.transform.FindChild("Bottom"); m.mask_ground = Play.Mask("Ground"); });
        Host.Run("wait 30");
        Assert.Equal(3, Play.Count("Tentacle(Clone)"));
        // Takes the first Tentacle(Clone) found in Engine.Objects and expects it to stand under
        // the player.
        GameObject under = Engine.Objects.First(o => o.name == "Tentacle(Clone)");
        Assert.Equal(p.transform.position.x, under.transform.position.x, 1);
        under.SendMessage("HandleDame");
        Host.Run("wait 2");
        Assert.Equal(995, Play.Health());

        EnmitysHealth eh = e.GetComponent<EnmitysHealth>();
        eh.MinusHealth(50, Vector2.zero);
        Host.Run("wait 2");
        Assert.Equal(50, eh.CurrentHealth);
        e.GetComponent<Rigidbody2D>().gravityScale = 0;
        Play.At(e, 3, 5);
        Host.Run("wait 2");
        Assert.Equal(100, eh.CurrentHealth);
    }

    /// <summary>
    /// A 2x2 fire zone at the origin must drain the player while inside: 12 to 30 over the first 25
    /// frames, then 12 to 18 per 25 frames after leaving and returning. Outside the zone nothing is
    /// lost. A mine at x=10 must set Explode and, when Explosion is called, cost 200 and remove
    /// itself. A torch toggles its bridge and flames with OnAttack 0 or 1.
    /// </summary>
    [Fact]
    public void E8_BurningZonesHurtWhileInExplodersBlastAndFireSwitchesWithItsBridge() {
        GameObject p = Play.Level();
        Scenes.Obj("Fire Zone", null, 0, 1).Add<Enmity9>().gameObject.Box(2, 2, true);
        Host.Run("wait 25");
        Assert.InRange(Play.Health(), 970, 988);
        Play.At(p, 10, 1);
        Host.Run("wait 1");
        Play.At(p, 0, 1);
        Host.Run("wait 1");
        int health = Play.Health();
        Host.Run("wait 25");
        // Leaving and re-entering between the two samples checks that the burn resumes at its
        // steady rate.
        Assert.InRange(health - Play.Health(), 12, 18);
        Play.At(p, 10, 1);
        Host.Run("wait 1");
        health = Play.Health();
        Host.Run("wait 20");
        Assert.Equal(health, Play.Health());

        GameObject mine = Scenes.Obj("Mine", null, 10, 1);
        mine.Box(1, 1, true);
        mine.Add<Rigidbody2D>(r => r.isKinematic = true);
        mine.Add<Animator>();
        mine.Add<Enmity11>();
        Host.Run("wait 2");
        Assert.True(mine.GetComponent<Animator>().GetBool("Explode"));
        mine.SendMessage("Explosion");
        Assert.Equal(health - 200, Play.Health());
        Host.Run("wait 60");
        Assert.True(mine == null);

        GameObject fire = Scenes.Obj("Fire"), bridge = Scenes.Obj("Bridge");
        for (int i = 0; i < 3; i++) Scenes.Obj("Flame", fire.transform, 0, 0, "Untagged", "Default", false);
        GameObject torch = Scenes.Obj("Torch");
        torch.Add<Enmity12>(t => { t.skill = fire; t.bridge = bridge; });
        // OnAttack 0 must hide the bridge. OnAttack 1 must, after 5 frames, show the bridge and
        // the third flame, and a later 0 must hide both the bridge and the first flame.
        torch.SendMessage("OnAttack", 0);
        Assert.False(bridge.activeSelf);
        torch.SendMessage("OnAttack", 1);
        Host.Run("wait 5");
        Assert.True(bridge.activeSelf && fire.transform.GetChild(2).gameObject.activeSelf);
        torch.SendMessage("OnAttack", 0);
        Assert.False(bridge.activeSelf || fire.transform.GetChild(0).gameObject.activeSelf);
    }

    /// <summary>
    /// The striker stands on a 20-wide ground and must raise Flash within 2 frames. UseFlash must
    /// put it at the player's x to two decimal places. Four hits then show Attacks going 1, 2, 3
    /// and back to 1, at 10 each (1000 to 960). With the player above at y=6, Attack1 must rise,
    /// and HanleAttack1 must cost 50 and leave one Blast.
    /// </summary>
    [Fact]
    public void E9_Enmity13FlashesToThePlayerStrikesThreeTimesAndExplodes() {
        GameObject p = Play.Level();
        GameObject ground = Scenes.Obj("Flash Ground", null, -5, 0);
        ground.Box(20, 0.2f, true);
        GameObject e = Play.Enemy("Striker", 8, 1);
        e.transform.FindChild("Right").localPosition = new Vector3(0.3f, 0, 0);
        e.Add<Enmity13>(m => {
            m.Right = e.transform.FindChild("Right"); m.Bottom = e.transform.FindChild("Bottom"); m.Ground = ground.transform;
            m.Pos = Play.Mask("Pos"); m.mask_player = Play.Mask("Player"); m.Explosion = Scenes.Effect("Blast");
        });
        Animator ani = e.GetComponent<Animator>();
        Host.Run("wait 2");
        Assert.True(ani.GetBool("Flash"));
        e.SendMessage("UseFlash");
        Assert.Equal(p.transform.position.x, e.transform.position.x, 2);
        // Records Attacks before each hit, then ends the attack, so every cycle starts from the
        // counter the previous EndAttack left.
        int[] combo = new int[4];
        for (int i = 0; i < 4; i++) {
            Host.Run("wait 1");
            combo[i] = ani.GetInteger("Attacks");
            e.SendMessage("HanleAttack", 10);
            e.SendMessage("EndAttack");
        }
        Assert.Equal(new[] { 1, 2, 3, 1 }, combo);
        Assert.Equal(960, Play.Health());

        Play.At(p, 3, 6);
        Host.Run("wait 1");
        Assert.True(ani.GetBool("Attack1"));
        e.SendMessage("HanleAttack1");
        Assert.Equal(910, Play.Health());
        Assert.Equal(1, Play.Count("Blast(Clone)"));
    }

    /// <summary>
    /// Orbs are gravity-free with Speed -5 and WaitTime 1. The boss has 1000 total health, set to
    /// 500, and lists both orbs in em14s.
    /// </summary>
    [Fact]
    public void E10_OrbsFallExplodeAndHealTheirBossAndRespawnAndGoWithIt() {
        Play.Level();
        GameObject Orb(float x) {
            GameObject o = Scenes.Obj("Orb", null, x, 5);
            o.Add<Rigidbody2D>(r => r.gravityScale = 0);
            o.Add<Animator>();
            o.Add<SpriteRenderer>();
            o.Add<enmity14>(m => { m.Speed = -5; m.WaitTime = 1; m.mask_player = Play.Mask("Player"); m.mask_ground = Play.Mask("Ground"); });
            return o;
        }
        GameObject orb = Orb(0), spare = Orb(20);
        GameObject boss = Play.Enemy("Boss", 10, 1, "Enmitys", 1000);
        boss.Add<enmity15>(b => b.em14s = new[] { orb.GetComponent<enmity14>(), spare.GetComponent<enmity14>() });
        EnmitysHealth eh = boss.GetComponent<EnmitysHealth>();
        eh.CurrentHealth = 500;
        // Waits up to 60 frames for the first orb's Complite flag, then one more frame. By then
        // the orb must play Explosion, the boss must gain 100 (500 to 600), and HanleDame must
        // cost the player 150.
        for (int i = 0; i < 60 && !orb.GetComponent<enmity14>().Complite; i++) Host.Frames(1);
        Host.Frames(1);
        Assert.Equal("Explosion", orb.GetComponent<Animator>().State);
        Assert.Equal(600, eh.CurrentHealth);
        orb.SendMessage("HanleDame");
        Assert.Equal(850, Play.Health());

        // The nest's template is a fresh orb at x=0. Destroying the nest's only orb must be
        // answered within 60 frames by a new Orb(Clone) in slot 0.
        GameObject prefab = Prefab(Orb(0));
        e14Plus plus = Scenes.Obj("Orb Nest", null, 30, 5).Add<e14Plus>(n => { n.obj = prefab; n.objs = new[] { Orb(30) }; });
        Object.Destroy(plus.objs[0]);
        Host.Run("wait 60");
        Assert.NotNull(plus.objs[0]);
        Assert.Equal("Orb(Clone)", plus.objs[0].name);

        // A 2000-point hit kills the boss, and both orbs listed in em14s must be gone within 2
        // frames.
        eh.MinusHealth(2000, Vector2.zero);
        Host.Run("wait 2");
        Assert.True(orb == null && spare == null);
    }

    /// <summary>
    /// The flyer uses a single-element effect table whose only entry is the Ki template. With the
    /// default attack forced on, Attacks must be -1 and the flyer must move left of 10, and
    /// IntEffectAttack must cost 40 (DameAD). With the default attack off, it must close to within
    /// 1 unit of the player and do further damage. A 10-point hit must show Hit, and a lethal one
    /// Dead with 5 to 15 coins, followed by removal.
    /// </summary>
    [Fact]
    public void E11_WitEnemysFollowsCombosShootsReactsAndDiesWithCoins() {
        GameObject p = Play.Level();
        GameObject ki = Scenes.Obj("Ki");
        ki.Add<Rigidbody2D>(r => r.isKinematic = true);
        ki.Box(0.5f, 0.5f, true);
        ki.Add<Animator>();
        ki.Add<EffectAE>(a => a.Single = true);
        GameObject f = Scenes.Flyer(10, 1, -4, 14);
        WitEnemys w = f.GetComponent<WitEnemys>();
        w.UsedAttackDefault = true;
        w.RamdonAttackDefault = new Vector2(1, 2);
        w.DameAD = 40;
        f.GetComponent<EnemyDames>().IsUsedAttack = new[] { -1 };
        f.GetComponent<EnemyDames>().EffectAttacks = new[] { Prefab(ki) };
        f.GetComponent<EnemyDames>().PPlayer = new[] { false };
        f.GetComponent<EnemyDames>().FixEffectPositions = new[] { Vector2.zero };
        Animator ani = f.GetComponent<Animator>();
        Host.Run("wait 30");
        Assert.Equal(-1, ani.GetInteger("Attacks"));
        Assert.True(f.transform.position.x < 10);
        // Fires the effect attack by name. Thirty frames later health must be 960, a loss of 40
        // that matches DameAD.
        f.SendMessage("IntEffectAttack");
        Host.Run("wait 30");
        Assert.Equal(960, Play.Health());
        w.UsedAttackDefault = false;
        Host.Run("wait 30");
        f.SendMessage("EndAttack");

        Host.Run("wait 150");
        Assert.InRange(f.transform.position.x - p.transform.position.x, -1, 1);
        Assert.True(Play.Health() < 960);
        f.SendMessage("EndAttack");
        EnemysHealth eh = f.GetComponent<EnemysHealth>();
        eh.ChangedHealth(-10);
        Assert.Equal("Hit", ani.State);
        eh.ChangedHealth(-1000);
        Assert.Equal("Dead", ani.State);
        Assert.InRange(Library.GetCoins(), 5, 15);
        Host.Run("wait 30");
        Assert.True(f == null);
    }

    /// <summary>
    /// The turret's gun has a 20x4 box, three numbered fire and check fire marks, and Guns enabling
    /// only the first. After 90 frames it must be in fire, rotated away from identity (w not 1 to 3
    /// decimals), with shells out and damage done. When the turret's health hits zero the gun must
    /// become inactive and play Dead. After a further 60 frames, health must hold steady over 30
    /// more.
    /// </summary>
    [Fact]
    public void E12_GunTurretAimsAndFiresAtThePlayerInItsZoneUntilItsTurretDies() {
        Play.Level();
        GameObject bullet = Scenes.Obj("Shell");
        bullet.Add<Rigidbody2D>(r => r.isKinematic = true);
        bullet.Box(0.3f, 0.3f, true);
        bullet.Add<BulletTurret>(b => b.time = 2);
        GameObject turret = Play.Enemy("Turret", 8, 1, "Enemys");
        turret.Add<Turret>();
        GameObject gun = Scenes.Obj("gun turret", turret.transform, 0, 0.5f);
        gun.Box(20, 4, true);
        gun.Add<Animator>();
        gun.Add<AudioSource>();
        for (int i = 1; i < 4; i++) {
            Scenes.Obj("fire (" + i + ")", gun.transform, 0, 1);
            Scenes.Obj("check fire (" + i + ")", gun.transform, 0, 2);
        }
        gunturret gt = gun.Add<gunturret>(g => { g.bullet = Prefab(bullet); g.Guns = new[] { true, false, false }; g.AudioShoot = new AudioClip("shoot"); });
        Host.Run("wait 90");
        Assert.Equal("fire", gun.GetComponent<Animator>().State);
        Assert.NotEqual(1, gun.transform.rotation.w, 3);
        Assert.True(Play.Count("Shell(Clone)") > 0);
        Assert.True(Play.Health() < 1000);

        turret.GetComponent<EnemysHealth>().ChangedHealth(-100);
        Host.Run("wait 2");
        Assert.False(gt.IsActive);
        Assert.Equal("Dead", gun.GetComponent<Animator>().State);
        Host.Run("wait 60");
        int health = Play.Health();
        Host.Run("wait 30");
        Assert.Equal(health, Play.Health());
    }
}
