/*
 * On a device, sends an Android share intent with a plain-text store link and a subject. If
 * Library.IsShare reports no earlier share, it grants 3000 coins after five seconds. The coin
 * message in the Info Plus text shows for one second, and only when a store is set; that store
 * also has Buy called.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class Shared : MonoBehaviour {

	public Store store;

	Text info;
	
	// Use this for initialization
	void Start () {

		GameObject obj = GameObject.Find ("Info Plus");

		if(obj != null)
			info = obj.GetComponent<Text>() ;
	
	}

	public void Shares(){
	
		//Calling Shared Intent.
		
		if (Application.isEditor == false) {
			
			
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
			
			intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"),
			                                      "https://play.google.com/store/apps/details?id=com.SelveTo.BattleofSaiyanHeroes");
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), "Battle Of Saiyan Heroes"); //title of subject
			intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
			
			currentActivity.Call ("startActivity", intentObject);
			
			if (Library.IsShare() == false) {
				
				StartCoroutine(PlusCoins());
			}
		}
	}

	IEnumerator PlusCoins(){

		// The delay runs while the share sheet is open; coins are granted whatever the user does
		// in it.
		yield return new WaitForSeconds (5);

		Library.SetCoins (3000);

		if (store != null) {
			
			info.text="You get 3000 coins";
			info.enabled = true;
			store.Buy ();
		}
		StartCoroutine (wait());
	}

	IEnumerator wait(){

		yield return new WaitForSeconds (1);

		if(store != null)
			info.enabled=false;
	}
}
