/*
 * An enemy that heals itself whenever one of its linked enmity14 bombs hits the player, and
 * destroys all of those bombs when its own health reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class enmity15 : MonoBehaviour
{
    EnmitysHealth eh;
    HealthManager hm;
    Transform Player;

    public enmity14[] em14s;

    bool IsWait;
    void Start()
    {
        eh = GetComponent<EnmitysHealth>();
        GameObject pl = GameObject.Find("Player");
        hm = pl.GetComponent<HealthManager>();
        Player = pl.transform;

    }

    // Update is called once per frame
    void Update()
    {
        for(int i = 0; i < em14s.Length; i++)
        {
            if(em14s[i].Complite && !IsWait)
            {
                if(eh.CurrentHealth < eh.TotalHealth)
                {
                    // The heal equals missing health capped at 100, passed as negative damage. For
                    // example, total 500 and current 350 give 150, which is capped to 100,
                    // restoring health to 450.
                    int dame = eh.TotalHealth - eh.CurrentHealth;
                    if(dame > 100)
                    {
                        dame = 100;
                    }

                    eh.MinusHealth(-dame,new Vector2(0,-100),false);
                }
                // The 0.5 s Wait blocks repeats, so a bomb whose Complite stays true heals again
                // only once every half second.
                StartCoroutine(Wait());
            }
        }
        if(eh.CurrentHealth <= 0)
        {
            for(int i = 0; i < em14s.Length; i++)
            {
                if(em14s[i] != null)
                {
                    Destroy(em14s[i].gameObject);
                }
            }
        }
    }
    IEnumerator Wait()
    {
        IsWait = true;
        yield return new WaitForSeconds(0.5f);
        IsWait = false;
    }
}
