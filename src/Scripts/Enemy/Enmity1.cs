/*
 * Drives a ground enemy that patrols, chases and punches the player by writing horizontal velocity
 * and animator parameters each frame. Update samples circle overlaps at the Bottom and Right
 * transforms against separate layer masks, then a chain of checks picks Speed, with later checks
 * overriding earlier ones. Chase state lives in the shared EnmitysHealth component (Trase, hit),
 * so both components steer each other. Edge turns run through delay_turning, guarded by dldb, and
 * Delay_direction suppresses them after a chase ends until a restart marker is touched.
 */
using UnityEngine;
using System.Collections;
public class Enmity1 : MonoBehaviour {

    Rigidbody2D rig;
    Animator ani;
    Transform Player;
    HealthManager hm;
    EnmitysHealth eh;

    /// <summary>
    /// Speed is the signed velocity applied each frame; DefSpeed is negative, so multiplying by
    /// localScale.x moves left at scale 1 and right at scale -1.
    /// </summary>
    float Speed = -7f;
    private float DefSpeed = -7f;
    public bool Delay_direction;
    public float dld = 1f;
    private bool dldb;
    public int dame = 5;
    AudioSource Audio;
    private void Start() {
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();
        eh = GetComponent<EnmitysHealth>();
        Audio = GetComponent<AudioSource>();
        GameObject player = GameObject.Find("Player");
        Player = player.transform;
        hm = player.GetComponent<HealthManager>();
        rdSpeed();
    }
    private void rdSpeed() {
        DefSpeed = Random.Range(-6f, -7f);
    }
    public Transform Right;
    public Transform Bottom;
    public LayerMask mask_pos;
    private bool IsEndPos() {
        return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_pos);
    }
    public LayerMask mask_player;
    private bool IsPlayer() {
        return Physics2D.OverlapCircle(Right.position, 1.2f, mask_player);
    }
    public LayerMask mask_endpos;
    private bool IsEnd() {
        return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_endpos);
    }
    public LayerMask mask_startpos;
    private bool IsStart() {
        return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_startpos);
    }
    public LayerMask mask_restartpos;
    private bool IsRestartPos() {
        return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_restartpos);
    }
    public bool UseChase;
    private void Update() {
        bool isplayer = IsPlayer();
        bool isstart = IsStart();
        // Reaching an edge marker while not chasing pauses in the idle animation; dldb keeps a
        // second turn coroutine from starting until delay_turning finishes.
        if (IsEndPos() && !eh.Trase && !dldb) {
            if (!Delay_direction) {
                dldb = true;
                ani.SetBool("idlea", true);
                StartCoroutine(delay_turning());
            }

        } else if (eh.Trase) {
            ani.SetBool("idlea", false);
            dldb = false;
            DefSpeed = Random.Range(-7f, -7.5f);
            Speed = DefSpeed * transform.localScale.x;
            if (!IsEnd()) {
                float x = transform.position.x;
                float playerx = Player.transform.position.x;
                float derection = x - playerx;
                // Example: enemy at x 2 and player at x 5 gives -3, so scale becomes -1 and Speed
                // = DefSpeed * -1 is positive, moving toward the player.
                if (derection < 0 && Mathf.Abs(x - playerx) > 0.1f) {
                    transform.localScale = new Vector2(-1, 1);
                } else {
                    transform.localScale = new Vector2(1, 1);
                }

            } else {
                // At the end marker the chase stops, the enemy turns back, and Delay_direction
                // skips edge pauses until IsRestartPos clears it.
                transform.localScale = new Vector2(transform.localScale.x * -1, 1);
                eh.Trase = false;
                Delay_direction = true;
                DefSpeed = -5f;
                Speed = DefSpeed * transform.localScale.x;
                ani.SetBool("Runing", false);
            }

        }

        if (!UseChase && IsEndPos() && eh.Trase) {
            eh.Trase = false;
            ani.SetBool("Runing", false);
        }

        if (IsRestartPos() && Delay_direction) {
            Delay_direction = false;
        }

        if (isplayer && !eh.hit) {
            Speed = 0f;
            if (UseChase) {
                eh.Trase = true;
            }

            ani.SetInteger("Attacks", 1);
        } else if (!isplayer && eh.Trase || eh.hit || (!isplayer && !UseChase)) {
            ani.SetInteger("Attacks", 0);
            if (!UseChase) {
                DefSpeed = -5f;
                Speed = transform.localScale.x * DefSpeed;
            }
        }

        if (hm.currentHealth <= 0) {
            isplayer = false;
        }

        // Comes after every other Speed assignment, so a start marker, a hit or a pending turn
        // halts movement whatever was chosen above.
        if (isstart || eh.hit || dldb) {
            Speed = 0f;
        }

        if (eh.Trase) {
            ani.SetBool("Runing", !isplayer);
        }

        rig.velocity = new Vector2(Speed, rig.velocity.y);
    }

    private IEnumerator delay_turning() {
        yield return new WaitForSeconds(dld);
        // If a chase began during the wait, the turn is skipped; Update already cleared dldb and
        // the idle flag in that case.
        if (!eh.Trase) {
            transform.localScale = new Vector2(transform.localScale.x * -1, 1);
            Speed = DefSpeed * transform.localScale.x;
            dldb = false;
            ani.SetBool("idlea", false);
        }
    }

    public void HandleDame() {
        hm.MinusHealth(dame, -transform.localScale.x, new Vector2(0, 0), 5);
        // Punchs needs at least one clip, since the index is drawn from 0 to Length - 1.
        Audio.clip = Punchs[Random.Range(0, Punchs.Length)];
        Audio.Play();
    }
    public AudioClip[] Punchs;
}
