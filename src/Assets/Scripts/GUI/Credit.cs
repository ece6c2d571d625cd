/*
 * Opens the credits menu and plays its close animation; ClosePage hides the menu only on every
 * second call, then resets the count.
 */
using UnityEngine;

public class Credit : MonoBehaviour {

	public GameObject Menu;
	Animator ani;

	int Count;

	// Use this for initialization
	void Start () {

		ani = GetComponent<Animator> ();
	
	}

	public void ShowGUI(){

		Menu.SetActive (true);
	}

	public void CloseGUI(){

		ani.SetTrigger ("Close");
	}

	void ClosePage(){

		Count ++;

		if (Count >= 2) {

			Menu.SetActive (false);
			Count = 0;
		}
	}

}
