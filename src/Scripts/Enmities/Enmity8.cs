/*
 * An enemy that attacks with tentacles whenever the player stands over its ground platform. Each
 * frame Update checks the player's horizontal position against the platform and starts the Attack
 * coroutine. Attack spawns tentacle objects that hold a reference back to this enemy, and when one
 * dies it calls NewPos to lower the enemy until it first touches ground. While it is in the air
 * its health is kept full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Enmity8 : MonoBehaviour
{
    Animator ani;
    public Transform ground;
    public GameObject tentacles;
    GameObject Player;
    bool IsAttack;
    public float time = 0.5f;
    public Transform bottom;
    public LayerMask mask_ground;
    EnmitysHealth eh;

    float sizeX;
    float startX;
    bool IsNewPos = true;
    void Start()
    {
        Player = GameObject.Find("Player");

        eh = GetComponent<EnmitysHealth>();
    }
    bool CalculaterPos()
    {
        if(Player != null)
        {
            // Treats ground.position.x as the left edge and the collider width as the span. For
            // example, startX 2 and width 5 accept player x from 2 up to but not including 7.
            // RandomPos reuses these cached values.
            sizeX = ground.GetComponent<BoxCollider2D>().bounds.size.x;
            startX = ground.position.x;
            float PlayerX = Player.transform.position.x;
            if (startX <= PlayerX && PlayerX < startX + sizeX)
            {
                return true;
            }
        }

        return false;
    }
    bool IsGround()
    {
        return Physics2D.OverlapCircle(bottom.position, 0.1f, mask_ground);
    }
    // Update is called once per frame
    void Update()
    {
        // Health is restored on every airborne frame, so damage taken before landing does not
        // stick.
        if (!IsGround()) eh.CurrentHealth = eh.TotalHealth;

        if (CalculaterPos() && !IsAttack)
        {
            StartCoroutine(Attack());
        }
        // Once the enemy is grounded, IsNewPos stays false, so NewPos stops moving it.
        if(IsGround() && IsNewPos)
        {
            IsNewPos = false;
        }
    }
    public void NewPos()
    {
        // Each tentacle death sinks the enemy 0.1 units, but only until it first lands.
        if(IsNewPos)
        transform.position = new Vector2(transform.position.x, transform.position.y - 0.1f);

    }
    IEnumerator Attack()
    {
        // This is set before the wait so that Update cannot start overlapping attacks.
        IsAttack = true;
        yield return new WaitForSeconds(time);
        // The position is checked again after the delay, and no tentacles spawn if the player has
        // left.
        if (CalculaterPos())
        {
            {
                GameObject child1 = Instantiate(tentacles, new Vector2(Player.transform.position.x, ground.transform.position.y + tentacles.GetComponent<BoxCollider2D>().size.y - 0.3f),
                tentacles.transform.rotation) as GameObject;
                child1.GetComponent<ojbE8>().minion = this;
            }
            {
                GameObject child2 = Instantiate(tentacles,RandomPos(),
                tentacles.transform.rotation) as GameObject;
                child2.GetComponent<ojbE8>().minion = this;
            }
            {
                GameObject child3 = Instantiate(tentacles, RandomPos(),
                 tentacles.transform.rotation) as GameObject;
                child3.GetComponent<ojbE8>().minion = this;
            }
           
            
        }

        IsAttack = false;
    }
    Vector2 RandomPos()
    {
        return new Vector2(Random.Range(startX, startX + sizeX), ground.transform.position.y + tentacles.GetComponent<BoxCollider2D>().size.y - 0.4f);
    }

}
