/*
 * A shadow copy that faces opposite the player and fires five ShadowEffect projectiles 0.3 s
 * apart. After Time seconds it plays "Down" unless it is dead. OnDead starts a countdown on the
 * health bar's Time text that destroys the object. SetHide and OnDestroy act only from their
 * second call.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class ShadowBoss : MonoBehaviour {

	public GameObject EffectSkill;

	private Animator anim;
	
	private GameObject Player;
	
	private Transform healthBar;
	
	private SpriteRenderer sr;

	private BoxCollider2D box;
	
	private Transform TimeDown;

	private float Time = 3f;

	private int CountDestroy;

	private int CountHide;
	
	private int CountTime = 5;

	private bool IsDead;

	private string[] Colors = {"#FF0000FF","#00FF4BFF","#000000FF","#0056FFFF"};

	void Start () {
		anim = GetComponent<Animator>();
		sr = GetComponent<SpriteRenderer>();
		box = GetComponent<BoxCollider2D>();
		healthBar = transform.FindChild("HealthBar");
		TimeDown = healthBar.FindChild("Time");
		Player = GameObject.Find("Player");
		SetBoss();
	}
	
	void SetBoss () {
		if (Player != null) {
			box.enabled = anim.enabled = sr.enabled = true;
			// Mirrors the player's facing, so a player scale x of 1 gives -1.
			transform.localScale = new Vector2(Player.transform.localScale.x * -1f, 1f);
			// The Time text's x scale follows the sign of the boss scale. This cancels the
			// parent's flip, so the text never shows mirrored.
			TimeDown.transform.localScale = new Vector3(0.01f * transform.localScale.x,0.01f);
			
			StartCoroutine(CreateSkill());
			Invoke("OnClose",Time);
		}
	}
	
	IEnumerator CreateSkill () {
		for (int i = 0; i < 5; i ++) {
			yield return new WaitForSeconds(0.3f);
			// Each projectile starts one unit ahead along -scale x and moves that way at 20 units
			// per second.
			GameObject obj = Instantiate(EffectSkill, new Vector2(transform.position.x + 1f*-transform.localScale.x,transform.position.y) , EffectSkill.transform.rotation) as GameObject;
			obj.transform.localScale = new Vector2(transform.localScale.x * -1f, 1f);
			obj.GetComponent<ShadowEffect>().Speed = 20f * -transform.localScale.x;
		}
	}
	
	void OnClose () {
		if (!IsDead) {
			anim.Play("Down",-1,float.NegativeInfinity);
		}	
	}
	
	void OnDead () {
		if (!IsDead)  {
			IsDead = true;
			StartCoroutine(CountTimeDown());
		}
	}

	void SetHide () {
		CountHide ++;
		// It takes two calls before the collider and the health bar are hidden.
		if (CountHide >= 2) {
			box.enabled = false;
			healthBar.gameObject.SetActive(false);
		}
	}

	void OnDestroy () {
		CountDestroy++;
		// The first call is ignored, and only the second destroys the object.
		if (CountDestroy >= 2) {
			Destroy(gameObject); 
		}
	}

	IEnumerator CountTimeDown () {
		TimeDown.gameObject.SetActive(true);
		Text TextTime = TimeDown.GetComponent<Text>();

		while (true) {
			yield return new WaitForSeconds(0.4f);
			// Starting from 5, each 0.4 s step shows 4 with Colors[3], down to 1 with Colors[0].
			// Reaching 0 ends the loop, so the object is removed after about 2 s.
			CountTime -= 1;
			TextTime.text = CountTime.ToString();
			if (CountTime != 0) {
				TextTime.GetComponent<Outline>().effectColor = Library.HexColor(Colors[CountTime - 1]);
			}

			if (CountTime == 0) {
				break;
			}
		}

		Destroy(gameObject);
	}

	void ShowHealthBar () {
		healthBar.gameObject.SetActive(true);
	}
}
