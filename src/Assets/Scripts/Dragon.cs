/*
 * Carries the player across part of the level. Once the dragon's collider is solid and the player
 * touches it, Fly locks the player's horizontal control and, after 0.3 s, starts moving the dragon
 * at DefSpeed. Update drags the player along at a fixed offset until ground comes near. The dragon
 * then stops, unlocks control, stores its position in Library.SavePosition and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Dragon : MonoBehaviour {

	BoxCollider2D body;
	Rigidbody2D rig;
	bool IsFly , IsDestroy , IsDead;
	public float Speed;
	public float DefSpeed = 6;
	Transform player;
	float Distace , PosY;
	Controller ctl;
	HealthManager hm;

	bool IsSpeech = true;

	public LayerMask mask_ground;

	// Use this for initialization
	void Start () {

		body = GetComponent<BoxCollider2D> ();
		rig = GetComponent<Rigidbody2D> ();

		player = GameObject.Find ("Player").transform;
		ctl = player.gameObject.GetComponent<Controller> ();
		hm = player.gameObject.GetComponent<HealthManager> ();
	
	}

	bool IsEndPos(){

		// A radius-1 circle at the dragon's centre, so the ride ends when ground on mask_ground
		// comes within one unit.
		return Physics2D.OverlapCircle (transform.position, 1 , mask_ground);
	}
	
	// Update is called once per frame
	void Update () {

		#region NPC Speech.

			//ตรวจสอบว่าตัวละครมนุษย์ชนหรือยัง ? .

		if (body.isTrigger == false && IsSpeech){

			IsSpeech = false;
			transform.GetChild (0).gameObject.SetActive (false);
		}

		#endregion

		#region Display the character on the fantasy
		if(Speed != 0 && player != null){

			// Keeps the player's x at the gap captured in Fly, so the player rides along.
			player.position = new Vector2(transform.position.x + Distace , player.position.y);
		}

		#endregion

		//ตรวจสอบตำแหน่งว่าทำไกล้จุดปลายทางแค่ไหน.
		if (IsEndPos () && !IsDestroy) {

			Speed = 0;
			body.isTrigger = true;
			ctl.LockX = false;

			//ทำลายตัวละครมังกร.
			StartCoroutine (DestroyThis());
		}

		#region IsDead

		if (hm.dead && Speed != 0) {

			IsDead = true;
		}

		// If the player died and then recovered during the ride, restores the height saved when
		// the ride began.
		if (IsDead == true && hm.dead == false && Speed != 0) {

			if(player != null)
				player.position = new Vector2(player.position.x , PosY);
			IsDead = false;
		}


		#endregion

		rig.velocity = new Vector2 (Speed , rig.velocity.y);
	}

	#region Collision.

		//ตรวจสอบการชน .

	void OnTriggerEnter2D(Collider2D other){

		if (other.tag.Equals ("Player") && !body.isTrigger && !IsFly) {

			StartCoroutine (Fly ());
		}
	}

	#endregion

		//เดิน................................

	IEnumerator Fly(){

		ctl.LockX = true;
		IsFly = true;
		Distace = player.position.x - transform.position.x;
		PosY = player.position.y;

		yield return new WaitForSeconds (0.3f);

		Speed = DefSpeed;
	}

		//ทำลาย...................

	IEnumerator DestroyThis(){

		IsDestroy = true;
		Library.SavePosition = transform.position;

		yield return new WaitForSeconds (0.5f);

		Destroy (this.gameObject);
	}
}
