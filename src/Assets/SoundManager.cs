/*
 * Keeps one scene-wide SoundManager, found lazily through GetInstance, that plays, delays and
 * stops its child AudioSources by index and stores the listener volume as a percentage under the
 * VOLUME key.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

public class SoundManager : MonoBehaviour 
{
	[System.NonSerialized]
	private static SoundManager instance = null;
	public AudioSource[] sounds;
	public int soundVolume;

	public SoundManager () 
	{
		soundVolume = 100;
	}
	
	public void Start () 
	{
		// Indices follow the order GetComponentsInChildren returns, so the numbers other code
		// passes to PlaySound depend on the order of the children.
		sounds = ((AudioSource[]) new UnityScript.Lang.Array (GetComponentsInChildren (typeof(AudioSource))).ToBuiltin (typeof(AudioSource)));
		soundVolume = PlayerPrefs.GetInt ("VOLUME", 100);
		AudioListener.volume = soundVolume * 0.01f;
	}

	public int GetSoundVolume () 
	{
		return soundVolume;
	}
	
	public void SetSoundVolume (int val) 
	{
		int oldVal = soundVolume;
		soundVolume = val;
		// Stores and applies the volume only when it changes, e.g. 50 sets the listener to 0.5.
		if(oldVal != soundVolume) 
		{
			PlayerPrefs.SetInt ("VOLUME", soundVolume);
			AudioListener.volume = soundVolume * 0.01f;
		}
	}
	
	public void PlaySound (int index) 
	{
		sounds[index].Play ();
	}

	public System.Collections.IEnumerator PlayDelayedSound (int index, float delay) 
	{
		yield return new WaitForSeconds (delay);
		sounds[index].Play ();
	}
	
	public void StopSound (int index) 
	{
		sounds[index].Stop ();
	}

	public static SoundManager GetInstance() 
	{
		if(null == instance) 
		{
			instance = (SoundManager) FindObjectOfType (typeof(SoundManager));
			if(null == instance)
				Debug.Log ("Could not locate a SoundManager object. You have to have exactly one instance in the scene.");
		}
		return instance;
	}

	public void OnApplicationQuit () {
		// Clears the cached instance so a later GetInstance searches the scene again.
		instance = null;
	}	

	public virtual void Main() {}
}
