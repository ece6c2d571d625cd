/*
 * A projectile flying straight at where the object named Player stood at spawn; touching the
 * player stops it, enables its animator and deals Damage once.
 */
using UnityEngine;

public class DiscipleEffect : MonoBehaviour {

	public float Speed = 15f;

	public float TimeDestroy = 1.5f;

	public int Damage = 50;

	private GameObject Player;

	private Rigidbody2D rig;

	private Animator anim;

	private bool IsExplosion;

	private Vector2 Distace;

	void Start () {
		Player = GameObject.Find("Player");
		rig = GetComponent<Rigidbody2D>();
		anim = GetComponent<Animator>();
		// Direction is fixed once and normalized, so the velocity's size equals Speed and the shot
		// never homes in.
		Distace = (Player.transform.position - transform.position);
		Distace.Normalize();
		
		Quaternion rot = Quaternion.LookRotation(transform.position - Player.transform.position,Vector3.forward);
		rot.x = 0;
		rot.y = 0;
		transform.rotation = rot;
		
		Invoke("AutoDestroy",TimeDestroy);
	}
	
	void Update () {
		if (!IsExplosion) {
			rig.velocity = Distace * Speed;
		} else {
			rig.velocity = Vector2.zero;
		}
	}
	
	void OnTriggerEnter2D( Collider2D other) {
		if (other.CompareTag("Player") && !IsExplosion && Player != null) {
			// Setting IsExplosion halts movement in Update, blocks repeat hits and keeps
			// AutoDestroy from removing the shot.
			anim.enabled = IsExplosion = true;
			Player.GetComponent<HealthManager>().MinusHealth(Damage,transform.localScale.x, Vector2.zero, 5f, null,true);
		}
	}
	
	void AutoDestroy () {
		if (!IsExplosion) {
			Destroy(gameObject);
		}
	}

	void OnDestroy () {
		Destroy(gameObject);
	}
}
