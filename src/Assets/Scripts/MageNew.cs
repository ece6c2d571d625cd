/*
 * Runs the mage encounter. When the player enters its trigger, it activates Lock Ground, and
 * Update then schedules OnCreate every TimeCreate seconds. Each OnCreate scatters 10 to 19 bullets
 * at random points inside the rectangle set by the Limits children. The volley is kept in List so
 * that IsDamage, called by a bullet that hit the player, can flag all of its bullets. Once eh
 * reports IsDead, Lock Ground is detached and Boss is activated 0.3 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MageNew : MonoBehaviour {

    EnemysHealth eh;

    GameObject LockGround;
    public GameObject Boss;
    public GameObject bullet;

    float top;
    float bottom;
    float left;
    float right;

    ArrayList List = new ArrayList();

    bool IsPlayer;

    public float TimeCreate = 1;

	// Use this for initialization
	void Start ()
    {
        LockGround = transform.parent.FindChild("Lock Ground").gameObject;
        Transform Limits = transform.parent.FindChild("Limits");
        top = Limits.FindChild("Top").position.y;
        bottom = Limits.FindChild("Bottom").position.y;
        left = Limits.FindChild("Left").position.x;
        right = Limits.FindChild("Right").position.x;
        eh = transform.parent.GetComponent<EnemysHealth>();
    }

    bool IsCreate;
    bool IsDead;

    // Update is called once per frame
    void Update ()
    {
	    // IsCreate stays true until OnCreate finishes, so only one volley is pending at a time.
	    if(!IsCreate && IsPlayer)
        {
            IsCreate = true;
            Invoke("OnCreate", TimeCreate);
        }
        if (eh.IsDead && !IsDead)
        {
            IsDead = true;
            Invoke("OnCreateEnemy", 0.3f);
        }
	}

    void OnCreateEnemy()
    {
        LockGround.transform.SetParent(null);
        Boss.SetActive(true);
    }

    void OnCreate()
    {
        int NumberRanDom = Random.Range(10, 20);
        // Clearing the list drops the previous volley, so IsDamage reaches only the newest
        // bullets.
        List.Clear();

        for(int i = 0; i < NumberRanDom; i++)
        {
            GameObject obj = Instantiate(bullet, new Vector2(Random.Range(left, right), Random.Range(bottom, top)), bullet.transform.rotation) as GameObject;

            // Only the first bullet of each volley gets IsAudio, so a volley plays a single sound.
            if(i == 0)
            {
                obj.GetComponent<MageBullet>().IsAudio = true;
            }

            List.Add(obj);
        }
        IsCreate = false;
    }

    public void IsDamage()
    {
        for(int i = 0; i < List.Count; i++)
        {
            GameObject bmt = List[i] as GameObject;
            if (bmt != null)
                bmt.GetComponent<MageBullet>().HandleDamage = true;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            LockGround.SetActive(true);
            IsPlayer = true;
        }
    }
}
