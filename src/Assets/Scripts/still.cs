/*
 * Runs a two-wave kill counter. Each Update counts destroyed entries in the current wave's enemy
 * array, updates the count/target text and respawns one enemy in the emptied slot. When the count
 * reaches the wave's target, it moves the camera and locks player health. showBoxs then switches
 * to wave two (frogs), or ends at step three.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class still : MonoBehaviour {

	public GameObject[] enmitys1 , enmitys2;
	public int[] totals;
	public GameObject robot , Frog;
	int Step = 1;

	bool IsCreate,IsComplete;
	int CountDead ;
	Text total;

	HealthManager hm;
	MainCamera mc;

	public Sprite frog;

	// Use this for initialization
	void Start () {

		total = transform.GetChild (0).GetChild (0).GetChild(0).GetComponent<Text> ();
		hm = GameObject.Find ("Player").GetComponent<HealthManager> ();
		mc = Camera.main.GetComponent<MainCamera> ();

		total.text = "0/" + totals [Step - 1];

	
	}
	
	// Update is called once per frame
	void Update () {

		GameObject[] temp = enmitys1;

		if (Step == 2) {

			temp = enmitys2;
		}

		for(int i = 0 ; i < temp.Length ; i++){

			// IsCreate allows only one respawn to be pending at a time, so an empty slot is not
			// counted again before it is refilled.
			if(temp[i] == null && IsCreate == false){

				CountDead ++;

				if(totals.Length >= Step){

					if(CountDead  >= totals[Step - 1] && hm != null && IsComplete == false){
						
						mc.MovePos = new Vector2(92 , 0);	
						IsComplete = hm.lockHealth = mc.MoveCamera = true;
						
						StartCoroutine(showBoxs());
					}
				
					if(CountDead > totals[Step - 1])
						CountDead = totals[Step - 1];

					total.text = CountDead + "/" + totals[Step - 1];

					if (IsCreate == false) {
					
						IsCreate = true;
						// The delay is 1/Step seconds: 1 s in wave one, 0.5 s in wave two.
						StartCoroutine (CreateEnmity (1/(float)Step,i,Step));
					}
				}
			}
		}

	}

	IEnumerator showBoxs(){

		yield return new WaitForSeconds (0.3f);

		if (Step == 1) {

			transform.GetChild(1).GetChild(0).gameObject.SetActive(true);

			transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sprite = frog;

			Step = 2;
			CountDead = 0;
			total.text = "0/" + totals [Step - 1];
			IsComplete = false;

		} else if (Step == 2) {

			transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
			transform.GetChild(0).gameObject.SetActive(false);
			Step = 3;
		}

		yield return new WaitForSeconds (1);

		mc.MoveCamera = hm.lockHealth = false;
		
	}

	IEnumerator CreateEnmity(float time , int index , int Step){

		print (time);

		yield return new WaitForSeconds (time);

		GameObject temp = robot;

		if (Step == 2) {

			temp = Frog;	
		}

		// Skips the spawn if the wave changed during the delay; the parameter Step is the value
		// captured when the coroutine started.
		if (this.Step == Step) {

			// Spawns at the spawner's y and at a random x between it and its first child; wave one
			// uses the last child, wave two the one before it.
			Transform Position = transform.GetChild (transform.childCount - Step);		
			
			float PosX = Random.Range(Position.GetChild(0).position.x , Position.position.x);

			GameObject obj = Instantiate (temp,
			                              new Vector2 (PosX, Position.position.y), 
			                              transform.rotation) as GameObject;

			if (Step == 1)
				enmitys1 [index] = obj;
			else
				enmitys2 [index] = obj;
		}

		IsCreate = false;
	}
}
