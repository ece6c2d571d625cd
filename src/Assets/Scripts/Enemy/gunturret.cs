/*
 * A turret gun that, while the player is in its trigger, turns toward the player and fires from
 * its muzzles. Start collects the "fire (n)" muzzles and their matching "check fire (n)" objects.
 * FixedUpdate switches the shoot and end-shoot audio, eases the rotation and schedules
 * shootBullet. shootBullet gives each bullet its speed, damage and aim object. Clearing IsActive
 * stops all of this.
 */
using UnityEngine;
using System.Collections.Generic;

public class gunturret : MonoBehaviour {

	private float RotationZ;
	
	private Transform player;

	public GameObject bullet;

	public bool[] Guns;

	public float Speed = 3;

	public int Damage = 10;

	private List<Transform> list = new List<Transform>();
	private List<GameObject> Checkfires = new List<GameObject>();
	private Controller ctl;
	private Rigidbody2D rgb;
	private float SpeedBullet = -40f;
	private Animator anim;
	private AudioSource Audio;
	public AudioClip AudioShoot;
	public AudioClip AudioEndShoot;
	private bool IsFire;
	private bool IsPlayerSoundEnd = true;
	public bool IsPlayer;
	private bool IsPlaySoundShoot;
	public bool IsActive = true;
	void Start () {
		player = GameObject.Find("Player").transform;
		// i runs from 1 to 3, so both lists hold three entries at indexes 0 to 2, and Guns[i]
		// picks from them.
		for (int i = 1; i < 4; i++) {
			Transform gun = transform.FindChild("fire (" + i + ")");
			GameObject gfire = transform.FindChild("check fire (" + i + ")").gameObject;
			list.Add(gun);
			Checkfires.Add(gfire);
		}
		ctl = player.GetComponent<Controller>();
		rgb = player.GetComponent<Rigidbody2D>();
		anim = GetComponent<Animator>();
		Audio = GetComponent<AudioSource>();
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		if (other.CompareTag("Player")) {
			IsPlayer = true;
			anim.Play("fire",-1,float.NegativeInfinity);
		}
	}
	
	void OnTriggerExit2D (Collider2D other) {
		if (other.CompareTag("Player")) {
			IsPlayer = false;
			anim.Play("Idle",-1,float.NegativeInfinity);
		}
	}
	
	void FixedUpdate () {
		
		if (IsActive) {
		
			// The two flags switch the clip once per entry and exit. Entering starts the looping
			// shoot clip, and leaving plays the end clip once.
			if (IsPlayer && !IsPlaySoundShoot) {
				Audio.clip = AudioShoot;
				Audio.loop = true;
				Audio.Stop();
				Audio.Play();
				IsPlaySoundShoot = true;
				IsPlayerSoundEnd = false;
			} else if (!IsPlayer && !IsPlayerSoundEnd) {
				Audio.clip = AudioEndShoot;
				Audio.loop = false;
				Audio.Stop();
				Audio.Play();
				IsPlayerSoundEnd = true;
				IsPlaySoundShoot = false;
			}


			
			if (IsPlayer) {
				if (player != null) {
					Quaternion rot = Quaternion.LookRotation(transform.position - player.transform.position,Vector3.forward);
					// Clearing x and y leaves only the z and w parts, keeping the turn in the 2D
					// plane. The turn is then eased in at Speed per second.
					rot.x = 0;
					rot.y = 0;
					transform.rotation = Quaternion.Lerp(transform.rotation,rot,Time.deltaTime * Speed);
				}
				if (!IsFire && player != null) {
					// IsFire keeps one shootBullet call pending, and that call clears it. While
					// the player stays, a volley follows roughly every 0.2 s.
					IsFire = true;
					Invoke("shootBullet",0.2f);
				}	
			}
		}
	}
	
	public void SoundExplosion () {
		GameObject.Find("Sound Effects").GetComponent<SoundEffects>().PlaySound(2,1,null);
	}

	void shootBullet () {
		for (int i = 0; i < Guns.Length; i++) {
			if (Guns[i]) {
				GameObject bul = Instantiate(bullet,list[i].position, bullet.transform.rotation) as GameObject;
				BulletTurret bts = bul.GetComponent<BulletTurret>();
				bts.Speed = SpeedBullet;
				bts.Damage = Damage;
				// The bullet's direction comes from the line between this check fire object and
				// the muzzle.
				bts.checkfire = Checkfires[i];
				IsFire = false;
		 	}
		}
	}
	public void OnDestroy() {
		Destroy(gameObject);
	}
}
