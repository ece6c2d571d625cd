/*
 * Opens a set of doors once every listed enemy is gone. Destroyed enemies compare equal to null,
 * so each one is dropped from a working list and counted in the "n/total" text. When the list is
 * empty, every child of "doors" gets its Animator enabled, once. This object then destroys itself
 * when the doors object has no children left.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ConditionDoor : MonoBehaviour {
	public GameObject[] Enemys;
	private Transform doors;
	private Text text;
	private int CountEnemys;
	private bool IsComplete;
	private bool CheckDoor;
	private bool IsPlayer;
	System.Collections.ArrayList list = new System.Collections.ArrayList();
	// Use this for initialization
	void Start () {
		doors = transform.FindChild ("doors");
		text = transform.FindChild ("info kills").GetChild (0).GetComponent<Text> ();

		foreach(GameObject Enemy in Enemys){
			list.Add(Enemy);
		}
		text.text = "0/"+Enemys.Length;
	}

	/// <summary>
	/// If Enemys is empty, the list starts empty, so the doors open on the first frame.
	/// </summary>
	void Update(){
		if (list.Count != 0) {

			for(int i = 0;i < list.Count;i++){
				if((GameObject)list[i] == null){
					list.RemoveAt(i);
					CountEnemys++;
					text.text = CountEnemys + "/" + Enemys.Length;
				}
			}
		} else if (!IsComplete) {
			IsComplete = true;
			ExplosionDoors();
		}


		if (CheckDoor && doors.childCount == 0) {
			Destroy(this.gameObject);
		}
	}
	void OnTriggerEnter2D(Collider2D other){
		if(other.CompareTag("Player")){
			IsPlayer = true;
		}
	}

	void OnTriggerExit2D(Collider2D other){
		if(other.CompareTag("Player")){
			IsPlayer = false;
			
			print(IsPlayer);
		}
	}

	void ExplosionDoors(){
		for (int i = 0; i < doors.childCount; i++) {
			doors.GetChild(i).GetComponent<Animator>().enabled = true;
			// The sound plays only while the player is inside this trigger.
			if(IsPlayer){
				GameObject.Find ("Sound Effects").GetComponent<SoundEffects>().PlaySound(2,3);
			}
			CheckDoor = true;
		}
	}
}
