using System;
using UnityEngine;

// Adds sound to GUI buttons
public class CompoundControls : MonoBehaviour {
	// Safely creates GameObjects with audio sources that auto-destroy at the end of lifetime
	static public bool SoundButton(Rect screenRect, string labelText, AudioClip clickSound) {
		// True only on the frame of the click. Each click gets its own object and source, so quick
		// repeated clicks overlap instead of cutting each other off.
		if (GUI.Button(screenRect, labelText)) {
			// Create temporary game object to house our audio source
			GameObject soundObject = new GameObject("SoundButton temporary GameObject");
			AudioSource audioSource = (AudioSource)soundObject.AddComponent(typeof(AudioSource));
			
			audioSource.clip = clickSound;
			audioSource.volume = 1.00f;
			audioSource.pitch = 1.0f;
			audioSource.Play();
			
			// Delete our temporary game object after the clip is finished.
			UnityEngine.Object.Destroy(soundObject, clickSound.length + 0.1f);
			return true; // Sound has been played
		} else {
			return false; // No event
		}
	}

	public virtual void Main() {}
}
