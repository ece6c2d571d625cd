/*
 * Opens one of five menu panels from the main-menu buttons, but only while none of them is active,
 * so panels never stack. The upgrade panel is refreshed as it opens, and the exit button reuses
 * the shared warning dialog with a "quit" action.
 */
using UnityEngine;

public class Buttons : MonoBehaviour {

	public GameObject playSelect , Store , Warning , Credit , upgrade;

	bool IsAction(){		
		if (this.Store.active == false && playSelect.active == false && this.Warning.active == false && this.Credit.active == false && upgrade.active == false)
			return true;
		return false;
	
	}

	public void OnPlay(){

		if(IsAction())
			playSelect.SetActive (true);
	}
	
	public void OnUpgrade(){
		
		if(IsAction()){
		
			upgrade.SetActive (true);
			upgrade.GetComponent<Upgrade>().UpdateAll();
		}
	}

	public void OnStore(){

		if(IsAction())
			this.Store.SetActive (true);
	}

	public void OnCredit(){
		if(IsAction())
			this.Credit.SetActive (true);
	}

	public void OnExit(){
		
		if(IsAction()){
			this.Warning.SetActive (true);
		
			// The two zeros take the price and index slots that the store passes for its "buy"
			// prompt.
			this.Warning.GetComponent<Warning> ().Message ("Do you really want to quit ?", "quit" , 0 , 0);
		}
	}
				
}
