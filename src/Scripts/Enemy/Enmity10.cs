/*
 * Drives an enemy through a one-way sequence. It idles until ground-layer colliders come within
 * 2.2 units of its first child. It then walks right alongside the dragon and sets the camera's
 * LeftCamera flag. Once its third child touches ground, it stops and switches to a shooting phase.
 * Update writes the horizontal velocity from Speed every frame, so the coroutines steer movement
 * only by changing Speed. Objects tagged "pervent" are toggled while the player's health is zero
 * and are converted to ground when shooting begins.
 */
using UnityEngine;
using System.Collections;
public class Enmity10 : MonoBehaviour {

    Transform pervent;
    public LayerMask mask_ground;
    Animator ani;
    Rigidbody2D rig;
    public Dragon dragon;
    float Speed;
    Transform Right;
    GameObject fire;
    GameObject healthbar;
    public GameObject bullet;
    public GameObject RockWalk;
    private AudioSource Audio;
    HealthManager hm;
    EnmitysHealth eh;

    private void Start() {
        pervent = transform.GetChild(0);
        ani = GetComponent<Animator>();
        rig = GetComponent<Rigidbody2D>();
        Right = transform.GetChild(2);
        fire = transform.GetChild(3).gameObject;
        healthbar = transform.GetChild(4).gameObject;
        Audio = GetComponent<AudioSource>();
        hm = GameObject.Find("Player").GetComponent<HealthManager>();
        eh = GetComponent<EnmitysHealth>();
    }

    private bool IsDragon() {
        return Physics2D.OverlapCircle(pervent.position, 2.2f, mask_ground);
    }

    private bool IsEnd() {
        return Physics2D.OverlapCircle(Right.position, 0.3f, mask_ground);
    }

    /// <summary>
    /// IsWait and IsWaitShoot are never cleared, so the walk and the switch to shooting each start
    /// once; IsWaitPervent blocks restarts only while its 2.5-second wait runs.
    /// </summary>
    bool IsWait;
    bool IsWaitShoot;
    bool IsWaitPervent;
    private void Update() {
        // The IsWait test comes first so IsDragon is not evaluated after MovieLaunch has destroyed
        // the first child it reads.
        if (!IsWait && IsDragon()) {
            IsWait = true;
            StartCoroutine(MovieLaunch());
        }

        if (IsEnd() && !IsWaitShoot) {
            IsWaitShoot = true;
            Speed = 0f;
            ani.Play("WaitShoot", -1, float.NegativeInfinity);
            GetComponent<SpriteRenderer>().flipX = true;
            StartCoroutine(WaitShoot());
        }

        // While the player's health is zero and this enemy is moving, the pervent objects become
        // inactive triggers for 2.5 seconds and are then reactivated.
        if (hm.currentHealth == 0 && Speed != 0 && !IsWaitPervent) {
            IsWaitPervent = true;
            SetPervent(false, true);
            StartCoroutine(WaitPervent());
        }

        if (eh.CurrentHealth == 0) {
            fire.SetActive(false);
        }

        // Vertical velocity is left to physics while horizontal velocity is overwritten each
        // frame; Speed stays 0 until MovieLaunch sets it to 10 and again after the end point is
        // reached.
        rig.velocity = new Vector2(Speed, rig.velocity.y);
    }
    private IEnumerator WaitPervent() {
        yield return new WaitForSeconds(2.5f);
        IsWaitPervent = false;
        SetPervent(true, true);
    }
    private IEnumerator WaitShoot() {
        yield return new WaitForSeconds(0.5f);
        ani.Play("Shooter", -1, float.NegativeInfinity);
        fire.SetActive(true);
        healthbar.SetActive(true);
        GetComponent<EnmitysHealth>().enabled = true;
        Camera.main.GetComponent<MainCamera>().LeftCamera = false;
        // Passing Mask as true retags every pervent object as Ground, so later SetPervent calls no
        // longer find any of them.
        SetPervent(false, false, true);
        Rigidbody2D rig = RockWalk.GetComponent<Rigidbody2D>();
        rig.constraints = RigidbodyConstraints2D.None;
        rig.constraints = RigidbodyConstraints2D.FreezePositionX;
        rig.freezeRotation = true;
        // Pins this enemy's X while it shoots, and a gravity scale of 10 holds it firmly on the
        // ground.
        this.rig.constraints = RigidbodyConstraints2D.FreezePositionX;
        this.rig.freezeRotation = true;
        this.rig.gravityScale = 10f;
    }
    public void Shoot() {
        // The direction comes from the sign of localScale.x: with a scale of 1, the bullet flies
        // left at 50 units per second and its sprite is mirrored to -1.
        GameObject Bullet = Instantiate(bullet, fire.transform.position, bullet.transform.rotation) as GameObject;
        Bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(50 * -transform.localScale.x, 0);
        Bullet.transform.localScale = new Vector2(-transform.localScale.x, 1);
        Audio.clip = shooting;
        // The clip is reassigned on every shot but only started when nothing is playing, so rapid
        // shots do not restart it.
        if (!Audio.isPlaying) {
            Audio.Play();
        }

        // Damage comes from this 15.5-unit ray, not from the bullet, and every collider tagged
        // Player along it costs the player 10 health.
        RaycastHit2D[] hits = Physics2D.RaycastAll(fire.transform.position, Vector2.right * -transform.localScale.x, 15.5f);

        foreach (RaycastHit2D hit in hits) {
            if (hit.collider.tag.Equals("Player")) {
                float derection = transform.localScale.x;
                hm.MinusHealth(10, derection, new Vector2(0.2f, 0), 0);
            }
        }
    }
    public AudioClip shooting;
    void SetPervent(bool Action, bool IsTrigger, bool Mask = false) {
        // The pervent objects are looked up by tag on every call, so only objects still carrying
        // that tag are affected.
        GameObject[] pervents = GameObject.FindGameObjectsWithTag("pervent");
        foreach (GameObject per in pervents) {
            per.GetComponent<pervent>().IsAction = Action;
            per.GetComponent<BoxCollider2D>().isTrigger = IsTrigger;
            if (Mask) {
                per.layer = LayerMask.NameToLayer("Ground");
                per.tag = "Ground";
            }
        }

    }
    private IEnumerator MovieLaunch() {
        yield return new WaitForSeconds(1f);
        ani.Play("Walk", -1, float.NegativeInfinity);
        GetComponent<SpriteRenderer>().flipX = false;
        transform.GetChild(1).gameObject.SetActive(false);
        MainCamera mc = Camera.main.GetComponent<MainCamera>();
        Vector3 pos = mc.transform.position;
        // The target X is the camera centre plus one and a half extents, minus half the sprite
        // width. For example, a camera at x 0 with horzExtent 8 and a width of 4 gives 4, then 12,
        // then 10.
        float DefX = pos.x + (mc.horzExtent / 2);
        float newX = DefX + mc.horzExtent;
        Vector3 size = GetComponent<SpriteRenderer>().bounds.size;
        float NewX = newX - (size.x / 2);
        // The dragon receives the same speed so both move together.
        dragon.Speed = Speed = 10f;
        mc.LeftCamera = true;
        // Polls until this enemy reaches the target X, then destroys the first child and ends,
        // leaving Speed at 10 for the shooting check to reset.
        while (true) {
            yield return new WaitForSeconds(0.01f);
            if (transform.position.x >= NewX) {
                Destroy(pervent.gameObject);
                yield break;
            }
        }
    }
}
