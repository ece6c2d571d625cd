/*
 * A component holding one public bool, IsAction, and no behaviour.
 */
using UnityEngine;

public class pervent : MonoBehaviour {
	public bool IsAction;
}
