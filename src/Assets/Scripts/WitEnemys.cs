/*
 * Controls a flying melee enemy that guards a zone. When the player is inside the box bounded by
 * EMP1, EMP2, EMPT1 and EMPT2, Update chases: it faces the player, flies to the player's height
 * and starts combos once within 0.7 horizontally. Otherwise it patrols, turning at EP and EMP
 * markers and steering back between the top markers. Coroutines start attacks by setting
 * CurrentAttack and the Attacks animator integer, and the enemy stays still until EndAttack resets
 * them. Speed is the horizontal velocity applied each frame; DefSpeed is the patrol speed, and its
 * sign gives the direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WitEnemys : MonoBehaviour {

    Rigidbody2D rig; // setup rigbody
    Animator ani; // setup animator
    EnemyDames ed;
    EnemysHealth eh;
    HealthManager hm;
    float DefSpeed; // Speed default
    Transform Bottom; // setup position bottom
    Transform Right; // setup posiion right
    /// <summary>
    /// Stays true while a turn-around coroutine is pending, so standing on a marker does not queue
    /// repeated turns.
    /// </summary>
    private bool IsChangedDirection;
    /// <summary>
    /// Set by a turn at an EMP marker; after that, EP markers do not turn the enemy and only
    /// schedule clearing it 0.5 s later.
    /// </summary>
    private bool FixDirection;
    public Coroutine waitHit; // setup wait hit

    public float Speed = 5; // Speed default = 5
    public float Fly = 7; // Setup fly speed = 7
    public float waitChangedDirection = 0.5f; // wait Changed Direction default = 0.5s
    public float waitAttackCombat = 0.2f; // Wait Attack Combat default time = 0.2s
    public float TimeAttackDefault = 0.5f; // Wait Attack default time = 0.5s

    public Transform EMP1; //EndMapPostion1
    public Transform EMP2; //EndMapPostion2
    public Transform EMPT1; //EndMapPostionTop1
    public Transform EMPT2; //EndMapPostionTop2
    GameObject player;

    /// <summary>
    /// Number of combo steps. Entries in Distaces and DAMES past this index belong to special
    /// attacks.
    /// </summary>
    public int AttackCombat; // combat
    public int CurrentAttack; // current attack
    /// <summary>
    /// Keeps the last attack number after EndAttack clears CurrentAttack; HandleAttack uses it
    /// minus one as an index.
    /// </summary>
    public int CurrentDefAttack;
    public float[] Distaces; // distances
    public int[] DAMES; // damages
    int CurrentCombat; // current combat
    bool IsEqual; // check is equal
    bool IsAttackCombat; // check attack combat

    bool IsMoreAttack;

    public bool UsedAttackDefault; // Attack default mode
    /// <summary>
    /// Integer range for the default-attack roll, with x inclusive and y exclusive; the attack
    /// fires only on a roll of 1. For example, (0,3) rolls 0, 1 or 2, which gives one chance in
    /// three.
    /// </summary>
    public Vector2 RamdonAttackDefault; // Ramdom attack
    bool IsUedAD; // check attack uesd default
    public float DistaceAD; // distaces
    public float DameAD; // dames

    bool IsPlaySound; // is play sounds

    EnemySounds es;

    bool IsHit;

    void Start()
    {
        Bottom = transform.FindChild("Bottom");
        Right = transform.FindChild("Right");
        player = GameObject.Find("Player");
        eh = GetComponent<EnemysHealth>();
        ed = GetComponent<EnemyDames>();
        hm = player.GetComponent<HealthManager>();
        es = GetComponent<EnemySounds>();
        // Multiplying by scale.x gives the speed the sign of the starting facing: with scale −1, a
        // Speed of 5 becomes −5.
        DefSpeed = Speed = Speed * transform.localScale.x; //setup value speed with direction
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>(); // find animator
        GetSpeed();
    }

    void GetSpeed()
    {
        // Scales each value by a random 80–120 %: a Speed of −5 becomes −4 to −6, and a Fly of 7
        // becomes 5.6 to 8.4.
        Speed = DefSpeed = Random.Range(80f, 120f) * (Speed / 100);
        Fly = Random.Range(80f, 120f) * (Fly / 100);
    }

    bool IsEndPostion()
    {
        return Physics2D.OverlapCircle(Bottom.position, 0.1f, LayerMask.GetMask("EP"));
    }

    bool IsEndMapPostion()
    {
        return Physics2D.OverlapCircle(Bottom.position, 0.1f, LayerMask.GetMask("EMP"));
    }

    void Update()
    {
        // Value
        bool IsEP = IsEndPostion();
        bool IsEMP = IsEndMapPostion();
        bool CheckPP = CheckPlayerPositon();
        bool IsHandledEnd = false;

        if (eh.CurrentHealth > 0)
        {
            #region Check IsEndPostion
            // Markers turn the enemy only while the player is outside the zone, so it keeps
            // chasing across them.
            if (IsEP || IsEMP)
            {
                if (!IsChangedDirection && !CheckPP)
                {
                    IsHandledEnd = true;

                    // An EMP marker always turns the enemy and sets FixDirection. An EP marker
                    // turns it only when FixDirection is clear.
                    if (!FixDirection || IsEMP)
                    {
                        if (IsEMP)
                            FixDirection = true;

                        IsChangedDirection = true;
                        // Stops the enemy in place until WaitChangedDirection flips it.
                        Speed = 0;
                        StartCoroutine(WaitChangedDirection());
                    }
                    else if (IsEP)
                    {
                        StartCoroutine(waitEndFixDirection());
                    }
                }
            }
            #endregion
            #region Checking Player Positon

            if (CheckPP)
            {
                float X = player.transform.position.x - transform.position.x;
                // Facing changes only while not attacking or being hit, so a swing is not turned
                // around mid-attack.
                if (CurrentAttack == 0 && !IsHit)
                {
                    if (X > 0)
                    {
                        transform.localScale = new Vector3(1, 1, 1);
                        Speed = DefSpeed = Mathf.Abs(DefSpeed);
                    }
                    else
                    {
                        transform.localScale = new Vector3(-1, 1, 1);
                        Speed = DefSpeed = Mathf.Abs(DefSpeed) * -1;
                    }
                }

                // Within 0.7 horizontally the enemy stops and is treated as level with the player
                // for combos.
                if (Mathf.Abs(X) < 0.7f)
                {
                    Speed = 0;
                    IsEqual = true;
                }
                else
                {
                    IsEqual = false;
                }
                float Y = player.transform.position.y - transform.position.y;

                // When heights differ by more than 0.05, Y is unfrozen and the enemy flies toward
                // the player at Fly. During an attack Y stays frozen instead, and IsEqual is
                // cleared, so no combo starts until the heights match.
                if (Mathf.Abs(Y) > 0.05f)
                {
                    rig.constraints = RigidbodyConstraints2D.FreezeRotation;
                    if (Y > 0)
                    {
                        Fly = Mathf.Abs(Fly);
                    }
                    else
                    {
                        Fly = Mathf.Abs(Fly) * -1;
                    }
                    if (CurrentAttack == 0)
                    {
                        rig.velocity = new Vector2(rig.velocity.x, Fly);
                        rig.constraints = RigidbodyConstraints2D.FreezeRotation;
                    }
                    else
                    {
                        rig.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
                    }
                    IsEqual = false;
                }
                else
                {
                    rig.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
                }

                // IsAttackCombat blocks further waitAttack runs until the pending one finishes.
                if (IsEqual && CurrentAttack == 0 && !IsAttackCombat && hm.currentHealth > 0)
                {
                    IsAttackCombat = true;
                    StartCoroutine(waitAttack());
                }

                // Special attacks exist only when Distaces has more entries than AttackCombat. One
                // index is picked each frame; for example, AttackCombat 2 with 4 distances picks 2
                // or 3.
                if(AttackCombat - Distaces.Length != 0 && CurrentAttack == 0)
                {
                    int Index = Random.Range(AttackCombat, Distaces.Length);

                    if(CheckDistace(Index) && !IsMoreAttack)
                    {
                        IsMoreAttack = true;
                        StartCoroutine(WaitMoreAttack(Index));
                    }
                }
            }
            #endregion
            #region IsNotCheckPP

            else if (!CheckPP && !IsHandledEnd)
            {
                rig.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
                // Resumes patrol speed after a turn or hit stopped the enemy, unless it is on a
                // marker, attacking or being hit.
                if (Speed == 0 && !IsEP && !IsEMP && CurrentAttack == 0 && !IsHit)
                {
                    Speed = DefSpeed;
                }
                // CalculatorYPos returns a nonzero speed only when the enemy is outside the band
                // between the top markers, so patrolling keeps it at that height.
                float CYP = CalculatorYPos();
                if(CYP != 0 && CurrentAttack == 0)
                {
                    rig.velocity = new Vector2(rig.velocity.x, CYP);
                    rig.constraints = RigidbodyConstraints2D.FreezeRotation;
                }           
            }
            #endregion

            if (UsedAttackDefault && !IsUedAD)
            {
                IsUedAD = true;
                StartCoroutine(HandleAttackDefault());
            }

            rig.velocity = new Vector2(Speed, rig.velocity.y); // move speed

            // During an attack Speed is forced to 0, which holds the enemy still from the next
            // frame on.
            if (eh.CurrentHealth > 0 && CurrentAttack == 0)
            {
                ani.SetFloat("Speed", Mathf.Abs(Speed)); // setup animation speed, speed = 0 idle, > 0 move
            }
            else
            {
                Speed = 0;
            }
        }
        else
        {
            rig.velocity = new Vector2(0,0);
        }
    }

    IEnumerator HandleAttackDefault()
    {
        yield return new WaitForSeconds(TimeAttackDefault);

        // Rolled once every TimeAttackDefault seconds. The default attack is skipped while another
        // attack runs or while the enemy is level with the player.
        int result = Random.Range((int)RamdonAttackDefault.x, (int)RamdonAttackDefault.y);

        if (result == 1 && CurrentAttack == 0 && !IsEqual)
        {
            ani.SetInteger("Attacks", -1);
            CurrentAttack = CurrentDefAttack = -1;
            es.PlayAudiokill(CurrentAttack);
        }

        IsUedAD = false;
    }

    bool CheckDistace(int index)
    {
        // Returns true only when the horizontal gap lies strictly inside ed.Distances[index −
        // AttackCombat]; for example, with a range of (2,5) a gap of 3 passes and a gap of 5
        // fails.
        float DistaceP = Mathf.Abs(player.transform.position.x - transform.position.x);
        Vector2 Distace = ed.Distances[index - AttackCombat];

        if (DistaceP > Distace.x && DistaceP < Distace.y)
        {
            return true;
        }

        return false;
    }

    IEnumerator WaitMoreAttack(int index)
    {
        // Rechecks the range after ed.WaitTimeAttack, so the player must still be in range. On
        // success IsMoreAttack stays true until EndAttack clears it.
        yield return new WaitForSeconds(ed.WaitTimeAttack);
        if(CheckDistace(index) && !IsHit && CurrentAttack == 0)
        {
            Speed = 0;
            rig.velocity = new Vector2(Speed, rig.velocity.y);
            CurrentDefAttack = CurrentAttack = index + 1;
            es.PlayAudiokill(CurrentAttack);
            ani.SetInteger("Attacks", index + 1);
        }
        else
        {
            IsMoreAttack = false;
        }
    }
    // Wait funcition Attack Combat
    IEnumerator waitAttack()
    {
        yield return new WaitForSeconds(waitAttackCombat);

        if (IsEqual)
        {
            es.PlayAudioPunch();
            // Combo steps run from 1 to AttackCombat and then wrap: with AttackCombat 3 the steps
            // go 1, 2, 3, 1, …
            CurrentCombat++; // current combat = +1
            ani.SetInteger("Attacks", CurrentCombat); // setup current combat and combat
            CurrentDefAttack = CurrentAttack = CurrentCombat; // setup CurrentAttack

            if (CurrentCombat == AttackCombat)
            {
                CurrentCombat = 0;
            }
        }

        IsAttackCombat = false;
    }

    public void HandleAttack()
    {
        // Attack numbers start at 1, so one is subtracted to index Distaces and DAMES.
        ed.RayCastDame(Distaces[CurrentDefAttack - 1], DAMES[CurrentDefAttack - 1], true);
    } 

    public void EndAttack()
    {
        CurrentAttack = 0;
        ani.SetInteger("Attacks", 0);

        // Only a special attack restores the patrol speed here; combo attacks resume through the
        // normal Update paths.
        if (IsMoreAttack)
        {
            IsMoreAttack = false;
            Speed = DefSpeed;
            rig.velocity = new Vector2(Speed, rig.velocity.y);
        }
    }

    IEnumerator waitEndFixDirection()
    {
        yield return new WaitForSeconds(0.5f);

        FixDirection = false;
    }

    bool CheckPlayerPositon()
    {
        if (player == null)
        {
            return false;
        }
        // position player           
        float PP_X = player.transform.position.x;
        float PP_Y = player.transform.position.y;

        // setup limits position player
        float LP_X1 = EMP1.position.x - EMP1.GetComponent<BoxCollider2D>().bounds.size.x / 2;
        float LP_X2 = EMP2.position.x - EMP2.GetComponent<BoxCollider2D>().bounds.size.x / 2;
        float LP_Y = EMPT1.position.y - EMPT1.GetComponent<BoxCollider2D>().bounds.size.y / 2;
        float LP_Y2 = EMPT2.position.y - EMPT2.GetComponent<BoxCollider2D>().bounds.size.y / 2;

        // check position player
        if(PP_X > LP_X1 && PP_X < LP_X2 && PP_Y < LP_Y && PP_Y > LP_Y2)
        {
            return true;
        }

        return false;
    }

    float CalculatorYPos()
    {
        // setup value YT1 and YT2
        float YT1 = EMPT1.position.y - EMPT1.GetComponent<BoxCollider2D>().bounds.size.y / 2;
        float YT2 = EMPT2.position.y - EMPT2.GetComponent<BoxCollider2D>().bounds.size.y / 2;
        // Uses a point 0.85 below the pivot. Example: with YT1=10 and the enemy at y=11.5, the
        // point is 10.65, which is above YT1, so the result is −8 (fly down).
        float positon = transform.position.y - 0.85f;


        if (YT1 < positon)
        {
            return -8;
        }

        if (YT2 > positon)
        {
            return 8;

        }

        return 0;
    }

    // Wait function Hit
    public IEnumerator WaitHit()
    {
        // Pauses movement for 0.3 s and then restores DefSpeed. The Idle animation returns only if
        // the enemy is still alive.
        if (eh.CurrentHealth > 0)
        {
            ani.Play("Hit", -1, Mathf.NegativeInfinity); // hit animation
            Speed = 0; // setup speed
            IsHit = true;
            yield return new WaitForSeconds(0.3f); // wait 0.3s
            if (eh.CurrentHealth > 0)
            {
                ani.Play("Idle", -1, Mathf.NegativeInfinity); // idle animation
            }
            IsHit = false;
            Speed = DefSpeed; // change speed
        }
    }

    // wait funcition Changed direction
    IEnumerator WaitChangedDirection()
    {
        yield return new WaitForSeconds(waitChangedDirection); // wait 

        // The flip is skipped while a special attack is pending, but IsChangedDirection is still
        // cleared, so a marker can trigger a new turn.
        if (!IsMoreAttack)
        {
            DefSpeed = DefSpeed * -1; // reverse speed (speed * -1)

            transform.localScale = new Vector3(transform.localScale.x * -1, 1, 1); // Local scale (1,1,1) -> (-1,1,1)

            Speed = DefSpeed; // equal speed and defspeed
        }

        IsChangedDirection = false;
    }

    public void OnDestroy()
    {
        Destroy(gameObject);
    }

    public void iniShake(float shake)
    {
        Camera.main.GetComponent<MainCamera>().ShakeCamera(shake, 0.3f);
    }
}
