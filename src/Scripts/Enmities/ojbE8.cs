/*
 * A tentacle hitbox spawned by Enmity8. HandleDame arms a single hit, and the next player contact
 * in the trigger deals dame and disarms it. Dead lowers the owner through NewPos and then destroys
 * this object.
 */
using UnityEngine;

public class ojbE8 : MonoBehaviour
{
    bool IsDame;
    public int dame = 5;
    public Enmity8 minion;
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag.Equals("Player") && IsDame == true)
        {
            IsDame = false;
             other.GetComponent<HealthManager>().MinusHealth(dame,transform.localScale.x, new Vector2(0,0),0);
        }
    }
    public void HandleDame()
    {
        IsDame = true;
    }
    public void onDestroy()
    {
        Destroy(this.gameObject);
    }
    public void Dead()
    {
        if (minion != null)
        {
            minion.NewPos();
        }
        onDestroy();
    }

}
