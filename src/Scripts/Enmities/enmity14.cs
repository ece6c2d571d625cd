/*
 * A moving bomb that explodes when the player comes within DistacePlayer or when it nears ground.
 * It damages the player only if the player was in range, then resets to its start point and
 * returns after WaitTime. Its Complite flag is also read by enmity15.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enmity14 : MonoBehaviour
{
    Rigidbody2D rig;
    Animator ani;
    public float Speed;
    public float WaitTime;
    float DefSpeed;
    public LayerMask mask_player,mask_ground;

    bool IsExplosion;

    HealthManager hm;

    Vector2 StartPos;

    public float DistacePlayer = 0.3f;
    public bool Complite;
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();

        hm = GameObject.Find("Player").GetComponent<HealthManager>();

        DefSpeed = Speed;

        StartPos = transform.position;

    }
    bool IsPlayer()
    {
       return Physics2D.OverlapCircle(transform.position, DistacePlayer,mask_player);
    }
    bool IsGround()
    {
        return Physics2D.OverlapCircle(transform.position, 0.6f, mask_ground);
    }
    // Update is called once per frame
    void Update()
    {
        if(IsPlayer() || (IsGround() && !IsExplosion))
        {
            // Complite records whether the player caused the explosion, which decides whether
            // HanleDame does damage.
            Complite = IsPlayer();
            IsExplosion = true;
            ani.Play("Explosion", -1, float.NegativeInfinity);
            Speed = 0;
        }
        // Speed drives vertical velocity only and horizontal velocity is kept, so a speed of zero
        // stops vertical motion.
        rig.velocity = new Vector2(rig.velocity.x, Speed);
    }
    public void HanleDame()
    {
        if(hm != null && Complite)
        {
            hm.MinusHealth(150, transform.localScale.x, new Vector2(0, 0), 0);
        }
    }
    public void DestroyThis()
    {
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        transform.position = StartPos;
        StartCoroutine(Wait());

    }
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(WaitTime);
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        ani.Play("Walk", -1, float.NegativeInfinity);
        // Flags and speed are restored only after the wait, so Complite stays true while the bomb
        // is hidden.
        IsExplosion = Complite = false;
        Speed = DefSpeed;
    }
}
