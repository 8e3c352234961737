/*
 * Plays a clip through a temporary game object with its own AudioSource, either parented to an
 * emitter transform or placed at a fixed world point. The shorter overloads pass volume and pitch
 * of 1 to the four-argument versions, which set up the source, start it, schedule its destruction
 * and return it.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour 
{
	public AudioSource Play(AudioClip clip, Transform emitter) 
	{
		return Play (clip, emitter, 1f, 1f);
	}
	
	public AudioSource Play(AudioClip clip, Transform emitter, float volume) 
	{
		return Play (clip, emitter, volume, 1f);
	}
	
	public AudioSource Play(AudioClip clip, Transform emitter, float volume, float pitch) 
	{
		//Create an empty game object
		GameObject go = new GameObject ("Audio: " + clip.name);
		go.transform.position = emitter.position;
		// Parenting makes the sound follow the emitter as it moves.
		go.transform.parent = emitter;
		
		//Create the source
        AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play ();
		// Removed once the clip has played at its pitch, so the returned source is usable only until then.
		Destroy (go, clip.length / Mathf.Abs(pitch));
		return source;
	}
	
	public AudioSource Play(AudioClip clip, Vector3 point) 
	{
		return Play(clip, point, 1f, 1f);	
	}
	
	public AudioSource Play(AudioClip clip, Vector3 point, float volume) 
	{
		return Play(clip, point, volume, 1f);
	}
	
	public AudioSource Play(AudioClip clip, Vector3 point, float volume, float pitch) 
	{
		GameObject go = new GameObject("Audio: " + clip.name);
		go.transform.position = point;
		
		AudioSource source = go.AddComponent<AudioSource>();
		
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		// A 3-second clip at pitch -1.5 is removed after 3 / 1.5 = 2 seconds.
		Destroy (go, clip.length / Mathf.Abs(pitch));
		return source;		
	}
}
