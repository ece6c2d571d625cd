/*
 * When the player touches the chest, it makes the dragon's box collider solid and removes the
 * chest.
 */
using UnityEngine;

public class Chest : MonoBehaviour {

	private GameObject dragon;

	// Use this for initialization
	void Start () {

		dragon = GameObject.Find ("dragon");
	
	}

	void OnTriggerEnter2D(Collider2D other){

		if (other.tag.Equals ("Player")) {

			dragon.GetComponent<BoxCollider2D> ().isTrigger = false;
			Destroy (this.gameObject);
		}
	}
}
