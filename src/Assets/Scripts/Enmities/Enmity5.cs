/*
 * Runs an explosive that goes off on the first contact with the player. It deals 50 damage with
 * knockback opposite the player's facing, plays the explode animation and an explosion sound from
 * the third AudioSource on "Sound Effects". With AutoDead set, an unexploded instance removes
 * itself after 5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Enmity5 : MonoBehaviour
{
    Animator ani;
    HealthManager hm;
    bool Minus;

    Transform player;
    public bool AutoDead;

    AudioSource Audio;
    public AudioClip Explosion;
    void Start()
    {
        ani = GetComponent<Animator>();
        GameObject p = GameObject.Find("Player");
        Audio = GameObject.Find("Sound Effects").GetComponents<AudioSource>()[2];
        if(p != null)
        {
            player = p.transform;
            hm = p.GetComponent<HealthManager>();
        }
        if(AutoDead)
        {
            StartCoroutine(AutoDestroy());
        }
    }

   
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag.Equals("Player") && !Minus)
        {

            // Minus makes the damage, animation and sound happen only once, however many trigger
            // contacts follow.
            hm.MinusHealth(50,-player.localScale.x, new Vector2(0.2f * player.localScale.x,-0.5f),0 );
            ani.Play("Boom Explode",-1,float.NegativeInfinity);
            Minus = true;


            Audio.clip = Explosion;
            Audio.Play();
        }
    }
    /// <summary>
    /// The 5 second self-destruct is skipped once the bomb has exploded, leaving the exploded
    /// object to other callers of DestroyThis.
    /// </summary>
    IEnumerator AutoDestroy()
    {
        yield return new WaitForSeconds(5);
        if (!Minus)
        {
            DestroyThis();
        }
    }
    public void DestroyThis()
    {
        Destroy(this.gameObject);

    }

   
}
