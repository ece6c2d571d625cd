/*
 * Handles one timed blast in a mage volley. After TimeExplsion seconds it plays Explosion and
 * damages the player if the player is inside its trigger; a player who enters afterwards is
 * damaged on entry. Only a bullet with IsAudio set keeps its sound. OnDamage also calls
 * MageNew.IsDamage on the object named "mage new", which sets HandleDamage on every bullet in the
 * latest volley.
 */
using UnityEngine;

public class MageBullet : MonoBehaviour
{
    Animator anim;

    AudioSource Audio;

    bool IsExplosion;

    /// <summary>
    /// Delay in seconds before AutoExplosion; Start schedules it once.
    /// </summary>
    public float TimeExplsion = 1;

    bool IsPlayer;

    public bool HandleDamage;

    public int Damage = 50;

    GameObject Player;

    bool IsDead;

    public bool IsAudio;

	void Start ()
    {
        anim = GetComponent<Animator>();
        Audio = GetComponent<AudioSource>();
        Player = GameObject.Find("Player");
        if (!IsAudio)
        {
            Audio.Stop();
        }
        Invoke("AutoExplosion", TimeExplsion);
    }

    /// <summary>
    /// Before the blast, player presence is only remembered in IsPlayer; after the blast, entering
    /// the trigger deals damage at once.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            if (!IsExplosion)
            {
                IsPlayer = true;
            }
            else
            {
                OnDamage();
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            IsPlayer = false;
        }
    }

    void AutoExplosion()
    {
        if (!IsExplosion)
        {
            IsExplosion = true;
            anim.Play("Explosion", -1, Mathf.NegativeInfinity);
            if(IsAudio)
            {
                Audio.Stop();
                Audio.clip = GameObject.Find("Sound Effects").GetComponent<SoundEffects>().clips[2];
                Audio.Play();
            }
            if (IsPlayer)
            {
                OnDamage();
            }
        }
    }

    void OnDamage()
    {
        // A bullet whose HandleDamage is already set, whether by its own hit or by a sibling's hit
        // through MageNew.IsDamage, returns here without dealing damage.
        if (HandleDamage && !IsDead)
        {
            return;
        }
        Player.GetComponent<HealthManager>().MinusHealth(Damage, transform.localScale.x, Vector2.zero, 5, null, true);
        GameObject BOSS = GameObject.Find("mage new");
        if (BOSS != null)
        {
            BOSS.transform.FindChild("Script").GetComponent<MageNew>().IsDamage();
        }
        HandleDamage = true;
    }

    void OnDestroy()
    {
        IsDead = true;
        GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<CircleCollider2D>().enabled = false;
    }

    void Update()
    {
        if (IsDead && !Audio.isPlaying)
        {
            Destroy(gameObject);
        }
    }

}
