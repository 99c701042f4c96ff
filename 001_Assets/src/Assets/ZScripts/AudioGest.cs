/*
 * Holds one audio source and four clips and plays each clip as a one-shot on request, so
 * overlapping calls layer their sounds rather than cutting each other off.
 */
using UnityEngine;

public class AudioGest : MonoBehaviour {

	public AudioSource MyAudioSource;
	public AudioClip tic;
	public AudioClip toc;
	public AudioClip frush;
	public AudioClip tataan;

	//-------------------
	public void suonatic () {
		MyAudioSource.PlayOneShot (tic);
	}
	//-------------------
	public void suonatoc () {
		MyAudioSource.PlayOneShot (toc);
	}
	//-------------------
	public void suonafrush () {
		MyAudioSource.PlayOneShot (frush);
	}
	//-------------------
	public void suonatataan () {
		MyAudioSource.PlayOneShot (tataan);
	}
}
