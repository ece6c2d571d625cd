/*
 * Deals contact damage over time: while the player stays inside this trigger, a coroutine removes
 * 3 health every 0.1 seconds, starting after the first wait. Leaving the trigger clears the flag
 * and stops all coroutines on this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Enmity9 : MonoBehaviour
{
    HealthManager hm;
    bool IsPlayer;
    void Start()
    {
        hm = GameObject.Find("Player").GetComponent<HealthManager>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player") && hm != null)
        {
            IsPlayer = true;
            StartCoroutine(MinusHealth());
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag.Equals("Player"))
        {
            IsPlayer = false;
            StopAllCoroutines();
        }
    }
    IEnumerator MinusHealth()
    {
        while (IsPlayer)
        {
            yield return new WaitForSeconds(0.1f);
            hm.MinusHealth(3, transform.localScale.x, new Vector2(0, 0), 0);
        }
    }
}
