/*
 * While the player stays inside this object's trigger, spawns Effect at the player's position
 * every TimeCreate seconds; the triggers toggle UnLock, and IsCreate lets Update run one delayed
 * coroutine at a time.
 */
using UnityEngine;
using System.Collections;

public class Disciple : MonoBehaviour {

	public GameObject Effect;
	
	private GameObject Player;
	
	private bool IsCreate;
	
	private bool UnLock;

	public float TimeCreate = 3f;

	void Start () {
		Player = GameObject.Find("Player");
	}
	
	void Update () {
		if (!IsCreate &&  UnLock && Player != null) {
			IsCreate = true;
			StartCoroutine(OnCreate());
		}
	}
	
	IEnumerator OnCreate() {
		yield return new WaitForSeconds(TimeCreate);
		// Checked again after the wait, so a player who leaves the trigger during the delay
		// cancels that spawn.
		if (Player != null && UnLock) {
			Instantiate(Effect, Player.transform.position ,Effect.transform.rotation);
		}
		IsCreate = false;
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("Player")) {
			UnLock = true;
		}
	}
	
	void OnTriggerExit2D(Collider2D other) {
		if (other.CompareTag("Player")) {
			UnLock = false;
		}
	}
}
