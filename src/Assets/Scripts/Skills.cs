/*
 * When IsDamage is set, forwards enemies and birds entering this trigger, with Index, to the
 * Player's DamesManager.
 */
using UnityEngine;

public class Skills : MonoBehaviour {
	public bool IsDamage;
	public int Index;

	void OnTriggerEnter2D (Collider2D other) {
		if (IsDamage && (other.tag.Equals ("Enmitys") || other.tag.Equals ("Bird") || other.tag.Equals ("Enemys"))) {
			GameObject.Find ("Player").GetComponent<DamesManager> ().HandleDamageIndex (other, Index);
		}
	}
}
