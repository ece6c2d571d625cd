/*
 * On the first frame EnemysHealth reports dead, stops the "gun turret" child from firing, plays
 * its explosion sound and restarts its Animator at "Dead".
 */
using UnityEngine;

public class Turret : MonoBehaviour {

	private EnemysHealth eh;

	private bool isDead;

	void Start () {
		eh = GetComponent<EnemysHealth>();
	}
	
	void Update () {
		if (eh.IsDead && !isDead) {
			isDead = true;
			Transform trans = transform.FindChild("gun turret");
			gunturret gt = trans.GetComponent<gunturret>();
			gt.IsActive = false;
			gt.SoundExplosion();
			trans.GetComponent<Animator>().Play("Dead",-1,float.NegativeInfinity);
		}
	}

	public void OnDestroy() {
		Destroy(gameObject);
	}
}
