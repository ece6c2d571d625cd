/*
 * Runs a melee enemy that patrols a ground platform and chases the player while the player's x
 * lies over that platform's BoxCollider2D span. Each Update recomputes chase, cancels it at an end
 * marker, faces and moves toward the player, turns around at patrol markers, and then picks
 * between an immediate punch and a timed attack coroutine. The coroutine stops the enemy for a 1
 * second wind-up. If a ray hit during that window sets jobAttack3, the enemy then dashes at speed
 * 25. The public HandleAttack methods are not called in this class; they deal damage by overlap or
 * by raycasts along the facing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Enmity4 : MonoBehaviour
{
    Rigidbody2D rig;
    Animator ani;
    public Transform Right;
    public Transform Bottom;
    public LayerMask mask_pos;
    public LayerMask mask_player;
    public LayerMask mask_endpos;

    public GameObject Effect_1;

    HealthManager hm;
    public Transform ground;
    public Transform player;
    Controller ctl;

    EnmitysHealth eh;

    bool DelayDirection;
    bool cIE;
    bool chase;
    bool checkCl;
    Coroutine crt;

    public bool jobAttack3;

    AudioSource Audio;
    public AudioClip[] Punchs;

    public float Speed = 7;
    public float DefSpeed = 7;
    public float RDSpeed = 7;

    public float MinSpeed = 5;
    public float MaxSpeed = 7;
    public bool useSpeed = true;
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();

        GameObject Player = GameObject.Find("Player");
        player = Player.transform;
        hm = Player.GetComponent<HealthManager>();
        ctl = Player.GetComponent<Controller>();

        eh = GetComponent<EnmitysHealth>();

        Audio = GetComponent<AudioSource>();

        rdSpeed();
    }
    /// <summary>
    /// Rolls one speed in [MinSpeed, MaxSpeed] and stores it in both fields, so later resets to
    /// RDSpeed bring back this same rolled value.
    /// </summary>
    void rdSpeed()
    {
        DefSpeed = RDSpeed = Random.Range(MinSpeed,MaxSpeed);
    }
    bool IsPos()
    {
        return Physics2D.OverlapCircle(Bottom.position, .1f, mask_pos);
    }
    bool IsPlayer()
    {
        return Physics2D.OverlapCircle(Right.position, .1f, mask_player);
    }
    bool IsEnd()
    {
        return Physics2D.OverlapCircle(Bottom.position, .1f, mask_endpos);
    }
    
    // Update is called once per frame
    void Update()
    {
        // Chase is decided fresh every frame from the player's position over the ground, so it
        // drops as soon as the player leaves that span.
        chase = CalculaterPos();

        bool IsPlayers = IsPlayer();

        // Reaching an end marker while chasing cancels any pending attack coroutine and restores
        // its flags. Setting chase false here makes the rest of this frame run the patrol logic.
        if (IsEnd() && chase)
        {
            DefSpeed = RDSpeed;
            jobAttack3 = false;
            ani.SetInteger("Attacks",0);
            chase = false;
            if(crt != null)
            {
                StopCoroutine(crt);
                checkCl = false;
                useSpeed = true;
            }
            
        }
        if (chase)
        {
            float x = transform.position.x;
            float playerx = player.transform.position.x;

            // A negative distance means the player is to the right, so the enemy faces +1. The 0.1
            // dead zone stops it from flipping back and forth when it is directly under the
            // player.
            float distance = x - playerx;

            
            if (distance < 0 && Mathf.Abs(distance) > 0.1f && ctl.IsJumpWalk)
            {
                transform.localScale = new Vector2(1, 1);
            }
            else if (Mathf.Abs(distance) > 0.1f && ctl.IsJumpWalk)
            {
                transform.localScale = new Vector2(-1, 1);
            }
            if (ctl.IsJumpWalk)
            {
                // Velocity sign comes from the facing scale, e.g. DefSpeed 6 facing left gives
                // Speed -6.
                Speed = DefSpeed * transform.localScale.x;
            }
            else
            {
                Speed = 0;
            }
            

        }
        else
        {
            jobAttack3 = false;
        }
        // Patrol turn in two stages. On the first frame over a patrol marker, the enemy flips and
        // keeps walking. On later frames while DelayDirection is still set, it stops, shows
        // Attacks 1, and starts turnDirection once, guarded by cIE. After 1.5 s that coroutine
        // clears DelayDirection.
        if (IsPos() && !chase)
        {
            if(!DelayDirection)
            {
                DelayDirection = cIE = true;
                transform.localScale = new Vector2(transform.localScale.x * -1, 1);
                Speed = DefSpeed * transform.localScale.x;
                
            }
            else
            {
                if (cIE)
                {
                    StartCoroutine(turnDirection());
                    cIE = false;
                    Speed = 0;
                    ani.SetInteger("Attacks",1);
                }
                
            }
        }
        // When the player has no health left, the enemy does not punch.
        if(hm.currentHealth <= 0)
        {
            IsPlayers = false;
        }
        // If the player is at the Right point, the enemy punches right away. Any pending timed
        // attack is cancelled and checkCl is cleared so a new one can start later. The punch
        // animation is skipped while this enemy is showing its own hit reaction.
        if ((IsPlayers)&&useSpeed && !jobAttack3 )
        {
            if (crt != null)
            {
                StopCoroutine(crt);
            }

            checkCl = false;
            Speed = 0;
            if (!eh.hit)
            {
                ani.SetInteger("Attacks", 2);
            }
            
        }else if(chase && useSpeed && !jobAttack3) {
           
            // checkCl is set inside userAttack3 before its first yield, so only one timed attack
            // is queued while chasing.
            if(!checkCl)
            {
                crt = StartCoroutine(userAttack3());
            }
            ani.SetInteger("Attacks",0);
        }
        // During the wind-up window, useSpeed is false and this overrides every speed chosen
        // above.
        if(!useSpeed)
        {
            Speed = 0;
        }
        rig.velocity = new Vector2(Speed, rig.velocity.y);
        // The Speed animator parameter is left alone while the dash flag is set.
        if (!jobAttack3)
        {
            ani.SetFloat("Speed", Mathf.Abs(Speed));
        }
        

    }
    /// <summary>
    /// Timed attack: after 1.5 s of chasing, the enemy stops for 1 s with Attacks 1. If a ray hit
    /// during that stop set jobAttack3 and the player is still over the platform, it plays Attacks
    /// 3 and dashes at DefSpeed 25 for 0.6 s. Otherwise it returns to its walking speed.
    /// </summary>
    IEnumerator userAttack3()
    {
        checkCl = true;
        yield return new WaitForSeconds(1.5f);
        checkCl = false;
        


        useSpeed = false;
        ani.SetInteger("Attacks",1);
        
        yield return new WaitForSeconds(1f);
        
        useSpeed = true;
        
        if(jobAttack3 && chase)
        {
            ani.SetInteger("Attacks", 3);
            DefSpeed = 25;
            yield return new WaitForSeconds(0.6f);
            DefSpeed = RDSpeed;

            jobAttack3 = false;
        }
        else
        {
            DefSpeed = RDSpeed;
            jobAttack3 = false;
            ani.SetInteger("Attacks", 0);
            Speed = RDSpeed * transform.localScale.x;
        }
    }
    /// <summary>
    /// Finishes the dash only if the player overlaps the Right point. It then deals 40 damage with
    /// a push along the facing and ends the dash early by restoring speed and clearing jobAttack3.
    /// </summary>
    public void HandleAttack3()
    {
        if (IsPlayer())
        {
            Audio.clip = Punchs[Random.Range(0, Punchs.Length)];
            if (!Audio.isPlaying)
            {

                Audio.Play();
            }

            DefSpeed = RDSpeed;
            jobAttack3 = false;
            ani.SetInteger("Attacks", 0);
            hm.MinusHealth(40, transform.localScale.x, new Vector2(0, 0), 15);
        }
    }
    /// <summary>
    /// Spawns Effect_1 0.8 units ahead of Right and 0.23 units up, mirrored to the facing. It sends
    /// the spawned object's third child forward at 50 units per second, then checks a 17-unit ray
    /// for 30 damage.
    /// </summary>
    public void HandleAttack1()
    {
        float dir = transform.localScale.x;

        GameObject bullet = Instantiate(Effect_1, new Vector2(Right.position.x + 0.8f * dir, Right.position.y + 0.23f),
            Right.rotation) as GameObject;
        
        {
            bullet.transform.localScale *= dir;
            GameObject box = bullet.transform.GetChild(2).gameObject;
            box.GetComponent<Rigidbody2D>().velocity = new Vector2(dir * 50, 0);
        }
        

        hitPlayer(17,30, new Vector2(0,0.1f));
    }
    public void HandleAttack2()
    {
        Audio.clip = Punchs[Random.Range(0, Punchs.Length)];
        Audio.Play();
        hitPlayer(1.5f, 5, new Vector2(0, 0.1f));
     
    }
    /// <summary>
    /// Damages the player once for each ray hit tagged Player along the facing within Distance. A
    /// hit while useSpeed is false, which is the wind-up window, arms the dash.
    /// </summary>
    void hitPlayer(float Distance, int MinusHP, Vector2 v2)
    {
        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, Vector2.right * transform.localScale.x, Distance);

        foreach (RaycastHit2D rh in hits)
        {
            if (rh.collider.tag.Equals("Player"))
            {
                hm.MinusHealth(MinusHP, 1* transform.localScale.x, v2,5);
                if(!useSpeed)
                {
                    jobAttack3 = true;
                }
            }
        }
    }
    /// <summary>
    /// The player counts as over the platform when startX &lt;= playerX &lt; startX + size.x. For
    /// example, ground at x 10 with size 6 covers x from 10 up to, but not including, 16.
    /// </summary>
    bool CalculaterPos()
    {
        if (player != null)
        {
            float sizeX = ground.GetComponent<BoxCollider2D>().size.x;
            float startX = ground.position.x;
            float playerX = player.position.x;

            if(startX <= playerX && playerX < startX + sizeX)
            {
                return true;
            }

        }
        return false;
    }
    IEnumerator turnDirection()
    {
        yield return new WaitForSeconds(1.5f);
        ani.SetInteger("Attacks",0);
        DelayDirection = false;
    }
}
