/*
 * Plays an enemy's punch, kill and death clips on one AudioSource, each new clip stopping the one
 * already playing.
 */
using UnityEngine;

public class EnemySounds : MonoBehaviour {
	
	public AudioClip[] Punchs;

	public AudioClip[] acs;

	public AudioClip Dead;

	public int[] Kills;

	public int[] _3DSound;
	
	private AudioSource Audio;

	void Start () {
		Audio = GetComponent<AudioSource>();
	}

	public void PlayAudioPunch () {
		if (!Audio.isPlaying) {
			PlayAudio(Punchs[Random.Range(0,Punchs.Length)],0,false);
		}
		
	}
	
	/// <summary>
	/// Kills, acs and _3DSound are parallel arrays; a match at index i plays acs[i] with spatial
	/// blend _3DSound[i], and a later match stops an earlier one.
	/// </summary>
	public void PlayAudiokill (int kill) {
		for (int i = 0; i < Kills.Length; i ++) {
			if(Kills[i] == kill) {
				PlayAudio(acs[i],_3DSound[i],false);
			}
		}
	}

	public void PlayAudioDead () {
		if (Dead != null) {
			PlayAudio(Dead,0,false);
		}
	}

	void PlayAudio (AudioClip clip,int _3dSound,bool loop) {
		Audio.Stop();
		Audio.clip = clip;
		Audio.loop  = loop;
		Audio.spatialBlend = _3dSound;
		Audio.Play();
	}
}
