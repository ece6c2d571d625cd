/*
 * Runs a ranged enemy that patrols until the player enters a radius-3 circle at its Right point,
 * then chases and fires. Update first resolves the chase and end-marker state, then either runs
 * the patrol turn or faces the player and chooses walking or the Attack animation, and finally
 * applies velocity. Shooter is public and not called here. It spawns a visual bullet and applies
 * damage at once by a 5-unit raycast. Patrol turns go through the DelayDirection coroutine, which
 * shares the delayDirection and delayPos flags with Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Enmity7 : MonoBehaviour
{
    Rigidbody2D rig;
    Animator ani;
    public Transform Right;
    public Transform Bottom;
    public LayerMask mask_pos;
    public LayerMask mask_player;
    public LayerMask mask_endpos;

    Transform Player;

    bool delayDirection;
    bool chase;
    bool delayPos;
    public float Speed = 5;
    public float DefSpeed = 5;

    public GameObject bullet;

    AudioSource Audio;
    public AudioClip shooting;
    HealthManager hm;
    // Start is called before the first frame update
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();

        Player = GameObject.Find("Player").transform;
        Audio = GetComponent<AudioSource>();
        hm = Player.gameObject.GetComponent<HealthManager>();

        // Speed and DefSpeed start from the same random walking speed between 5 and 7.
        DefSpeed = Speed = Random.Range(5f,7f);
    }
    bool isPos()
    {
        return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_pos);
    }
    bool isEndPos()
    {
        return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_endpos);
    }
    bool IsPlayer()
    {
        return Physics2D.OverlapCircle(Right.position, 3, mask_player);
    }
    // Update is called once per frame
    void Update()
    {
       

        bool endpos = isEndPos();

        bool isplayer = IsPlayer();

        if(hm.currentHealth <= 0)
        {
            isplayer = false;
        }

        // Once set, chase stays true even after the player leaves the radius. Only an end marker
        // clears it, and it then flips and reverses speed. delayPos then blocks a new chase until
        // a patrol marker's coroutine clears it.
        if(isplayer && !endpos && !delayPos)
        {
            chase = true;
        }else if (endpos)
        {
            chase = false;
            delayPos = true;
            transform.localScale = new Vector2(transform.localScale.x * -1, 1);
            Speed = Speed * -1;
        }
        // Standing still while the player is in range. The chase branch below recomputes Speed
        // anyway.
        if(isplayer)
        {
            Speed = 0;
        }
        
        // At a patrol marker during normal patrol, the enemy stops for 0.7 s and then turns. After
        // an end-marker reversal, the marker instead clears the delay flags after 0.7 s without
        // turning again.
        if(isPos() && !delayDirection && !chase)
        {
            if(!delayPos)
            {
                StartCoroutine(DelayDirection(true));
                delayDirection = true;
                Speed = 0;
            }
            else
            {
                StartCoroutine(DelayDirection(false));
            }
            
        }
        else if(chase && Player != null)
        {
            float xx = Player.position.x - transform.position.x;

            // Faces the player outside a 0.3 dead zone. It walks when the player is out of range
            // or nearly level with it, and otherwise stops and sets the Attack animation.
            if (xx < 0 && Mathf.Abs(xx) > 0.3f)
            {
                transform.localScale = new Vector2(-1, 1);
            }
            else if (Mathf.Abs(xx) > 0.3f)
            {
                transform.localScale = new Vector2(1, 1);
            }
            
            if(!isplayer || Mathf.Abs(xx) < 0.3f)
            {
                Speed = DefSpeed * transform.localScale.x;
                ani.SetBool("Attack",false);
            }else
            {
                Speed = 0;
                ani.SetBool("Attack", true);
            }
        }
        rig.velocity = new Vector2(Speed, rig.velocity.y);

        ani.SetFloat("Speed", Mathf.Abs(Speed));
    }
    public void Shooter()
    {
        
        
        GameObject bul = Instantiate(bullet, Right.transform.position,
            transform.rotation) as GameObject;

        // The spawned bullet only moves. Damage comes from the raycast below, 5 per Player-tagged
        // hit within 5 units, so it lands at the moment Shooter runs.
        bul.GetComponent<Rigidbody2D>().velocity = new Vector2(50 * transform.localScale.x,0);
        bul.transform.localScale = transform.localScale;
        Audio.clip = shooting;
        if (!Audio.isPlaying)
        {
            
            Audio.Play();
        }
        {

            RaycastHit2D[] hits = Physics2D.RaycastAll(Right.transform.position, Vector2.right * transform.localScale.x, 5);

            foreach (RaycastHit2D rh in hits)
            {
                if (rh.collider.tag.Equals("Player"))
                {
                    hm.MinusHealth(5, transform.localScale.x, new Vector2(0.2f,0), 0);
                }
            }
        }
        
        

    }
    /// <summary>
    /// The turn is skipped if a chase began during the 0.7 s wait. In either branch, delayDirection
    /// is cleared so patrol turns can fire again.
    /// </summary>
    IEnumerator DelayDirection(bool check)
    {
        yield return new WaitForSeconds(0.7f);
        
        if(check)
        {
            
        
        if(!chase)
        {
            transform.localScale = new Vector2(transform.localScale.x * -1, 1);
            Speed = DefSpeed * transform.localScale.x;
        }
        delayDirection = false;
        }
        else
        {
            delayDirection = delayPos = false;
        }
    }
}
