/*
 * Drives a 2D player character every frame: it reads keyboard and joystick keys through CF2Input,
 * then sets walking speed, jumps, double jumps, optional flight and attacks on the Rigidbody2D and
 * Animator. Attacks spend power from PowerManager and set the Animator "Attacks" integer. A
 * nonzero UseAttack blocks movement input until EndAttack clears it. Effects, WalkAttack and
 * StatePlusPW have no caller in this class. They spawn skill effects, run a dash, and run power
 * regeneration. Touching dead ground or HealthManager.dead plays the death animation once. Dead
 * then starts Revival, which either restores health or shows the lose menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ControlFreak2;

public class Controller : MonoBehaviour {
    private Rigidbody2D rig;
    private Animator ani;

    public LayerMask mask_ground;
    public LayerMask mask_deadGround;

    public Transform Right;
    public Transform Bottom;

    /// <summary>
    /// Per-skill offset from Right, indexed by skill number minus one; x is mirrored by facing
    /// direction when an effect spawns.
    /// </summary>
    public Vector2[] fixPosEffect;
    /// <summary>
    /// Per-skill horizontal speed, same indexing, given to a spawned effect's Rigidbody2D and
    /// signed by facing.
    /// </summary>
    public float[] SpeedSkill;

    PowerManager pm;
    HealthManager hm;
    SoundPlayer sp;
    public float Speed;
    public float fly;
    public float Jump = 10;
    /// <summary>
    /// Set by a ground jump so that exactly one air jump is allowed; the air jump clears it.
    /// </summary>
    bool DoubleJump;
    /// <summary>
    /// Makes the death sequence in Update run once per death; Revival clears it.
    /// </summary>
    bool isdead;
    /// <summary>
    /// While true, UsePlusPower keeps adding power; clearing it ends the coroutine loop.
    /// </summary>
    public bool plusPW;
    /// <summary>
    /// Set while touching a trigger whose tag contains "Ground"; Update then zeroes horizontal
    /// speed after input is read.
    /// </summary>
    bool RightGround;
    /// <summary>
    /// Counts K presses: presses one and two use skill 5, the third uses skill 6 and resets the
    /// count.
    /// </summary>
    int AttackK;

    public int CurrentAttack;
    /// <summary>
    /// Active skill number, with 0 meaning none; any other value blocks all movement and attack
    /// input in Update.
    /// </summary>
    public int UseAttack;
    /// <summary>
    /// Skill used by J, cycled through 1..3 by PlusSkillJ.
    /// </summary>
    private int AttackJ = 1;
    /// <summary>
    /// When true, WaitAni leaves skill 7 running instead of ending it.
    /// </summary>
    public bool FixAttack7;

    public bool UseShadow;

    public bool fixDirection;

    public GameObject Effect_skill_3;
    public GameObject Effect_skill_5;
    public GameObject Effect_skill_6;
    public GameObject Effect_skill_7;

    public GameObject DeadEffect;
    public GameObject deadEffect;

    GameObject ctf;
    public GameObject Shadow;

    public float PlusDame = 1;

    public ParticleSystem ps;

    public bool IsJumpWalk;

    /// <summary>
    /// While true, Update stops writing x velocity so handleWA controls it.
    /// </summary>
    public bool LockX;

    public Material Mdefault;
    public Material MFullPower;

    public Text heart;

    private ADS admob;
    private GameObject[] bridges;

    public bool IsFly;
    private Transform GroundFx;

    /// <summary>
    /// Set while airborne so that the first grounded frame spawns one landing dust.
    /// </summary>
    private bool IsDustJump;
    public GameObject DustJump;

    /// <summary>
    /// Stops the fly warning from being re-shown and re-invoked while W is held.
    /// </summary>
    private bool IsTextWarning;
    private Text Warning;

    private GameObject dustJump;
    public Vector2 FixDustPosition;

    /// <summary>
    /// Pause lengths for skills 7, 6 and 5 used by IntEffectKill; zero falls back to 0.5 seconds.
    /// </summary>
    public float WaitAttack7;
    public float WaitAttack6;
    public float WaitAttack5;

    private GameObject shadows;

    void Start() {
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();
        pm = GetComponent<PowerManager>();
        hm = GetComponent<HealthManager>();
        sp = GetComponent<SoundPlayer>();
        ctf = GameObject.Find("Control Freark");

        ps = GameObject.Find("Life effect").GetComponent<ParticleSystem>();

        GroundFx = transform.FindChild("GroundFX");

        Warning = GameObject.Find("Information").transform.FindChild("Warning").GetComponent<Text>();
        heart = GameObject.Find("THeart").GetComponent<Text>();
        // Two-digit format, so a heart count of 3 shows as "03".
        heart.text = string.Format("{0:00}", Library.heart);

        admob = Camera.main.gameObject.GetComponent<ADS>();
        bridges = GameObject.FindGameObjectsWithTag("Bridge");

        // On Level13 only, shows the flight hint and removes it after three seconds.
        if (Application.loadedLevelName.Equals("Level13")) {
            Warning.text = "you can use the fly, try to key UP.";
            Warning.enabled = true;
            Invoke("CloseTextWarning", 3f);
        }
    }



    public bool IsGround() {
        // Ground test is a 0.1 radius circle at the Bottom transform against mask_ground.
        return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_ground);
    }

    private bool IsGroundFX() {
        return Physics2D.OverlapCircle(Bottom.position, 0.1f, LayerMask.GetMask("GroundFX"));
    }

    bool ISDead() {
        // The much smaller radius counts dead ground only when Bottom is almost on it.
        return Physics2D.OverlapCircle(Bottom.position, 0.01f, mask_deadGround);
    }

    void OnTriggerEnter2D(Collider2D other) {
        // Contains rather than an exact match, so any tag holding "Ground" counts.
        if (other.tag.Contains("Ground")) {
            RightGround = true;
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.tag.Contains("Ground")) {
            RightGround = false;
        }
    }

    void Update() {
        // Reset every frame, so releasing the move keys stops the character horizontally.
        Speed = fly = 0;
        bool isgr = IsGround();
        // Landing detection: the dust is parented so it follows the character.
        if (IsDustJump && isgr) {
            intDustJump(true);
            IsDustJump = false;
        } else if (!isgr) {
            IsDustJump = true;
        }

        // Touching real ground while flight is enabled ends hovering: it hides GroundFx and lifts
        // the Y freeze.
        if (IsFly && isgr) {
            GroundFx.gameObject.SetActive(false);
            RightGround = false;
            rig.constraints = RigidbodyConstraints2D.FreezeRotation;
        }

        // While flying, standing on the GroundFX layer counts as ground, which allows jumps and
        // attacks while hovering.
        if (IsFly && IsGroundFX()) {
            isgr = true;
        }

        bool isdeadBlock = ISDead();
        // The else-if chain allows one action per frame, with movement first. Holding D, for
        // example, means J, I, K and L presses are ignored that frame.
        if (UseAttack == 0 && !hm.dead && !isdeadBlock) {
            if (CF2Input.GetKey(KeyCode.D) || CF2Input.GetKey(KeyCode.Joystick1Button8)) {
                Speed = 8f;
                transform.localScale = new Vector2(1, 1);
            } else if (CF2Input.GetKey(KeyCode.A) || CF2Input.GetKey(KeyCode.Joystick1Button7)) {
                Speed = -8f;
                transform.localScale = new Vector2(-1, 1);
            } else if ((CF2Input.GetKey(KeyCode.W) || CF2Input.GetKey(KeyCode.Joystick1Button5)) && IsFly) {
                GroundFx.gameObject.SetActive(true);
                rig.constraints = RigidbodyConstraints2D.FreezeRotation;
                fly = 10;
                rig.velocity = new Vector2(rig.velocity.x, fly);
            } else if ((CF2Input.GetKey(KeyCode.S) || CF2Input.GetKey(KeyCode.Joystick1Button6)) && IsFly) {
                GroundFx.gameObject.SetActive(true);
                rig.constraints = RigidbodyConstraints2D.FreezeRotation;
                fly = -10;
                rig.velocity = new Vector2(rig.velocity.x, fly);
            } else if ((CF2Input.GetKey(KeyCode.W) || CF2Input.GetKey(KeyCode.Joystick1Button5)) && !IsFly && !IsTextWarning) {
                Warning.enabled = true;
                IsTextWarning = true;
                Invoke("CloseTextWarning", 3f);
            } else if ((CF2Input.GetKeyUp(KeyCode.W) || CF2Input.GetKeyUp(KeyCode.S) ||
                     CF2Input.GetKeyUp(KeyCode.Joystick1Button5) || CF2Input.GetKeyUp(KeyCode.Joystick1Button6)) && IsFly && !IsGround()) {
                rig.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
            } else if ((CF2Input.GetKeyDown(KeyCode.J) || CF2Input.GetKeyDown(KeyCode.Joystick1Button17)) && isgr) {
                handleAttack(AttackJ);
            } else if ((CF2Input.GetKey(KeyCode.I) || CF2Input.GetKey(KeyCode.Joystick1Button15) || CF2Input.GetKey(KeyCode.Joystick1Button11)) && isgr) {
                handleAttack(4);
            } else if ((CF2Input.GetKeyDown(KeyCode.K) || CF2Input.GetKeyDown(KeyCode.Joystick1Button18)) && isgr) {
                // The count rises even when handleAttack lacks power, so the sequence advances
                // regardless.
                AttackK++;
                if (AttackK <= 2) {
                    handleAttack(5);
                } else {
                    handleAttack(6);
                    AttackK = 0;
                }
            } else if ((CF2Input.GetKeyDown(KeyCode.L) || CF2Input.GetKeyDown(KeyCode.Joystick1Button19)) && isgr) {
                handleAttack(7);
            }

            // Holding a vertical key in flight mode suppresses jumping.
            bool isfly = (CF2Input.GetKey(KeyCode.W) || CF2Input.GetKey(KeyCode.S) ||
                      CF2Input.GetKey(KeyCode.Joystick1Button5) || CF2Input.GetKey(KeyCode.Joystick1Button6)) && IsFly;
            if (CF2Input.GetKeyDown(KeyCode.Space) || CF2Input.GetKeyDown(KeyCode.Joystick1Button16)) {
                if (!isfly) {
                    if (isgr || DoubleJump) {
                        intDustJump(false);
                    }

                    // A ground jump arms the double jump and an air jump consumes it. Both set the
                    // same upward velocity, Jump.
                    if (isgr) {
                        rig.velocity = new Vector2(rig.velocity.x, Jump);
                        DoubleJump = true;
                        sp.PlaySound(7, false, 1);
                    } else if (DoubleJump) {
                        rig.velocity = new Vector2(rig.velocity.x, Jump);
                        DoubleJump = false;
                        sp.PlaySound(7, false, 1);
                    }

                    // In flight mode any air jump press re-arms the double jump, so air jumps are
                    // unlimited.
                    if (!isgr && IsFly) {
                        DoubleJump = true;
                    }

                    // Any jump press clears the hover freeze and hides GroundFx.
                    rig.constraints = RigidbodyConstraints2D.FreezeRotation;
                    GroundFx.gameObject.SetActive(false);
                }
            }
        }

        if (CF2Input.GetKeyUp(KeyCode.I) || CF2Input.GetKeyUp(KeyCode.Joystick1Button15) || CF2Input.GetKeyUp(KeyCode.Joystick1Button11)) {
            EndAttack();
        }

        if (RightGround) {
            Speed = 0;
        }

        // The death sequence runs once; its effect is parented and kept in deadEffect so that Dead
        // can destroy it.
        if (isdeadBlock || hm.dead) {
            if (!isdead) {
                hm.currentHealth = 0;
                hm.UpdataUI();
                ani.Play("Dead", -1, float.NegativeInfinity);
                deadEffect = Instantiate(DeadEffect, transform.position, transform.rotation) as GameObject;
                deadEffect.transform.parent = transform;
                deadEffect.transform.localScale = new Vector3(1, 1, 1);
                isdead = true;
            }
        }

        // False only when airborne with no horizontal speed.
        if (!isgr && Speed == 0) {
            IsJumpWalk = false;
        } else {
            IsJumpWalk = true;
        }

        ani.SetBool("Ground", isgr);
        ani.SetFloat("Speed", Mathf.Abs(Speed));
        if (!LockX) {
            rig.velocity = new Vector2(Speed, rig.velocity.y);
        }
    }

    private void CloseTextWarning() {
        Destroy(Warning.gameObject);
    }

    /// <summary>
    /// Destroys the previous dust first, so at most one exists. The x offset is mirrored:
    /// FixDustPosition.x of 0.5 facing left gives position.x - 0.5. The height is Bottom plus 0.3
    /// plus FixDustPosition.y.
    /// </summary>
    private void intDustJump(bool IsParent) {
        float FixDirection = transform.localScale.x;
        if (dustJump != null) {
            Destroy(dustJump);
        }

        dustJump = Instantiate(DustJump, new Vector2(transform.position.x + (FixDustPosition.x * FixDirection), Bottom.transform.position.y + 0.3f + FixDustPosition.y), DustJump.transform.rotation) as GameObject;
        if (IsParent) {
            dustJump.transform.parent = transform;
        }
        dustJump.transform.localScale = new Vector3(1, 1, 1);
    }

    void PlusPower() {
        StartCoroutine(UsePlusPower());
    }

    /// <summary>
    /// Adds 2 power roughly every 0.01 seconds, limited by frame rate, until plusPW turns false,
    /// then calls CloseSound(0).
    /// </summary>
    IEnumerator UsePlusPower() {
        sp.PlaySound(UseAttack - 1, true, 0);
        while (plusPW) {
            yield return new WaitForSeconds(0.01f);
            pm.PlusPower(2);
        }
        sp.CloseSound(0);
    }

    /// <summary>
    /// Freezes the body and animator and marks health dead; Revival undoes this half a second
    /// later.
    /// </summary>
    public void Dead() {
        ani.speed = 0;
        Destroy(deadEffect);
        hm.dead = true;
        rig.constraints = RigidbodyConstraints2D.FreezeAll;
        StartCoroutine(Revival());
    }

    IEnumerator Revival() {
        yield return new WaitForSeconds(0.5f);
        transform.rotation = Quaternion.Euler(0, 0, 0);
        rig.constraints = RigidbodyConstraints2D.None;
        rig.freezeRotation = true;
        hm.dead = isdead = hm.IsPlayingSound = false;
        ani.speed = 1f;
        // Library.heart is not changed here; a value of 1 gives 0, which shows the lose menu and
        // mutes audio.
        int nheart = Library.heart - 1;
        if (nheart == 0) {
            ctf.SetActive(false);
            GameObject.Find("Information").GetComponent<Information>().loseMenu.SetActive(true);
            AudioListener.volume = 0;
        } else {
            hm.PlusHealth(hm.totalHealth);
        }

        heart.text = string.Format("{0:00}", nheart);

        // Random.Range with ints returns 0, 1 or 2, so the ad branch is taken two times in three
        // when an ad is loaded.
        int RdADS = Random.Range(0, 3);
        if (admob.FullScreenAD != null && RdADS < 2 && admob.FullScreenAD.IsLoaded()) {
            admob.FullScreenAD.Show();
            admob.RequestInterstitial();
        }

        Library.RevivalPlayer(gameObject);
        if (plusPW) {
            plusPW = false;
        }
        ps.Play();
        ani.Play("Idlea", -1, float.NegativeInfinity);
    }

    /// <summary>
    /// A value of 1 starts regeneration only if it is not already running, so no second coroutine
    /// starts. A value of 0 stops it, and other values do nothing.
    /// </summary>
    public void StatePlusPW(int check) {
        if (check == 1 && !plusPW) {
            plusPW = true;
            PlusPower();
        } else if (check == 0) {
            plusPW = false;
        }
    }

    /// <summary>
    /// Cycles 1, 2, 3, then back to 1.
    /// </summary>
    public void PlusSkillJ() {
        AttackJ++;
        if (AttackJ >= 4) {
            AttackJ = 1;
        }
    }

    /// <summary>
    /// Cost comes from pm.SkillPower[Skill - 1]; with too little power nothing changes. Skill 4
    /// starts without a sound, and skill 7 with UseShadow spawns the shadow canvas and hides
    /// bridges until EndAttack.
    /// </summary>
    void handleAttack(int Skill) {
        int PWUse = pm.SkillPower[Skill - 1];
        if (PWUse <= pm.CurrentPower) {
            UseAttack = CurrentAttack = Skill;
            if (UseAttack != 4) {
                sp.PlaySound(UseAttack - 1, false, 0);
            }

            if (UseAttack == 7 && UseShadow) {
                shadows = Instantiate(Shadow, new Vector2(0, 0), Shadow.transform.rotation) as GameObject;
                shadows.GetComponent<Canvas>().worldCamera = Camera.main;

                SetBridges(false);
            }

            ani.SetInteger("Attacks", Skill);
            pm.UsePower(PWUse);
        }
    }

    void SetBridges(bool set) {
        if (bridges.Length > 0) {
            foreach (GameObject item in bridges) {
                item.SetActive(set);
            }
        }
    }

    /// <summary>
    /// Bridges are restored only when a shadow existed, which mirrors the hiding in handleAttack.
    /// </summary>
    public void EndAttack() {
        UseAttack = 0;
        if (UseShadow) {
            if (shadows != null) {
                Destroy(shadows);

                SetBridges(true);
            }
        }
        ani.SetInteger("Attacks", UseAttack);
    }

    public void WalkAttack(float time) {
        StartCoroutine(handleWA(time));
    }

    /// <summary>
    /// Dashes at 30 times facing for the given time with the animator paused. It then ramps speed
    /// down from 30 to 0 in 31 steps of at least 0.01 seconds each.
    /// </summary>
    IEnumerator handleWA(float time) {
        LockX = true;
        ani.speed = 0;
        setSpeedX(30);
        yield return new WaitForSeconds(time);
        int i = 30;
        while (i >= 0) {
            yield return new WaitForSeconds(0.01f);
            setSpeedX(i);
            i--;
        }
        ani.speed = 1;
        LockX = false;
    }

    void setSpeedX(float X) {
        rig.velocity = new Vector2(X * transform.localScale.x, rig.velocity.y);
    }

    /// <summary>
    /// Converts a skill number to a zero-based index: Effects(3) uses index 2 and Effect_skill_3.
    /// </summary>
    public void Effects(int Skill) {
        IntEffectKill(Skill - 1);
    }

    /// <summary>
    /// A passed-in effect overrides the defaults and skips the pause scheduling below. Without one,
    /// only indices 2, 4, 5 and 6 spawn anything.
    /// </summary>
    public void IntEffectKill(int index, GameObject effect = null, bool IsDamage = false) {
        bool isEffect = effect != null;
        float FixDirection = transform.localScale.x;
        if (effect == null) {
            if (index == 2) {
                effect = Effect_skill_3;
            } else if (index == 4) {
                effect = Effect_skill_5;
            } else if (index == 5) {
                effect = Effect_skill_6;
            } else if (index == 6) {
                effect = Effect_skill_7;
            }
        }

        if (effect != null) {
            GameObject objs = Instantiate(effect, new Vector2(Right.position.x + (fixPosEffect[index].x * FixDirection), Right.position.y + fixPosEffect[index].y), Right.rotation) as GameObject;
            GameObject box = objs;
            box.transform.localScale *= FixDirection;
            // When the spawned object has children, its third child receives the velocity and the
            // Skills settings.
            if (objs.transform.childCount != 0) {
                box = objs.transform.GetChild(2).gameObject;
            }

            Rigidbody2D Rigs = box.GetComponent<Rigidbody2D>();
            if (Rigs != null) {
                Rigs.velocity = new Vector2(FixDirection * SpeedSkill[index], 0);
            }

            if (IsDamage) {
                Skills skl = box.GetComponent<Skills>();
                skl.IsDamage = true;
                skl.Index = index;
            }
        }

        if (!isEffect) {
            float time = 0.5f;
            if (index == 6 && WaitAttack7 != 0) {
                time = WaitAttack7;
            } else if (index == 5 && WaitAttack6 != 0) {
                time = WaitAttack6;
            } else if (index == 4 && WaitAttack5 != 0) {
                time = WaitAttack5;
            }

            // Index 3 (skill 4) pauses for 0.3 seconds. Indices above 3 use the configured wait or
            // 0.5, and indices 0 to 2 get no pause.
            if (index == 3) {
                StartCoroutine(WaitAni(0.3f));
            } else if (index > 3) {
                StartCoroutine(WaitAni(time));
            }
        }
    }

    /// <summary>
    /// Pauses the animator, then ends the attack unless FixAttack7 is set and skill 7 is still
    /// active. It always resumes the animator.
    /// </summary>
    IEnumerator WaitAni(float time) {
        ani.speed = 0;
        yield return new WaitForSeconds(time);
        if (!FixAttack7) {
            EndAttack();
        }

        if (FixAttack7 && UseAttack != 7) {
            EndAttack();
        }

        ani.speed = 1;
    }
}
