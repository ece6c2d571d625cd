/*
 * A trigger that controls another object's Rigidbody2D: on entry of a player or box, the body is
 * freed on one axis and recoloured. When both have left, it is frozen fully and recoloured back.
 */
using UnityEngine;

public class blackButton : MonoBehaviour {

	public GameObject obj;
	Rigidbody2D rig;
	public bool freezeY , freezeX=true , isBox , IsPlayer;

	// Use this for initialization
	void Start () {

		rig = obj.GetComponent<Rigidbody2D> ();
	
	}

	void OnTriggerEnter2D(Collider2D other){


		if (other.tag.Equals ("Player")) {

			IsPlayer = true;

		}if(other.tag.Equals("box")){

			isBox = true;
		}

		if (IsPlayer == false || isBox == false) {
						
			rig.constraints = RigidbodyConstraints2D.None;

			// freezeX wins over freezeY; with neither set, the body moves on both axes, and
			// rotation stays locked either way.
			if (freezeX)
				rig.constraints = RigidbodyConstraints2D.FreezePositionX;
			else if (freezeY)
				rig.constraints = RigidbodyConstraints2D.FreezePositionY;
			
			rig.freezeRotation = true;
			GetComponent<SpriteRenderer> ().color = Library.HexColor ("#00A0FFFF");
		}
	}

	void OnTriggerExit2D(Collider2D other){


		if (other.tag.Equals ("Player")) {

			IsPlayer = false;

		}if(other.tag.Equals("box")){
			
			isBox = false;
		}

		if (IsPlayer == false && isBox == false) {

			rig.constraints = RigidbodyConstraints2D.FreezeAll;
			GetComponent<SpriteRenderer> ().color = Library.HexColor ("#000000FF");
		}


	}
}
