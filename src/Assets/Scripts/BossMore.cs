/*
 * Watches this object's children: while exactly one remains it caches that child's EnemysHealth
 * and records the child's position once IsDead reads true. When no children remain it passes the
 * last recorded position to ch, calls InstanceHole and destroys itself.
 */
using UnityEngine;

public class BossMore : MonoBehaviour
{
    CallHole ch;

    EnemysHealth eh;

    Vector3 Position = Vector3.zero;

    // Use this for initialization
    void Start ()
    {
        ch = GetComponent<CallHole>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        int c = transform.childCount;
        if (c == 1)
        {
            if (eh == null)
            {
                eh = transform.GetChild(0).GetComponent<EnemysHealth>();
            }
            else if (eh.IsDead)
            {
                Position = eh.transform.position;
            }
        }
        else if (c == 0)
        {
            ch.Position = Position;
            ch.InstanceHole();
            Destroy(gameObject);
        }
    }
}
