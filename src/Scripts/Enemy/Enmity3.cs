/*
 * Drives a hopping enemy: whenever it is grounded and no hop is pending, the Walk coroutine waits
 * 0.7 seconds and launches it with 6 units of horizontal and vertical speed in its facing
 * direction. Update chooses facing from chase state, sets animator values, and deals full damage
 * to itself on a dead-zone layer. HandleAttack and frogDead are public entry points for landing a
 * hit and for the death launch.
 */
using UnityEngine;
using System.Collections;
public class Enmity3 : MonoBehaviour {

    Rigidbody2D rig;
    public Transform Right;
    public Transform Bottom;
    public LayerMask mask_ground;
    public LayerMask mask_pos;
    public LayerMask mask_player;
    public LayerMask mask_dead;
    public LayerMask mask_endpos;
    private bool IsWalk;
    bool Chase;
    bool CallDead;
    Animator ani;
    Transform Player;
    HealthManager hm;
    EnmitysHealth eh;
    public int dame = 10;
    AudioSource Audio;
    public AudioClip Attack;
    private void Start() {
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();
        eh = GetComponent<EnmitysHealth>();
        GameObject player = GameObject.Find("Player");
        Player = player.transform;
        hm = player.GetComponent<HealthManager>();
        Audio = GetComponent<AudioSource>();
    }

    private bool IsGround() {
        return Physics2D.OverlapCircle(Bottom.transform.position, 0.1f, mask_ground);
    }

    private bool IsPOS() {
        return Physics2D.OverlapCircle(Bottom.transform.position, 0.1f, mask_pos);
    }
    private bool IsPlayer1() {
        return Physics2D.OverlapCircle(Right.transform.position, 3f, mask_player);
    }
    private bool IsPlayer2() {
        return Physics2D.OverlapCircle(Right.transform.position, 1f, mask_player);
    }
    private bool IsEndPos() {
        return Physics2D.OverlapCircle(Right.transform.position, 1f, mask_endpos);
    }

    private bool IsDead() {
        return Physics2D.OverlapCircle(Bottom.transform.position, 0.1f, mask_dead);
    }

    private void Update() {
        bool IsG = IsGround();
        bool IsP2 = IsPlayer2();
        bool IsE = IsEndPos();
        if (IsG && !IsWalk) {
            // IsWalk keeps a single Walk coroutine pending per landing.
            IsWalk = true;
            StartCoroutine(Walk());
        }
        float Velocity = Mathf.Abs(rig.velocity.y);
        // The animator's Speed is the absolute vertical velocity, so it reads 0 only when not
        // rising or falling.
        ani.SetFloat("Speed", Velocity);

        // Chasing starts only while not moving vertically and with the player within 3 units of
        // Right.
        if(Velocity == 0 && IsPlayer1()){
            Chase = true;
        }

        if(IsE && !IsPlayer1()){
            Chase = false;
            // Shifts 0.3 units against the facing direction: at scale 1, x drops by 0.3.
            transform.position = new Vector2(transform.position.x + (-0.3f * transform.localScale.x), transform.position.y);
        }

        if (Chase) {
            if (Player != null) {
                float x = transform.position.x;
                float playerx = Player.transform.position.x;
                float derection = x - playerx;
                // Enemy left of the player gives scale 1, so the next hop (6 * scale) heads toward
                // the player.
                if (derection < 0 && Mathf.Abs(x - playerx) > 0.1f) {
                    transform.localScale = new Vector2(1, 1);
                } else {
                    transform.localScale = new Vector2(-1, 1);
                }
            } else {
                Chase = false;
            }

        }

        if (hm.currentHealth <= 0) {
            IsP2 = false;
        }

        if (IsDead()) {
            // Deals the whole remaining health, so touching a dead-layer collider kills it.
            eh.MinusHealth(eh.CurrentHealth, Vector2.zero,true);
        }

        ani.SetBool("Attack", IsP2);
    }


    private IEnumerator Walk() {
        yield return new WaitForSeconds(0.7f);
        if (IsPOS() && !Chase)
            transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
        float Speed = 6f;
        float Jump = 6f;
        // The hop becomes zero velocity when the player is within 1 unit, after frogDead, or on
        // the dead layer.
        if (IsPlayer2() || CallDead || IsDead()) {
            Speed = Jump = 0;
        }
        rig.velocity = new Vector2(Speed * transform.localScale.x, Jump);
        IsWalk = false;

    }

    public void HandleAttack() {
        Audio.clip = Attack;
        Audio.Play();
        hm.MinusHealth(5, -transform.localScale.x, new Vector2(0.1f, -.35f), 0);
    }

    public void frogDead() {
        // CallDead makes this run once; it launches the body upward at 10, disables both colliders
        // and starts eh.AutoDestroy with 2 seconds.
        if (!CallDead) {
            CallDead = true;
            rig.velocity = new Vector2(0, 10f);
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<CircleCollider2D>().enabled = false;
            StartCoroutine(eh.AutoDestroy(2f));
        }

    }
}
