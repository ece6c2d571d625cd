/*
 * Shows a paged grid of ten level buttons, children 1 to 10 of this object, drawn with stars or a
 * lock from progress saved in Library. TOTAL_BUTTON holds the highest level number on the current
 * page. Next and Back shift it by ten, then SetLevelInfomation and HandlePage repaint the buttons,
 * page markers and labels. Picking a playable level stores it and plays the Close animation. On
 * the second ClosePage call the panel hides, the ad banner is destroyed and the scene "level" plus
 * that number loads. Levels past Library.currentLevel only flash an info text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ControlFreak2;

public class LevelSelect : MonoBehaviour {

	Animator ani;

	/// <summary>
	/// Counts ClosePage calls; the panel only acts on every second one.
	/// </summary>
	int Count ;
	int current_level =1 , level=1;

	bool IsPlay;

	public int TOTAL_PAGE =  2;
	public int CURRENT_PAGE  =1;
	public int TOTAL_BUTTON = 10;


	public Sprite iback,iback1,inext,inext1;

	public Sprite pagehide,pageshow;

	public GameObject[] pages;

	public Sprite Level1Star ,Level2Star , Level3Star , levellock;
	public GameObject loading;

	GameObject infoUpdate;

	Coroutine Wait;

	// Use this for initialization
	void Start () {

		ani = GetComponent<Animator> ();
		SetLevelInfomation ();

		infoUpdate = GameObject.Find ("infoupdate");
	}

	void SetLevelInfomation(){
		
		current_level = Library.GetLevel ();

		// With TOTAL_BUTTON 20, i runs 11 to 20 while j runs 1 to 10, matching the button children
		// and skipping child 0.
		int temp = TOTAL_BUTTON - 9;
		int j = 0;
		for (int i = temp; i < TOTAL_BUTTON+1; i++) {

			j++;

			GameObject obj = gameObject.transform.GetChild (j).gameObject;

			// The second child is reset to hidden on every repaint and shown again only for locked
			// levels other than the saved one.
			obj.transform.GetChild (1).gameObject.SetActive (false);

			Image img = obj.GetComponent<Image> ();
				
			int STAR = Library.GetStar (i);

			img.color = Library.HexColor ("#FFFFFFFF");

			if (STAR == 1) {
					
				img.sprite = Level1Star;
			} else if (STAR == 2) {
					
				img.sprite = Level2Star;
			} else if (STAR == 3) 

				img.sprite = Level3Star;
			 
			 else {

				// A level with no stars that equals the saved level is the next playable one, so
				// it gets the lock sprite in a distinct tint instead of the overlay.
				if(i == Library.GetLevel ())  {

					img.color = Library.HexColor ("#A3FF10FF");
					img.sprite = levellock;

				}
				 else{
				
				obj.transform.GetChild (1).gameObject.SetActive(true);
				img.sprite = levellock;
				
				}
			}
				
		}
	}

	public void OnPlayLevel(int level){

		// Button numbers are 1 to 10 within a page: on page 2 (TOTAL_BUTTON 20), button 3 gives 3
		// + 20 - 10 = 13.
		level = level + TOTAL_BUTTON - 10;

		if (level <= current_level) {

			// A level must be reached in saved progress and also lie within Library.currentLevel
			// to load; otherwise only the info text shows.
			if(level <= Library.currentLevel){

				this.level = level;
				ani.SetTrigger ("Close");
				IsPlay = true;

			}else{

				ShowInfoUpdate();
			}
		}
	}

	public void OnClose(){	
		ani.SetTrigger ("Close");
	}
	
	public void Next(){

		Transform next = transform.FindChild ("Next");
		Transform back = transform.FindChild("Back");


		if (TOTAL_PAGE > CURRENT_PAGE) {
			
			CURRENT_PAGE++;
			TOTAL_BUTTON += 10;
			next.GetComponent<Image>().sprite = inext;
			back.GetComponent<Image> ().sprite = iback1;
			SetLevelInfomation();
		}else{

			ShowInfoUpdate();
		}
		if(TOTAL_PAGE == CURRENT_PAGE){

			next.GetComponent<Image>().sprite = inext1;
		}


		
		HandlePage ();
	}

	public void Back(){

		Transform next = transform.FindChild ("Next");
		Transform back = transform.FindChild("Back");
	
		if (CURRENT_PAGE > 1) {
			
			CURRENT_PAGE--;
			TOTAL_BUTTON -= 10;
			back.GetComponent<Image> ().sprite = iback1;
			next.GetComponent<Image>().sprite = inext;
			SetLevelInfomation();
		}
		if(CURRENT_PAGE == 1)
			
			back.GetComponent<Image>().sprite = iback;

		HandlePage ();
	}

	void HandlePage(){


		
		for (int i=0; i<pages.Length; i++) {
			
			Image img = pages[i].GetComponent<Image>();
			
			if(i == CURRENT_PAGE-1){
				
				img.sprite = pageshow;
				img.SetNativeSize();
			}	
			else{
				
				img.sprite = pagehide;
				img.SetNativeSize();
			}
		}


		// Labels read TOTAL_BUTTON - 10 + i, so page 2 shows 11 to 20.
		int temp = TOTAL_BUTTON - 10;
		for (int i=1; i<11; i++) {


			GameObject obj = transform.GetChild(i).gameObject;
			obj.transform.GetChild (0).GetComponent<Text>().text = (temp+i).ToString ();
		}
		
	}

	public void ShowInfoUpdate(){

		infoUpdate.GetComponent<Text> ().enabled = true;
	
		// Restarting the coroutine keeps the text up for one full second after the latest tap.
		if (Wait != null)
			StopCoroutine (Wait);

		Wait = StartCoroutine (WaitClose ());

	}

	IEnumerator WaitClose(){

		yield return new WaitForSeconds (1);

		infoUpdate.GetComponent<Text> ().enabled = false;

	}

	public void ClosePage(){

		Count ++;
		
		if (Count == 2) {

			gameObject.SetActive(false);
			Count = 0;
			
			if (IsPlay) {

				loading.SetActive(true);

				GoogleMobileAds.Api.BannerView bannerView = GameObject.Find("Admob").GetComponent<ADS>().bannerView;

				if(bannerView != null)
					bannerView.Destroy();

				SceneManager.LoadScene("level"+level);

			}
		}
	}
}
