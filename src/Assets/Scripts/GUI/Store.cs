/*
 * Lists characters as the children of Shop. Each has a button whose text shows its price, "Use" or
 * "Used". Ownership is read from Library at index + 1, and character 0 always counts as owned.
 * Clicking an owned character selects it. Clicking an unowned one parses the price from its label
 * and, if affordable, opens the warning dialog with a "buy" action. Buy() then refreshes the coins
 * and buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class Store : MonoBehaviour {

	int Count ;
	Animator ani;

	public Text Coins;

	public Sprite OwnedButton , BuyButton;

	public GameObject Shop , Warning;

	// Use this for initialization
	void Start () {

		ani = GetComponent<Animator> ();
		UpdateTotalCoins ();
		StateCharacters();
	}

	void UpdateTotalCoins(){

		Coins.text = Library.GetCoins ().ToString () + "$";
	}

	void StateCharacters(){

		for (int i = 0; i < Shop.transform.childCount; i++) {

			GameObject obj = Shop.transform.GetChild(i).gameObject;
			// Child 1 is the button, its child 0 the label and its child 1 a marker hidden once
			// the character is owned.
			Text text = obj.transform.GetChild(1).GetChild(0).GetComponent<Text>();
			Image img = obj.transform.GetChild(1).GetComponent<Image>();
			GameObject buttonnew = obj.transform.GetChild(1).GetChild(1).gameObject;

			if(GetState(i) == 1){

				buttonnew.SetActive (false);
			}

			if(i == Library.GetCharacter()){

				img.sprite = OwnedButton;
				text.text = "Used";

			}
			else{
			
				img.sprite = BuyButton;

				if(GetState(i) == 1){

					text.text = "Use";
				}
			}
		}
	}

	public void HanleClick(int index){

		if (Library.GetCharacter () != index) {
		
			if(GetState(index) == 1){

				Library.SetCharacter(index);
				StateCharacters();

			}else{

				// Only unowned characters get here, and their labels are never rewritten, so the
				// label must hold a plain integer or int.Parse throws.
				int price = int.Parse (Shop.transform.GetChild(index).GetChild(1).GetChild(0).GetComponent<Text>().text);
				if(price <= Library.GetCoins()){
					
					Warning.SetActive (true);
					Warning.GetComponent<Warning>().Message("Do you really want to buy ?", "buy" , price , index);
				}
			}
		}
	}

	public void Buy(){

		UpdateTotalCoins ();
		StateCharacters ();
	}

	int GetState(int i){

		int state = Library.Getowned (i + 1);

		if (i == 0)
			state = 1;

		return state;
	}

	public void Close(){
	
		ani.SetTrigger ("Close");
	}

	public void ClosePage(){

		Count ++;

		// As in LevelSelect, the panel hides only on the second call.
		if (Count == 2) {
		
			gameObject.SetActive(false);
			Count = 0;
		}

	}
}
