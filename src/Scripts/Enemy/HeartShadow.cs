/*
 * Once the player touches this trigger, keeps up to three ShadowBoss copies near the player while
 * the parent's EnemysHealth is alive. Update prunes destroyed copies and starts OnCreate, which
 * waits a second and spawns one. IsCreate keeps only one spawn pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeartShadow : MonoBehaviour {

	public GameObject ShadowBoss;
	
	private GameObject Player;

	private EnemysHealth eh;

	private float limit;

	private bool IsCreate;

	private bool SetCreate;

	private int PlayerIndex = -1;

	private List<GameObject> objs = new List<GameObject>();

	void Start () {
		eh = transform.parent.GetComponent<EnemysHealth>();
		Player = GameObject.Find("Player");
		limit = transform.FindChild("LimitBottom").position.y;
	}
	
	// Update is called once per frame
	void Update () {
		for (int i = 0; i < objs.Count; i ++) {
			if (objs[i] == null) {
				objs.RemoveAt(i);
				if (i == PlayerIndex) {
					PlayerIndex = -1;
				}
			}	
		}
		
		if (!IsCreate && Player != null && objs.Count < 3 && SetCreate) {
			IsCreate  = true;
			if (!eh.IsDead) {
				StartCoroutine(OnCreate());
			}
		}
	}

	IEnumerator OnCreate() {
		yield return new WaitForSeconds(1f);
		if (Player == null || eh.IsDead) {
			yield break;
		}
		// The spawn point is one unit behind the player's facing. Later spawns add a random
		// whole-number offset from -3 to 2 on each axis, because the integer Random.Range excludes
		// its maximum.
		Vector2 Position =  new Vector2(Player.transform.position.x + -1f * Player.transform.localScale.x,Player.transform.position.y);
		if (PlayerIndex != -1) {
			float posx = Random.Range(-3,3);
			float posy = Random.Range(-3,3);
			Position += new Vector2(posx,posy);
		} else {
			PlayerIndex = 0;
		}
		// y is clamped so it never falls below the LimitBottom child's height.
		GameObject obj = Instantiate(ShadowBoss,new Vector2(Position.x,Mathf.Clamp(Position.y,limit,99f)) , ShadowBoss.transform.rotation) as GameObject;
		objs.Add(obj);
		IsCreate = false;
	}
	
	void OnTriggerEnter2D( Collider2D other) {
		if (other.CompareTag("Player")) {
			SetCreate = true;
			// Disabling the collider makes this activation happen only once.
			GetComponent<BoxCollider2D>().enabled = false;
		}
	}
}
