/*
 * Refreshes the upgrade screen from saved prefs. It shows the coin total with a dollar sign and,
 * for each child of Characters, the star count that StartPlayer reads without changing it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Upgrade : MonoBehaviour {

	public Text Coins;
	public GameObject Characters;

	public void UpdateAll () {
		Coins.text = Library.GetCoins ().ToString () + "$";
		for (int i = 0; i < Characters.transform.childCount; i++) {
			Transform character = Characters.transform.GetChild (i);
			character.GetChild (0).GetComponent<Text> ().text = Library.StartPlayer (character.name, 0).ToString ();
		}
	}
}
