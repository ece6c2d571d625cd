/*
 * Stays in place until the player comes within Distance of the turn transform. It then charges at
 * DefaultSpeed scaled by localScale.x and arms a 5-second self-destruct. Touching the player ends
 * the charge in an explosion that costs the player 30 health. BirdDead instead knocks the enemy
 * upward and removes it after 2 seconds. The dead and explode flags make these two outcomes
 * exclusive.
 */
using UnityEngine;
public class Enmity2 : MonoBehaviour {

    public Transform turn;
    public LayerMask mask_player;
    public float DefaultSpeed = -10f;
    public float Distance = 2.5f;
    Animator ani;
    Rigidbody2D rig;
    bool stop;
    bool dead;
    bool explode;
    float Speed;
    Coroutine autodead;
    EnmitysHealth eh;
    AudioSource Audio;

    public AudioClip Explosion;

    private void Start() {
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();
        eh = GetComponent<EnmitysHealth>();
        // Uses the second AudioSource on the Sound Effects object, so that object needs at least
        // two.
        Audio = GameObject.Find("Sound Effects").GetComponents<AudioSource>()[1];
    }

    private void Update() {
        bool IsPlayer = Physics2D.OverlapCircle(turn.transform.position, Distance, mask_player);
        if (IsPlayer && !stop) {
            stop = true;
            Speed = DefaultSpeed;
            autodead = StartCoroutine(eh.AutoDestroy(5f));

        }
        if (!dead) {
            // The default of -10 with a scale of 1 gives a velocity of -10, moving left; once
            // dead, velocity is left to physics.
            rig.velocity = new Vector2(Speed * transform.localScale.x, rig.velocity.y);
        }
    }


    private void OnTriggerEnter2D(Collider2D other) {
        if (other.tag.Equals("Player") && !dead && !explode) {
            // The pending 5-second destroy is stopped so it does not remove the object while the
            // explosion plays.
            if (autodead != null)
                StopCoroutine(autodead);
            explode = true;
            Speed = 0f;
            eh.Isdead = true;
            eh.MinusHealth(1, Vector2.zero,false);
            ani.Play("Explode", -1, float.NegativeInfinity);
            other.GetComponent<HealthManager>().MinusHealth(30, 2, new Vector2(0, 0), 5);
            Audio.clip = Explosion;
            Audio.Play();
        }
    }

    public void BirdDead() {
        if (!dead && !explode) {
            dead = true;
            rig.velocity = new Vector2(0, 15);
            rig.constraints = RigidbodyConstraints2D.None;
            rig.freezeRotation = true;
            if (autodead != null)
                StopCoroutine(autodead);
            StartCoroutine(eh.AutoDestroy(2f));
        }
    }
}
