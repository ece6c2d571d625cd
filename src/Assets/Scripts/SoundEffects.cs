/*
 * Plays clips[index] on this object's source-th AudioSource, or plays the passed clip when index
 * is -1.
 */
using UnityEngine;

public class SoundEffects : MonoBehaviour {
	public AudioClip[] clips;

	public void PlaySound (int index, int source = 0, AudioClip clip = null) {
		AudioSource audio = GetComponents<AudioSource> ()[source];
		audio.clip = index == -1 ? clip : clips[index];
		audio.Play ();
	}
}
