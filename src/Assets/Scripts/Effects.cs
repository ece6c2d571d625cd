/*
 * Attaches itself to the Player object and, after WaitTime, spawns effect Total times through the
 * controller's IntEffectKill, one every TimeCreate seconds, then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Effects : MonoBehaviour {
	public float WaitTime;
	public float TimeCreate = 0.2f;
	public GameObject effect;
	public int Total = 5;
	private Controller ctl;
	// Use this for initialization
	void Start () {
		GameObject parent = GameObject.Find("Player");
		ctl = parent.GetComponent<Controller> ();
		transform.SetParent(parent.transform);
		transform.localScale = new Vector3 (1.0f, 1, 1);

		// With Total at 0, nothing is scheduled and the object is never destroyed here.
		if(Total != 0){
			Invoke ("StartCreate",WaitTime);
		}
	}

	void StartCreate(){
		StartCoroutine (CreateEffects());
	}

	IEnumerator CreateEffects(){
		int index = ctl.CurrentAttack-1;

		for(int i = 0;i < Total;i++){
			ctl.IntEffectKill(index,effect,true);
			yield return new WaitForSeconds(TimeCreate);
		}

		Destroy (this.gameObject);
	}
}
