using UnityEngine;

public class CreateObject : MonoBehaviour {

	public GameObject obj;
	EnmitysHealth eh;

	// Use this for initialization
	void Start () {

		eh = GetComponent<EnmitysHealth> ();
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if (eh.CurrentHealth == 0) {

			obj.SetActive(true);
			Destroy(this);
		}
	}
}
