/*
 * Drives a walking enemy that patrols between markers, walks toward the player while the player's
 * x lies over the Ground collider's span, and attacks at close range. Update computes all checks,
 * lets later blocks overwrite Speed, then writes velocity and the animator's Speed. Animator
 * triggers start attacks, while HanleAttack1, HanleAttack, EndAttack and UseFlash apply damage,
 * reset attack state and move the enemy, feeding back into this loop.
 */
using UnityEngine;
using System.Collections;
public class Enmity13 : MonoBehaviour {

    Rigidbody2D rig;
    Animator ani;
    float Speed;
    private float DefSpeed;
    public float MinSpeed = 6f;
    public float MaxSpeed = 7f;
    public Transform Bottom;
    public Transform Right;
    public Transform Ground;
    public LayerMask Pos;
    private bool IsAttack1;
    public LayerMask mask_player;
    Transform Player;
    Controller ctl;
    HealthManager hm;

    public GameObject Explosion;

    private void Start() {
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();
        Player = GameObject.Find("Player").transform;
        ctl = Player.GetComponent<Controller>();
        hm = Player.GetComponent<HealthManager>();
        // DefSpeed is positive here, so Speed = DefSpeed * scale moves right at scale 1.
        Speed = DefSpeed = Random.Range(MinSpeed, MaxSpeed);
    }

    private bool IsPos() {
        return Physics2D.OverlapCircle(Bottom.transform.position, 0.1f, Pos);
    }
    private bool IsPlayer() {
        return Physics2D.OverlapCircle(Right.transform.position, 0.1f, mask_player);
    }

    private bool IsPlayerInGround() {
        if (Player != null) {
            // True when a player collider overlaps a 0.5 circle at the player's x but at Ground's
            // height, so it tests whether the player is down near that level.
            return Physics2D.OverlapCircle(new Vector2(Player.position.x, Ground.position.y), 0.5f, mask_player);
        }
        return false;
    }
    bool useFlash;

    private bool CalculaterPos() {
        if (Player != null) {
            float sizeX = Ground.GetComponent<BoxCollider2D>().bounds.size.x;
            float startX = Ground.position.x;
            float playerX = Player.position.x;
            // Example: Ground at x 10 with a collider width of 8 accepts player x from 10 up to,
            // but not including, 18.
            if (startX <= playerX && playerX < startX + sizeX) {
                return true;
            }
        }
        return false;
    }
    bool IsTurn;
    int UseAttack;
    bool OnAttack;
    private void Update() {
        bool IsPLAYERINGROUND = CalculaterPos();
        bool IsPLAYER = IsPlayerInGround();
        // IsTurn keeps a single WaitSpeed turn running at a time.
        if (IsPos() && !IsTurn) {
            StartCoroutine(WaitSpeed());
        }

        // useFlash is private and only set true, so the Flash trigger fires at most once.
        if (IsPLAYERINGROUND && !useFlash && IsPLAYER) {
            Speed = 0f;
            ani.SetTrigger("Flash");
            useFlash = true;
            Speed = DefSpeed * transform.localScale.x;
        }

        if (IsPLAYERINGROUND) {
            float derection = transform.position.x - Player.position.x;
            // Enemy more than 0.5 to the right of the player faces left with Speed = -DefSpeed;
            // otherwise it faces and moves right.
            if (derection > 0 && Mathf.Abs(derection) > 0.5f) {
                transform.localScale = new Vector2(-1, 1);
                Speed = DefSpeed * -1;
            } else {
                transform.localScale = new Vector3(1, 1);
                Speed = DefSpeed;
            }
            if (!IsPLAYER && Mathf.Abs(derection) > 0.5f) {
                Speed = 0f;
            }
        }

        if (IsPlayer()) {
            Speed = 0;
            if (!OnAttack) {
                OnAttack = true;
                // UseAttack cycles so the animator sees 1, 2, 3, 1, ...; OnAttack blocks the next
                // step until EndAttack clears it.
                UseAttack++;
                ani.SetInteger("Attacks", UseAttack);
                if (UseAttack == 3) {
                    UseAttack = 0;
                }
            }

        }

        // Player over the span but not at Ground level fires Attack1 once; IsAttack1 stays set
        // until the Wait started by HanleAttack1 clears it.
        if (!IsPLAYER && IsPLAYERINGROUND && !IsAttack1) {
            IsAttack1 = true;
            ani.SetTrigger("Attack1");
            Speed = 0;
        }


        ani.SetFloat("Speed", Mathf.Abs(Speed));
        rig.velocity = new Vector2(Speed, rig.velocity.y);
    }

    public void HanleAttack1() {
        hm.MinusHealth(50, transform.localScale.x, new Vector2(0, 0), 0, Explosion);
        StartCoroutine(Wait(0.5f));
    }
    public void HanleAttack(int Minus) {
        hm.MinusHealth(Minus, transform.localScale.x, new Vector2(0, 0), 0);
    }
    public void EndAttack() {
        ani.SetInteger("Attacks", 0);
        OnAttack = false;
    }
    IEnumerator Wait(float time) {
        yield return new WaitForSeconds(time);
        IsAttack1 = false;
    }

    IEnumerator WaitSpeed() {
        IsTurn = true;
        Speed = 0;
        yield return new WaitForSeconds(0.7f);
        float direction = transform.localScale.x * -1;
        transform.localScale = new Vector2(direction, transform.localScale.y);
        Speed = DefSpeed * direction;
        IsTurn = false;
    }
    public void UseFlash() {
        if (Player != null) {
            transform.position = Player.transform.position;
        }
    }
}
