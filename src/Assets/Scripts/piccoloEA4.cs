/*
 * Moves a projectile in two phases. It flies at (WalkX, Walky) for Time1 seconds, then hangs with
 * SpriteIdle and Y frozen for Time2 seconds, then switches to SpriteDown and moves at (NewWalkX,
 * NewWalkY). It is removed 0.5 s later unless it has touched the player. On contact it deals 10
 * damage, plays AudioExplosion, enables the animator and stops. OnDestroy removes the parent as
 * well when this object is its last child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class piccoloEA4 : MonoBehaviour
{
    Rigidbody2D rig;

    public Sprite SpriteIdle;

    public Sprite SpriteDown;

    bool IsWait;

    GameObject Player;

    public AudioClip AudioExplosion;

    Animator ani;

    public float WalkX = 10;

    public float Walky = 10;

    public float NewWalkX = 20;

    public float NewWalkY = -20;

    public float Time1 = 0.5f;

    public float Time2 = 0.2f;

    bool IsDetroy = true;

    // Use this for initialization
    void Start ()
    {
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();
        Player = GameObject.Find("Player");
        // Horizontal speeds follow the parent's facing: with a parent x scale of −1, a WalkX of 10
        // becomes −10.
        float X = transform.parent.localScale.x;
        WalkX *= X;
        NewWalkX *= X;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // IsWait is never reset, so the waitDown sequence runs once.
        if (!IsWait)
        {
            IsWait = true;
            StartCoroutine(waitDown());
        }
        // Velocity is rewritten every frame, so the coroutine and the trigger steer the projectile
        // only by changing WalkX and Walky.
        rig.velocity = new Vector2(WalkX, Walky);
    }

    IEnumerator waitDown()
    {
        yield return new WaitForSeconds(Time1);
        GetComponent<SpriteRenderer>().sprite = SpriteIdle;
        WalkX = Walky = 0;
        rig.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        yield return new WaitForSeconds(Time2);

        GetComponent<SpriteRenderer>().sprite = SpriteDown;
        rig.constraints = RigidbodyConstraints2D.FreezeRotation;
        Walky = NewWalkY;
        WalkX = NewWalkX;
        StartCoroutine(DestroyThis());
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            if (Player != null)
            {
                Player.GetComponent<HealthManager>().MinusHealth(10, transform.localScale.x, new Vector2(0, 0), 5, null, true);
            }
            if (AudioExplosion != null)
            {
                GameObject.Find("Sound Effects").GetComponent<SoundEffects>().PlaySound(-1, 2, AudioExplosion);
            }
            // Clearing IsDetroy stops DestroyThis from removing the projectile after it has hit
            // the player.
            IsDetroy = false;
            ani.enabled = true;
            WalkX = Walky = 0;
        }
    }

    IEnumerator DestroyThis()
    {
        yield return new WaitForSeconds(0.5f);
        if (IsDetroy)
        {
            OnDestroy();
        } 
    }

    public void OnDestroy()
    {
        // When this is the parent's only child, the whole parent is destroyed; otherwise only this
        // object is.
        if (transform.parent.childCount == 1)
        {
            Destroy(transform.parent.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
