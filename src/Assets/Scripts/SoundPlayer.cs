/*
 * Plays acs clips on this object's AudioSources and records the loop state and source index so the
 * sound can be stopped later.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour {
	public AudioClip[] acs;
	private AudioSource[] audios;
	public bool IsLoop;
	public int index;

	// Use this for initialization
	void Start () {
		 audios = GetComponents<AudioSource>();
	}
	
	/// <summary>
	/// Index picks the clip and index picks the source. Any exception is swallowed, and by then
	/// IsLoop and index are already set.
	/// </summary>
	public void PlaySound(int Index,bool loop = false,int index = 0){
		try{
			IsLoop = loop;
			this.index = index;

			audios[index].clip = acs[Index];
			audios[index].loop = loop;
			audios[index].Play();
		}catch{
		}
	}

	public void CloseSound(int index=0){
		audios[index].Stop();
	}
}
