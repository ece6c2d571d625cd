/*
 * On the first frame the EnemysHealth on this object reports dead, enables the Animator on each
 * child of the "doors" child and plays one sound.
 */
using UnityEngine;

public class DoorWarning : MonoBehaviour {

	private EnemysHealth eh;

	private bool IsDead;

	void Start () {
		eh = GetComponent<EnemysHealth>();
	}
	
	void Update () {
		if (eh.IsDead && !IsDead) {
			IsDead = true;
			ExplosionDoors();
			GameObject.Find("Sound Effects").GetComponent<SoundEffects>().PlaySound(2,3,null);
		}
	}
	
	void ExplosionDoors () {
		Transform dorr = transform.FindChild("doors");
		for (int i = 0; i < dorr.childCount; i ++) {
			dorr.GetChild(i).GetComponent<Animator>().enabled = true;
		}
	}

	public void OnDestroy() {
		Destroy(gameObject);
	}
}
