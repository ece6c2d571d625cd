/*
 * Explodes on contact with the player. Entering the trigger starts the Explode animation. When
 * Explosion runs, it launches this object upward at 20, deals 200 damage only if the player is
 * still inside, and destroys the object a second later.
 */
using UnityEngine;
using System.Collections;
public class Enmity11 : MonoBehaviour {

    Animator ani;
    Rigidbody2D rig;
    bool IsPlayer;
    HealthManager hm;
    private void Start() {
        ani = GetComponent<Animator>();
        rig = GetComponent<Rigidbody2D>();
        hm = GameObject.Find("Player").GetComponent<HealthManager>();
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.tag.Equals("Player")) {
            IsPlayer = true;
            ani.SetTrigger("Explode");
        }
    }

    /// <summary>
    /// Clearing the flag means a player who leaves before Explosion runs takes no damage.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other) {
        if (other.tag.Equals("Player")) {
            IsPlayer = false;
        }
    }

    public void Explosion() {
        rig.isKinematic = false;
        rig.velocity = new Vector2(rig.velocity.x, 20f);
        if (IsPlayer && hm != null) {
            hm.MinusHealth(200, transform.localScale.x, Vector2.zero, 0);
        }

        StartCoroutine(ThisDestroy());
    }
    private IEnumerator ThisDestroy() {
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }
}
