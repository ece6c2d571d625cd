/*
 * Tracks an enemy's health, hit state and health bar, and handles death effects. MinusHealth
 * subtracts damage, then either runs death once or plays a hit reaction with a damage popup.
 * Either way it scales the bar to the remaining fraction. On a non-automatic first death, it plays
 * a sound and spawns a coin object, adding a random coin count to Information. Endhit, DestroyThis
 * and AutoDestroy are public and left to other code, with DestroyThis also calling CallHole when
 * present.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class EnmitysHealth : MonoBehaviour
{
    public int TotalHealth;
    public int CurrentHealth;
    public Image bar;
    public bool Trase;
    public bool hit;
    public GameObject minusHealth;
    Animator ani;

    public GameObject coins;
    public bool Isdead;
    public int MinCoins;
    public int MaxCoins;
    Information ifm;

    AudioSource Audio;
    public AudioClip dead;
    public bool UsingAudio;

    CallHole chl;
    void Start()
    {
        ani = GetComponent<Animator>();
        ifm = GameObject.Find("Information").GetComponent<Information>();
        chl = GetComponent<CallHole>();

        if (UsingAudio)
        {
            Audio = GetComponent<AudioSource>();
        }
        
    }
    /// <summary>
    /// Isdead makes the Dead animation, sound and coins happen once. Later damage only keeps health
    /// at 0. A zero mpos puts the damage popup at the enemy's own position.
    /// </summary>
    public void MinusHealth(int Minus, Vector2 mpos,bool AutoDead = false)
    {
        CurrentHealth -= Minus;
        if (CurrentHealth <= 0)
        {
            hit = true;
            if (!Isdead && ani != null)
            {
                ani.Play("Dead", -1, float.NegativeInfinity);
            }
            if (!AutoDead && !Isdead)
            {
                if (UsingAudio) { Audio.clip = dead; Audio.Play(); }
                CreateCoins();
            }
            Isdead = true;
            CurrentHealth = 0;
        }
        else
        {
            hit = true;
            // hit stays true until Endhit clears it. Enmity4 reads it to hold back its punch
            // animation.
            ani.SetBool("hit",hit);
            if(mpos == Vector2.zero)
            {
                Instantiate(minusHealth, transform.position,
                    transform.rotation);
            }
            else
            {
                Instantiate(minusHealth, mpos,
                    transform.rotation);
            }

        }
        Trase = true;
        UpdataBar();
    }
    void CreateCoins()
    {
        try
        {
            if (coins != null)
            {
                Instantiate(coins, new Vector2(transform.position.x, transform.position.y + 0.5f),
                                transform.rotation);
            }
            // The maximum is inclusive through the +1 on the integer Range, e.g. MinCoins 2 and
            // MaxCoins 5 give 2 to 5 coins.
            ifm.UpdataCoins(Random.Range(MinCoins, MaxCoins + 1));
        }
        catch
        {

        }
        
    }
    public void Endhit()
    {
        hit = false;
        ani.SetBool("hit", hit);
    }
    public void UpdataBar()
    {
        // Float division keeps the fraction, e.g. 30 of 120 gives a bar x scale of 0.25.
        float deciaml = CurrentHealth / (float)TotalHealth;

        if(bar != null)
        {
            bar.transform.localScale = new Vector2(deciaml, bar.transform.localScale.y);
        }
       

    }
    public void DestroyThis()
    {
        if (chl != null)
        {
            chl.InstanceHole();
        }
        Destroy(this.gameObject);

    }
    /// <summary>
    /// This coroutine must be started by the caller. It destroys the object after the given seconds
    /// without calling CallHole.
    /// </summary>
    public IEnumerator AutoDestroy(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(this.gameObject);
    }

}
