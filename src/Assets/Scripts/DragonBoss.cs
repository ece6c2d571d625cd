/*
 * Runs a dragon boss fight as a repeating dive cycle. The first Player trigger starts Attack1.
 * Attack1 raises the body, holds it frozen while the Fly animation and a looping roar play, and
 * then aims a velocity of magnitude 20 at the player and sets IsFly. While IsFly is set, Update
 * reads three ground probes: a ceiling or wall hit forces a dive, and a landing stops movement,
 * spawns Effect, calls mc.ShakeCamera and enables the circle collider. When mc.IsShake reads false
 * after a landing, Attack1 runs again. The cycle repeats until the object has no children, when it
 * calls InstanceHole and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragonBoss : MonoBehaviour {

    Rigidbody2D rig; // setup rigibody

    Transform hb; // hb script 

    public AudioClip SoundExplosion; // audio explosions
    public AudioClip SoundDragon; // audio dragon shout

    Animator anim; // setup animator

    MainCamera mc; // setup MainCamera

    Vector2 Move;

    AudioSource Audio; // setup AudioSoucre

    BoxCollider2D[] boxs;

    CircleCollider2D circle;

    public GameObject Effect;

    bool IsFly;
    bool IsShake;
    bool isAttack;
    bool IsPlayer;
    Vector3 Position;

    /// <summary>
    /// Starts true, so body contact deals no damage until Attack1 clears it after the wind-up. Each
    /// hit sets it back to true, so a single attack cycle can damage the player at most once.
    /// </summary>
    bool IsDamge = true;

    GameObject Player;

    Transform Bottom;
    Transform Right;
    Transform Top;

    void Start ()
    {
        rig = GetComponent<Rigidbody2D>(); // Setup rigibody

        Transform Script = transform.FindChild("Script");

        anim = Script.GetComponent<Animator>(); // find animator
        hb = Script.GetChild(0); // find transform child the number 0
        mc = Camera.main.GetComponent<MainCamera>(); // setup Main camera
        Audio = GetComponent<AudioSource>(); // find Audio Source
        boxs = GetComponents<BoxCollider2D>();
        circle = GetComponent<CircleCollider2D>();
        Player = GameObject.Find("Player");

        Bottom = Script.transform.FindChild("Bottom");
        Right = Script.transform.FindChild("Right");
        Top = Script.transform.FindChild("Top");
    }

    /// <summary>
    /// Each probe tests a 0.1-radius circle at a child marker against the Ground layer. Update
    /// combines the three probes to decide when the dive turns downward and when it has landed.
    /// </summary>
    bool IsGround()
    {
        return Physics2D.OverlapCircle(Bottom.transform.position, 0.1f, LayerMask.GetMask("Ground"));
    }

    bool IsRight()
    {
        return Physics2D.OverlapCircle(Right.transform.position, 0.1f, LayerMask.GetMask("Ground"));
    }

    bool IsTop()
    {
        return Physics2D.OverlapCircle(Top.transform.position, 0.1f, LayerMask.GetMask("Ground"));
    }

    void Update ()
    {

        if (transform.childCount == 0)
        {
            GetComponent<CallHole>().InstanceHole();
            Destroy(gameObject);
        }

        if (hb != null)
        {
            hb.transform.localScale = transform.localScale;
        }

        // Velocity is replaced from Move every frame, so Move, set here and in Attack1, is the
        // only thing that steers the body; any change from gravity or collisions lasts only until
        // the next Update.
        rig.velocity = Move;

        if (IsFly)
        {
            // Touching the ceiling, or a wall while airborne, keeps the horizontal speed but
            // forces a downward speed of 15, so the dive carries on until the ground probe hits.
            if (IsTop() || (IsRight() && !IsGround()))
            {
                Move = new Vector2(rig.velocity.x, -15);
            }
            // IsShake makes the landing effects run only once per landing. Clearing IsFly stops
            // the probe checks until the next Attack1.
            if (IsGround() && !IsShake)
            {
                Move = Vector2.zero;

                GameObject obj = Instantiate(Effect, transform.position, Effect.transform.rotation) as GameObject;
                obj.transform.SetParent(transform);
                // Scale is reset after parenting so that the effect follows the dragon's flipped
                // local scale.
                obj.transform.localScale = new Vector3(1, 1, 1);
                mc.ShakeCamera(0.5f, 1);

                isAttack = IsFly = false;
                IsShake = circle.enabled = true;
                Audio.clip = SoundExplosion;
                Audio.loop = false;
                Audio.Play();
            }
        }

        // Runs only after a landing, once mc.IsShake reads false. isAttack stays true until the
        // next landing, so this restarts Attack1 once per landing.
        if (IsShake && !mc.IsShake && !isAttack)
        {
            isAttack = true;
            IsShake = circle.enabled = false;
            StartCoroutine(Attack1());
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Runs on the first Player contact only. It starts the fight, detaches and shows the Doors
        // child so it stays where it is, and swaps which of the two box colliders is enabled; the
        // code assumes at least two are present.
        if (other.CompareTag("Player") && !IsPlayer)
        {
            StartCoroutine(Attack1());
            GetComponent<BoxCollider2D>().enabled = false;
            Transform doors = transform.FindChild("Doors");
            doors.gameObject.SetActive(true);
            doors.transform.SetParent(null);
            IsPlayer = true;
            boxs[0].enabled = false;
            boxs[1].enabled = true;
        }

        // Later contacts cost the player 250 health, but only while IsDamge is false.
        if (other.CompareTag("Player") && IsPlayer && !IsDamge)
        {
            if (Player != null)
            {
                Player.GetComponent<HealthManager>().MinusHealth(250, transform.localScale.x, Vector2.zero, 5, null, true);
            }
            IsDamge = true;
        }
    }

    /// <summary>
    /// Timeline: after 0.5 s it rises at speed 8 for 0.5 s, then freezes for 1 s while Fly plays,
    /// then unfreezes and launches at the player.
    /// </summary>
    IEnumerator Attack1()
    {
        // move to up
        yield return new WaitForSeconds(0.5f);
        Move = new Vector2(rig.velocity.x, 8);

        // stop moving up
        yield return new WaitForSeconds(0.5f);
        Move = new Vector2(rig.velocity.x, 0);

        // freeze position
        rig.constraints = RigidbodyConstraints2D.FreezeAll;

        // play animator
        anim.Play("Fly", -1, Mathf.NegativeInfinity);

        Audio.clip = SoundDragon;
        Audio.loop = true;
        Audio.Play();

        // wait animator
        yield return new WaitForSeconds(1f);

        // can damage
        IsDamge = false;

        // unfreeze position
        rig.constraints = RigidbodyConstraints2D.FreezeRotation;

        // play animator
        anim.Play("Idle", -1 , Mathf.NegativeInfinity);

        // find position x player and dragon
        float X = - 1;
        // Facing example: with the dragon at x=5 and the player at x=2, 5−2=3 is not below 0, so X
        // stays −1 and the dragon faces left.
        if (transform.position.x - Player.transform.position.x < 0)
            X = 1;

        transform.localScale = new Vector2(X, 1);

        // find position player
        Move = Player.transform.position - transform.position;

        // normalize
        Move.Normalize();

        // multiply speed
        Move = Move * 20;

        // setup position
        Position = Player.transform.position;

        IsFly = true;
    }

}
