/*
 * Checks gameplay inside loaded levels: each test loads a scene through Play, drives it with
 * Host.Run commands such as "hold D", "wait 10" or "press Space", then asserts on the player's
 * transform, rigidbody, animator and components. Timing rests on the "wait N" steps, so every
 * asserted range depends on how long the step before it waited. Library carries saved state
 * (chosen character, stars, hearts, coins, checkpoint) that tests set before play or read after
 * it, and the level code is expected to honour. The tests cover character setup, walking and
 * jumping, flight, the camera, melee and power attacks, damage and death, and coin rewards.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests {
    [Fact]
    public void L1_TheSelectedCharacterStartsAtSp0WithItsStarsScalingItsDamage() {
        // The character and its star count are set in the menu scene before the level is loaded,
        // so the level must pick them up from Library.
        Play.Menu();
        Library.SetCharacter(1);
        Library.StartPlayer("Hero B", 1);
        Engine.LoadScene("level1");
        // Two frames pass so the spawned character and its components have set up before anything
        // is looked up.
        Host.Frames(2);
        GameObject p = GameObject.Find("Player");
        ConfigLevel cl = p.GetComponent<ConfigLevel>();
        // The player sits under the instantiated character prefab, whose name carries Unity's
        // "(Clone)" suffix.
        Assert.Equal("Hero B(Clone)", p.transform.parent.name);
        // The precision argument compares to two decimal places, so the player must start on the
        // sp0 spawn point's x.
        Assert.Equal(GameObject.Find("sp0").transform.position.x, p.transform.position.x, 2);
        // With one star this is the expected damage table, and Library.lucky must come out as 9
        // for the same setup.
        Assert.Equal(new[] { 45, 54, 72, 0, 90, 135, 225 }, cl.Dames1);
        Assert.Equal(9, Library.lucky);
        // The star sprite shown over the player is indexed by the star count, here entry 1.
        Assert.Equal(cl.ImageStars[1], p.transform.FindChild("Star(Clone)").GetComponent<SpriteRenderer>().sprite);
        Assert.False(p.GetComponent<Controller>().IsFly);
        // Play.Level("level13") loads another level and returns its player; only that level turns
        // flight on here.
        Assert.True(Play.Level("level13").GetComponent<Controller>().IsFly);
    }

    [Fact]
    public void L2_DAndAWalkFacingThatWayAndSpaceJumpsTwiceWithDust() {
        // Play.Level() with no name loads the default level and returns the player object.
        GameObject p = Play.Level();
        Rigidbody2D rig = p.GetComponent<Rigidbody2D>();
        Host.Run("hold D");
        Host.Run("wait 10");
        // Ten frames of walking right should leave the player between x 1 and 3, so it starts near
        // x 0.
        Assert.InRange(p.transform.position.x, 1, 3);
        // Facing is the sign of localScale.x: 1 for right, -1 for left.
        Assert.Equal(1, p.transform.localScale.x);
        Host.Run("release D");
        Host.Run("hold A");
        Host.Run("wait 20");
        Host.Run("release A");
        Assert.True(p.transform.position.x < 0);
        Assert.Equal(-1, p.transform.localScale.x);

        // A jump sets upward speed above 9 and spawns exactly one "Dust Jump" effect.
        Host.Run("press Space");
        Assert.True(rig.velocity.y > 9);
        Assert.Equal(1, Play.Count("Dust Jump(Clone)"));
        Host.Run("wait 10");
        Host.Run("press Space");
        Assert.True(rig.velocity.y > 9);
        Host.Run("wait 5");
        // A third press five frames after the second must not lift the player again, so only two
        // jumps are allowed in the air.
        Host.Run("press Space");
        Assert.True(rig.velocity.y < 9);
        // After 150 frames the player has landed back at y 1 and the next press jumps again, so
        // landing restores the jumps.
        Host.Run("wait 150");
        Assert.Equal(1, p.transform.position.y, 2);
        Host.Run("press Space");
        Assert.True(rig.velocity.y > 9);
    }

    [Fact]
    public void L2_AGroundWallTriggerStopsTheWalk() {
        GameObject p = Play.Level();
        // Placed at x 85, the player walks right for 100 frames and must stop between 87.5 and
        // 88.5, where the level's ground wall trigger is.
        Play.At(p, 85, 1);
        Host.Run("hold D");
        Host.Run("wait 100");
        Assert.InRange(p.transform.position.x, 87.5f, 88.5f);
    }

    [Fact]
    public void L2_WarnsOfFlightOutsideAFlyLevelAndFliesInOne() {
        // In the default level, holding W shows the Warning text, and 150 frames after release the
        // object is gone, since GameObject.Find returns null for destroyed or inactive objects.
        Play.Level();
        Host.Run("hold W");
        Assert.True(Play.Get<Text>("Warning").enabled);
        Host.Run("release W");
        Host.Run("wait 150");
        Assert.Null(GameObject.Find("Warning"));

        GameObject p = Play.Level("level13");
        Assert.Equal("you can use the fly, try to key UP.", Play.Text(GameObject.Find("Warning")));
        Host.Run("hold W");
        Host.Run("wait 20");
        Host.Run("release W");
        // After 20 frames of W the player is above y 4 and stays at that height to one decimal for
        // 30 more frames, so it hovers instead of falling.
        float y = p.transform.position.y;
        Assert.True(y > 4);
        Host.Run("wait 30");
        Assert.Equal(y, p.transform.position.y, 1);
        Play.At(p, 20, y);
        Host.Run("wait 100");
        Assert.Equal(20, Camera.main.transform.position.x, 1);
        // Holding S for ten frames must drop the player more than one unit below the hover height.
        Host.Run("hold S");
        Host.Run("wait 10");
        Assert.True(p.transform.position.y < y - 1);
        Host.Run("release S");
        // From x 70, climbing for 100 frames must stay below y 14.5 and walking right for 150
        // frames must stay short of x 90, so the flight area is bounded on both sides.
        Play.At(p, 70, y);
        Host.Run("hold W");
        Host.Run("wait 100");
        Host.Run("release W");
        Assert.True(p.transform.position.y < 14.5f);
        Host.Run("hold D");
        Host.Run("wait 150");
        Assert.True(p.transform.position.x < 90);
    }

    [Fact]
    public void L2_TheCameraFollowsWithinTheMapAndShakesAndTheDPadFollowsTheKeys() {
        GameObject p = Play.Level();
        MainCamera mc = Camera.main.GetComponent<MainCamera>();
        Play.At(p, 40, 1);
        Host.Run("wait 100");
        // Given 100 frames, the camera centres on the player at (40, 1) to one decimal.
        Assert.Equal(40, mc.transform.position.x, 1);
        Assert.Equal(1, mc.transform.position.y, 1);
        mc.ShakeCamera(0.5f, 0.3f);
        Host.Run("wait 5");
        Assert.True(mc.IsShake);
        // While shaking, the camera x must differ from 40 at three decimals; 20 frames later
        // IsShake must be false again.
        Assert.NotEqual(40, mc.transform.position.x, 3);
        Host.Run("wait 20");
        Assert.False(mc.IsShake);

        Play.At(p, 88, 1);
        Host.Run("wait 100");
        // Near the right edge the camera is clamped so that its x plus horzExtent equals 85,
        // rather than following the player to x 88.
        Assert.Equal(85 - mc.horzExtent, mc.transform.position.x, 2);

        DPad pad = Play.Get<DPad>("DPad");
        Host.Run("hold A");
        // The pad image swaps to its Left sprite while A is held and back to Default on release.
        Assert.Equal(pad.Left, pad.GetComponent<Image>().sprite);
        Host.Run("release A");
        Assert.Equal(pad.Default, pad.GetComponent<Image>().sprite);
    }

    [Fact]
    public void L3_JHitsAnEnemyInReachWithADamageNumberAndStepsThroughItsCombo() {
        Play.Level();
        // The dummy enemy gets 5000 health, enough to survive every hit in the test.
        GameObject target = Play.Enemy("Target", 2, 1, "Enmitys", 5000);
        Animator ani = Play.Get<Animator>("Player");
        int[] attacks = new int[4];
        for (int i = 0; i < 4; i++) {
            Host.Run("press J");
            attacks[i] = ani.GetInteger("Attacks");
            Host.Run("wait 20");
        }
        // Pressing J every 20 frames steps the Attacks parameter 1, 2, 3, then wraps back to 1.
        Assert.Equal(new[] { 1, 2, 3, 1 }, attacks);
        Assert.True(target.GetComponent<EnmitysHealth>().CurrentHealth < 5000);
        Host.Run("press J");
        Host.Run("wait 8");
        // A hit spawns a "Damage Number" under the enemy's Health Bar, and its text starts with a
        // minus sign.
        Assert.StartsWith("-", Play.Text(target.transform.FindChild("Health Bar").FindChild("Damage Number(Clone)").gameObject));
    }

    [Fact]
    public void L3_KAndLSpendPowerWhenThereIsEnoughAndTheirProjectilesDamage() {
        GameObject p = Play.Level();
        GameObject target = Play.Enemy("Target", 6, 1, "Enmitys", 5000);
        PowerManager pm = p.GetComponent<PowerManager>();
        Animator ani = p.GetComponent<Animator>();
        int[] attacks = new int[3];
        for (int i = 0; i < 3; i++) {
            Host.Run("press K");
            attacks[i] = ani.GetInteger("Attacks");
            Host.Run("wait 60");
        }
        // Three K presses 60 frames apart set Attacks to 5, 5 and then 6, and leave 400 power.
        Assert.Equal(new[] { 5, 5, 6 }, attacks);
        Assert.Equal(400, pm.CurrentPower);
        Assert.True(target.GetComponent<EnmitysHealth>().CurrentHealth < 5000);

        // With only 100 power, L must not start an attack (Attacks stays 0) and must not spend
        // anything.
        pm.CurrentPower = 100;
        Host.Run("press L");
        Assert.Equal(0, ani.GetInteger("Attacks"));
        Assert.Equal(100, pm.CurrentPower);
    }

    [Fact]
    public void L3_HoldingIChargesUntilReleasedAndFullPowerIsTheLevel2Form() {
        GameObject p = Play.Level();
        PowerManager pm = p.GetComponent<PowerManager>();
        ConfigLevel cl = p.GetComponent<ConfigLevel>();
        DamesManager dm = p.GetComponent<DamesManager>();
        Animator ani = p.GetComponent<Animator>();
        // The player starts in the Level2 form; spending power on L drops it to 500 and to the
        // Level1 form, and the damage table switches to Dames1 by reference.
        Assert.Equal(pm.Level2, ani.runtimeAnimatorController);
        Host.Run("press L");
        Host.Run("wait 60");
        Assert.Equal(500, pm.CurrentPower);
        Assert.Equal(pm.Level1, ani.runtimeAnimatorController);
        Assert.Same(cl.Dames1, dm.dames);

        Host.Run("hold I");
        Host.Run("wait 50");
        Host.Run("release I");
        int charged = pm.CurrentPower;
        Assert.InRange(charged, 580, 620);
        Host.Run("wait 20");
        Assert.Equal(charged, pm.CurrentPower);

        // A long hold caps power at 1000, and full power restores the Level2 form and the Dames2
        // table.
        Host.Run("hold I");
        Host.Run("wait 250");
        Host.Run("release I");
        Assert.Equal(1000, pm.CurrentPower);
        Assert.Equal(pm.Level2, ani.runtimeAnimatorController);
        Assert.Same(cl.Dames2, dm.dames);
    }

    [Fact]
    public void L4_AHitHurtsAndKnocksBackAndDeathRevivesAtTheCheckpointWithAHeartFewer() {
        GameObject p = Play.Level();
        HealthManager hm = p.GetComponent<HealthManager>();
        // A 100-point hit takes health from 1000 to 900, knocks the player back with x speed 5,
        // and scales the Life bar to 0.9, the share of health left.
        hm.MinusHealth(100, 1, Vector2.zero);
        Assert.Equal(900, hm.currentHealth);
        Assert.Equal(5, p.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(0.9f, Play.Get<Image>("Life").transform.localScale.x, 3);

        Library.SavePosition = new Vector3(10, 1, 0);
        ADS ads = Camera.main.GetComponent<ADS>();
        // The current interstitial ad is kept so the check below can tell whether death replaced
        // it.
        GoogleMobileAds.Api.InterstitialAd ad = ads.FullScreenAD;
        // A hit larger than the remaining health clamps health at 0 and plays "Dead" within five
        // frames.
        hm.MinusHealth(2000, 1, Vector2.zero);
        Host.Run("wait 5");
        Assert.Equal("Dead", p.GetComponent<Animator>().State);
        Assert.Equal(0, hm.currentHealth);
        // Sixty frames later the player revives at full health at the saved checkpoint x 10, with
        // two hearts left, shown as "02".
        Host.Run("wait 60");
        Assert.Equal(1000, hm.currentHealth);
        Assert.Equal(2, Library.heart);
        Assert.Equal("02", Play.Text(GameObject.Find("THeart")));
        Assert.Equal(10, p.transform.position.x, 1);
        // The ad object must be replaced exactly when the old one was shown once, and kept when it
        // was not shown.
        Assert.Equal(ad.Shows == 1, ads.FullScreenAD != ad);
    }

    [Fact]
    public void L4_TheLastHeartLostShowsTheLoseMenuAndHidesTheControls() {
        GameObject p = Play.Level();
        // With one heart left, death shows the lose menu, removes the "Control Freark" controls,
        // shows "00" and mutes audio.
        Library.heart = 1;
        p.GetComponent<HealthManager>().MinusHealth(2000, 1, Vector2.zero);
        Host.Run("wait 70");
        Assert.True(GameObject.Find("Information").GetComponent<Information>().loseMenu.activeSelf);
        Assert.Null(GameObject.Find("Control Freark"));
        Assert.Equal("00", Play.Text(GameObject.Find("THeart")));
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void L4_LandingOnADeadGroundKills() {
        GameObject p = Play.Level();
        // A thin trigger on the DeadGround layer at x 5; the player dropped onto it from y 4 must
        // die.
        Scenes.Obj("Spikes", null, 5, 0, "Untagged", "DeadGround").Box(2, 0.2f, true);
        Play.At(p, 5, 4);
        Host.Run("wait 60");
        Assert.Equal("Dead", p.GetComponent<Animator>().State);
        Assert.Equal(0, p.GetComponent<HealthManager>().currentHealth);
    }

    [Fact]
    public void L5_KilledEnemiesAddTheirCoinsToTheSavedTotalShownOnTheHud() {
        Play.Level();
        // The Robot is tagged "Enmitys" with 1 health, so one J hit kills it and adds 10 to 20
        // coins to the saved total and the HUD.
        Play.Enemy("Robot", 2, 1, "Enmitys", 1);
        Host.Run("press J");
        Host.Run("wait 40");
        int coins = Library.GetCoins();
        Assert.InRange(coins, 10, 20);
        Assert.Equal(coins.ToString(), Play.Text(GameObject.Find("TCoins")));
        Assert.Null(GameObject.Find("Robot"));

        // The Flyer uses the "Enemys" tag and health component, and is worth 5 to 9 coins.
        Play.Enemy("Flyer", 2, 1, "Enemys", 1);
        Host.Run("press J");
        Host.Run("wait 20");
        Assert.InRange(Library.GetCoins() - coins, 5, 9);
        Assert.Equal(Library.GetCoins().ToString(), Play.Text(GameObject.Find("TCoins")));

        // The maximum is one of the rewards: enemies worth 0 to 1 coin do not all give 0.
        coins = Library.GetCoins();
        // Six kills with a 0 to 1 coin range must together raise the total.
        for (int i = 0; i < 6; i++) {
            EnemysHealth h = Play.Enemy("Flyer", 2, 1, "Enemys", 1).GetComponent<EnemysHealth>();
            h.MinCoins = 0;
            h.MaxCoins = 1;
            Host.Frames(1);
            h.ChangedHealth(-1);
        }
        Assert.True(Library.GetCoins() > coins);
    }
}
