/*
 * Spawns the Hole prefab with the prefab's own rotation, at Position, or at this object when
 * Position is zero.
 */
using UnityEngine;

public class CallHole : MonoBehaviour {
	public GameObject Hole;
	public Vector3 Position = Vector3.zero;

	public void InstanceHole () {
		Vector3 position = Position == Vector3.zero ? transform.position : Position;
		Instantiate (Hole, position, Hole.transform.rotation);
	}
}
