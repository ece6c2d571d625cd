/*
 * Confirms an action before running it. Message must be called first to store the text, the
 * action, the price and the index. OnYes then quits, or charges price and marks store item index +
 * 1 owned before calling store.Buy, and it always hides the dialog afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class Warning : MonoBehaviour {

	public Text text;
	public Store store;
	string action;
	int price , index;

	public void Message (string message, string action, int price, int index) {
		text.text = message;
		this.action = action;
		this.price = price;
		this.index = index;
	}

	public void OnYes () {
		if (action == "quit") {
			Application.Quit ();
		} else if (action == "buy") {
			Library.SetCoins (-price);
			Library.Setowned (index + 1);
			store.Buy ();
		}
		OnNo ();
	}

	public void OnNo () {
		gameObject.SetActive (false);
	}
}
