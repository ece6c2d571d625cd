/*
 * Enemy attack effect that damages the player in one of two modes. When Single is set, it moves as
 * a projectile, hits on trigger contact and optionally plays an explosion after a delay. Otherwise
 * it is a beam whose Body stretches every frame with End kept at its tip, and a raycast along the
 * facing 0.1 seconds after start decides the hit. Both paths call HandleAttack, which takes the
 * damage from the spawning WitEnemys and spawns the EnemyDames hit effect. The object removes
 * itself after TimeDestroy unless the player was hit.
 */
using UnityEngine;
using System.Collections;

public class EffectAE : MonoBehaviour {
	public WitEnemys we;
	private EnemyDames ed;
	public bool Single;
	public bool Explosion = true;
	public Vector3 FixlocalScale = Vector3.zero;
	public float Speed = 30.0f;
	public float TimeDestroy = 0.5f;
	public float WaitExplosion = 0.1f;
	private Rigidbody2D rig;
	private Animator ani;
	private bool IsPlayer;
	private bool IsExplosion;
	private int index;
	private Transform body;
	private Transform end;
	private SpriteRenderer SpriteBody;
	private SpriteRenderer SpriteEnd;
	public AudioClip AudioExplosion;
	public bool StopAudioEnemy;
	// Use this for initialization
	void Start () {
		// Captured at spawn, so DAMES is read for the attack that fired this effect.
		index = we.CurrentDefAttack;
		Speed = Speed * transform.localScale.x;
		ed = we.GetComponent<EnemyDames> ();
		rig = GetComponent<Rigidbody2D> ();


		if (Single) {
			ani = GetComponent<Animator> ();
			rig.velocity = new Vector2 (Speed, rig.velocity.y);
		} else {
			body = transform.FindChild("Body");
			end = transform.FindChild("End");
			SpriteBody = body.GetComponent<SpriteRenderer>();
			SpriteEnd = end.GetComponent<SpriteRenderer>();
			Speed = transform.localScale.x * Speed;

			StartCoroutine(waitDAME());
		}
		StartCoroutine (DestroyThis ());
	}
	
	void OnTriggerEnter2D(Collider2D other){
		if (other.CompareTag ("Player") && Single && !IsExplosion) {
			// Setting IsExplosion makes later trigger contacts ignored, so a projectile deals
			// damage only once.
			IsPlayer = IsExplosion = true;
			
			if(Explosion){
				StartCoroutine(waitExplosion());
			}

			if(AudioExplosion != null){
				GameObject.Find ("Sound Effects").GetComponent<SoundEffects> ().PlaySound (-1,2,AudioExplosion);
			}

			HandleAttack(other);
		}
	}

	// Update is called once per frame
	void Update () {
		if (!Single) {
			body.transform.localScale = new Vector3 (body.transform.localScale.x + Speed, 1, 1);
			// End sits half its width past the body's far edge, pulled back 0.05 units to overlap,
			// and is mirrored by localScale.x.
			float positionEnd = body.transform.position.x + ((SpriteBody.bounds.size.x * transform.localScale.x) + ((SpriteEnd.bounds.size.x/2)*transform.localScale.x))-0.05f * transform.localScale.x;
			end.transform.position = new Vector2(positionEnd,end.transform.position.y);
			
		}
	}

	IEnumerator waitDAME(){
		yield return new WaitForSeconds(0.1f);
		float Distace = 0.0f;

		// A value of -1 selects the DistaceAD range; otherwise the one-based attack number indexes
		// Distaces.
		if(we.CurrentDefAttack == -1){
			Distace = we.DistaceAD;
		}else{
			Distace = we.Distaces[we.CurrentDefAttack-1];
		}
		RaycastHit2D cast = Physics2D.Raycast(transform.position, Vector2.right * transform.localScale.x
		                                      , Distace , LayerMask.GetMask("Player"));

		if(cast.collider != null){
			HandleAttack(cast.collider);
		}
	}

	IEnumerator waitExplosion(){
		yield return new WaitForSeconds (WaitExplosion);
		rig.velocity = new Vector2 (0f, rig.velocity.y);

		if(FixlocalScale != Vector3.zero){
			transform.localScale = FixlocalScale;
		}
		ani.Play ("Explosion",-1, float.NegativeInfinity);
	}

	public void HandleAttack(Collider2D player){
		HealthManager hm = player.GetComponent<HealthManager> ();
		int minus = 0;
		// The value is negated twice, so MinusHealth receives the positive damage value.
		if(we.CurrentDefAttack == -1){
			minus = -((int)we.DameAD);
		}else{
			minus = - we.DAMES[index-1];
		}
		hm.MinusHealth (-minus, transform.localScale.x,new Vector2(0,0));

		if(StopAudioEnemy){
			we.GetComponent<AudioSource>().Stop();
		}
		GameObject o = Instantiate (ed.EffectDame,player.transform.position,ed.EffectDame.transform.rotation) as GameObject;
		o.transform.localScale = transform.localScale;
	}

	public void OnDestroy(){
		Destroy (this.gameObject);
	}
	
	IEnumerator  DestroyThis(){
		yield return new WaitForSeconds (TimeDestroy);
		
		// A projectile that reached the player is not removed here.
		if(!IsPlayer){
			OnDestroy();
		}
	}
}
