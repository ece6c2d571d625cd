/*
 * Matches the on-screen direction pad's sprite and animation to the held key, checking A, D, W and
 * S in that order, and returns it to the default sprite once none is held.
 */
using UnityEngine;
using UnityEngine.UI;

public class DPad : MonoBehaviour {

	Image UI;
	Animator anim;
	bool IsDefault;

	Image child;

	public Sprite Default , Left , Right , Top , Bottom;
	int index;

	// Use this for initialization
	void Start () {

		UI = GetComponent<Image> ();
		anim = GetComponent<Animator> ();

		child = GameObject.Find ("Pause-Button").transform.GetChild (0).GetComponent<Image> ();
	
	}
	
	// Update is called once per frame
	void Update () {

		if (ControlFreak2.CF2Input.GetKey (KeyCode.A)) {

			if(index != 1)
				SetImage (Left , 1);

		}else if (ControlFreak2.CF2Input.GetKey (KeyCode.D)) {

			if(index != 2)
				SetImage (Right , 2);

		}else if (ControlFreak2.CF2Input.GetKey (KeyCode.W)) {

			if(index != 3)
				SetImage (Top , 3);

		}else if (ControlFreak2.CF2Input.GetKey (KeyCode.S)) {

			if(index != 4)
				SetImage (Bottom , 4);

		}else if (IsDefault == false) {

			SetImage(Default ,0 , true);
		}

		// Shows the pad only while the pause button's first child image is enabled.
		UI.enabled = child.enabled;
	}

	void SetImage(Sprite Image , int set = 0, bool Default = false) {

		// index holds the current direction (0 default, 1 to 4 for A, D, W, S), so Update does not
		// replay the animation every frame.
		index = set;

		if (Default) {

			IsDefault = true;
			anim.Play ("Dpad Down");

				
		} else {

			IsDefault = false;
			anim.Play ("Dpad Up");
		}

			UI.sprite = Image;

	}
}
