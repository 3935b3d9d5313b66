/*
 * Loads an AudioClip from Resources by name on every call and plays it once at the main camera's
 * position.
 */
using UnityEngine;

public class SoundEffect{
  	public SoundEffect()
    {
    }
    
    public static void Play(string clipName) {
      AudioClip clip = Resources.Load (clipName, typeof(AudioClip)) as AudioClip;
      AudioSource.PlayClipAtPoint (clip, Camera.main.gameObject.transform.position);
    }
}
