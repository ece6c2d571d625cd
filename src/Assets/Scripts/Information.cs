using UnityEngine;
using UnityEngine.UI;

public class Information : MonoBehaviour {

	public GameObject loseMenu;
	private Text TCoins;

	// A level starts with all its hearts and no checkpoint.
	void Awake () {
		Library.heart = 3;
		Library.SavePosition = null;
	}

	void Start () {
		TCoins = transform.FindChild ("TCoins").GetComponent<Text> ();
		TCoins.text = Library.GetCoins ().ToString ();
	}

	public void UpdataCoins (int coins) {
		Library.SetCoins (coins);
		TCoins.text = Library.GetCoins ().ToString ();
	}
}
