/*
 * Throws Enmity5 bombs: each Attack spawns one 0.6 units behind the facing, marks it to
 * self-destruct, and launches it upward at 5 with a horizontal speed rolled between Mindistace and
 * Maxdistance times the facing. For example, facing 1 and distance -6 gives velocity (-6, 5).
 */
using UnityEngine;

public class Enmity6 : MonoBehaviour
{
    public GameObject boom;
    public float distance;
    public float Mindistace = -5;
    public float Maxdistance = -7;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       
    }
    public void Attack()
    {
        distance = Random.Range(Mindistace, Maxdistance);

        GameObject bullet = Instantiate(boom, new Vector2(transform.position.x + -0.6f * transform.localScale.x, transform.position.y),
            transform.rotation) as GameObject;

        {
            bullet.GetComponent<Enmity5>().AutoDead = true;
            bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(distance * transform.localScale.x, 5);
        }
    }
}
