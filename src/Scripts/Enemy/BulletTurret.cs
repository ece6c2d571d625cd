/*
 * A bullet that flies at Speed along the line through its checkfire object and its spawn point. It
 * damages the player on contact and then freezes in place, and it destroys itself after time
 * seconds.
 */
using UnityEngine;

public class BulletTurret : MonoBehaviour {

	public float Speed = 10f;

	public int Damage = 10;

	private Rigidbody2D rgb;

	private Animator anim;

	public GameObject checkfire;

	private Vector2 Distance;

	private bool IsExplosion;

	public float time;

	void Start () {
		rgb  = GetComponent<Rigidbody2D>();
		anim = GetComponent<Animator>();
		Invoke("OnDestroy",time);

		if (checkfire == null) {
			OnDestroy();
		} else {
			// The direction points from checkfire to the spawn point. gunturret sets Speed to -40,
			// which reverses it.
			Distance = transform.position - checkfire.transform.position;
			Distance.Normalize();
		}
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("Player")) {
			IsExplosion = true;
			if (anim != null) {
				anim.enabled = true;
			}	
			other.GetComponent<HealthManager>().MinusHealth(Damage,transform.localScale.x, Vector2.zero, 0f,null,true);
		}
	}

	void Update () {
		if (!IsExplosion) {
			rgb.velocity = Distance * Speed;
		} else {
			rgb.constraints = RigidbodyConstraints2D.FreezeAll;
		}

	}

	void OnDestroy () {
		Destroy(gameObject);
	}

}
