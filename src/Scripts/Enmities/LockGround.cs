/*
 * Locks an arena when the player first enters its trigger: it switches off the first BoxCollider2D
 * and activates every child object. A later player entry, through another collider, can instead
 * switch off the second collider and start the dragon's idle animation.
 */
using UnityEngine;

public class LockGround : MonoBehaviour
{
    BoxCollider2D box;
    bool IsLock;

    public bool UseDragon = true;
    void Start()
    {
        box = GetComponent<BoxCollider2D>();
    }

    
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag.Equals("Player"))
        {
            if(!IsLock)
            {
                IsLock = true;
                box.enabled = false;
                for(int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).gameObject.SetActive(true);
                }
            }else if(UseDragon)
            {
                GetComponents<BoxCollider2D>()[1].enabled = false;
                GameObject.Find("Red Dragon").GetComponent<Animator>().Play("Idlea",-1,float.NegativeInfinity);
            }
        }
    }
}
