/*
 * Runs a boss that keeps spawning eyebot copies until it dies and counts kills toward TotalKill in
 * a child Text. When the count reaches TotalKill, ChangedKills plays Dead and spawning stops. A
 * zero or negative change turns on the Big Thunders child for TimeAttack seconds, and during that
 * time a player in the trigger takes Minus damage every 0.3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossPC : MonoBehaviour {
	private Text text;
	private Animator anim;
	private AudioSource Audio;
	private Transform BigThunders;
	private GameObject Player;
	public GameObject eyebot;
	public bool IsPlayer;
	private bool IsAttack;
	private bool IsMinus;
	private bool IsCreate;
	private bool IsOnAttack;
	private bool IsDead;
	public int CountKillEnemys;
	public float TimeOnThunders = 1.0f;
	public float TimeAttack = 1.0f;
	public float WaitInt = 2.0f;
	public int TotalKill = 50;
	public int Minus = 20;
	// Use this for initialization
	void Start () {
		text = transform.FindChild ("Info kills").GetChild (0).GetComponent<Text> ();
		anim = GetComponent<Animator> ();
		Audio = GetComponent<AudioSource> ();
		Player = GameObject.Find ("Player");
		BigThunders = transform.FindChild ("Big Thunders");
		text.text = "0/"+TotalKill.ToString ();
	}
	
	// Update is called once per frame
	void Update () {
		// IsCreate allows only one pending Invoke at a time, and intEyebot clears it, so a new
		// spawn is scheduled every WaitInt seconds.
		if (!IsCreate && !IsDead) {
			IsCreate = true;
			Invoke ("intEyebot",WaitInt);
		}
	}
	void intEyebot(){
		// The spawn height is the boss height plus a random offset between -0.5 and 0.5.
		float Y = transform.position.y + Random.Range(-0.5f,0.5f);
		GameObject obj = Instantiate (eyebot,new Vector2(transform.position.x,Y),eyebot.transform.rotation) as GameObject;		
		obj.GetComponent<eyebot> ().bc = this;
		IsCreate = false;
	}

	/// <summary>
	/// Once the count has reached TotalKill, calls do nothing. With TotalKill 50, count 2 and value
	/// -3 clamps to 0 and starts the thunder attack, while count 49 and value 1 reaches 50 and
	/// plays Dead.
	/// </summary>
	public void ChangedKills(int value){
		if(CountKillEnemys < TotalKill){
			CountKillEnemys += value;
			
			if(CountKillEnemys < 0){
				CountKillEnemys = 0;
			}
			
			if(CountKillEnemys == TotalKill){
				IsDead = true;
				anim.Play("Dead",-1, float.NegativeInfinity);
			}
			
			if(value < 0 || value == 0){
				Audio.Play();
				BigThunders.gameObject.SetActive(true);
				IsAttack = true;
				Invoke("OffAttack",TimeAttack);
			}
			text.text = CountKillEnemys + "/" + TotalKill;
		}

	}

	void OffAttack(){
		Audio.Stop ();
		BigThunders.gameObject.SetActive (false);
		IsAttack = false;
	}

	void OnTriggerStay2D(Collider2D other){
		if(other.CompareTag("Player")){
			IsPlayer = true;
			// IsOnAttack keeps at most one damage call pending while the player stays inside.
			if(IsAttack && !IsOnAttack){
				IsOnAttack = true;
				Invoke("MinusHealthPlayer",0.3f);
			}
		}
	}
	
	void OnTriggerExit2D(Collider2D other){
		if(other.CompareTag("Player")){
			IsPlayer = false;
		}
	}

	/// <summary>
	/// IsPlayer is checked again because the player may leave the trigger during the 0.3 second
	/// delay.
	/// </summary>
	void MinusHealthPlayer(){
		IsOnAttack = false;
		if(IsPlayer && Player != null){
			Player.GetComponent<HealthManager> ().MinusHealth (Minus, transform.localScale.x,new Vector2(0,0));
		}
	}
	void OnDestroy(){
		CallHole ch = GetComponent<CallHole> ();
		ch.InstanceHole ();
		Destroy (gameObject);
	}
}
