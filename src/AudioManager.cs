// Holds the music object and plays named sound clips.
using UnityEngine;

public class AudioManager : MonoBehaviour {
	public GameObject BGMusic;
	public AudioSource buttonSource;
	public AudioClip[] sounds;

	public void PlayButtonSound(string name) {
		foreach (AudioClip c in sounds) {
			if (c != null && c.name == name) {
				buttonSource.clip = c;
				buttonSource.Play();
				return;
			}
		}
	}
}
