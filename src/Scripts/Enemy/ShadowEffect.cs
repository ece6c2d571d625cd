/*
 * A projectile that moves horizontally at Speed and keeps its vertical velocity. On first touching
 * the player it plays a sound, starts its Animator, deals Damage and stops. If it has not hit
 * anything, it removes itself after TimeDestroy.
 */
using UnityEngine;

public class ShadowEffect : MonoBehaviour {
	
	public float Speed = 20f;

	public float TimeDestroy = 1f;

	public int Damage = 50;

	private GameObject Player;

	private Animator anim;

	private Rigidbody2D rig;

	private bool IsExplosion;

	void Start () {
		Player = GameObject.Find("Player");
		anim = GetComponent<Animator>();
		rig = GetComponent<Rigidbody2D>();
		Invoke("OnClose",TimeDestroy);
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("Player") && Player != null && !IsExplosion) {
			GameObject.Find("Sound Effects").GetComponent<SoundEffects>().PlaySound(2,2,null);
			// Setting IsExplosion here limits damage to the first contact.
			anim.enabled = IsExplosion = true;
			Player.GetComponent<HealthManager>().MinusHealth(Damage,transform.localScale.x, Vector2.zero, 5f, null,true);
		}
	}
	
	void Update () {
		if (!IsExplosion) {
			rig.velocity = new Vector2(Speed,rig.velocity.y);
		} else {
			rig.velocity = new Vector2 (0,rig.velocity.y);
		}
	}
	
	void OnClose () {
		if (!IsExplosion) {
			OnDestroy();
		}
	}
	
	
	void OnDestroy () {
		Destroy(gameObject);
	}
}
