/*
 * Shows a floating damage number that is pushed upward, sized by percent and destroyed after
 * TimeDestroy seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HMHandle : MonoBehaviour {
	private Rigidbody2D rig;
	private Text HMText;
	public int Minus;
	public float TimeDestroy = 0.3f;
	public int percent = 100;
	private string criticalDamage = string.Empty;
	// Use this for initialization
	void Start () {
		rig = GetComponent<Rigidbody2D> ();
		HMText = GetComponent<Text> ();
		rig.velocity = new Vector2 (rig.velocity.x, 14);


		// At 150 or more, the text gets a "Critical" line and is raised 0.5 units. For example,
		// fontSize 40 with percent 150 gives 60, and Minus 5 reads "-05".
		if (percent >= 150) {
			criticalDamage = "Critical\n";
			HMText.lineSpacing = 0.8f;
			transform.position = new Vector2 (transform.position.x, transform.position.y + 0.5f);
		}

		HMText.text = criticalDamage + "-" + string.Format ("{0:00}", Minus);
		int Size = (int)((HMText.fontSize / 100f) * percent);
		HMText.fontSize = Size;

		StartCoroutine (DestroyThis ());
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame the x scale follows the grandparent's x scale, including its sign, so the
		// text mirrors with it.
		transform.localScale = new Vector3 (transform.parent.parent.localScale.x * 0.01f, 0.01f, 0.01f);
	}

	IEnumerator DestroyThis() {
		yield return new WaitForSeconds (TimeDestroy);
		Destroy (this.gameObject);
	}
}
