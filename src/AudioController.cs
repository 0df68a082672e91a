/*
 * Plays effect sounds through one AudioSource that Awake adds to the game object, so only one such
 * sound plays at a time and each call replaces the previous clip. Both PlaySound overloads are
 * coroutines and have to be run with StartCoroutine; the public one adds a volume factor and
 * looping. Skid, Claxon, Gun, NoGun and Grenade work on their own AudioSource fields instead, and
 * return without doing anything while those fields are unset.
 */
using System.Collections;
using UnityEngine;
using System;

[System.Serializable]
public class AudioController : MonoBehaviour {
	
	public AudioClip skidSound;
    private AudioSource skidAudio;
	public AudioClip claxonSound;
    private AudioSource claxonAudio;
	public AudioClip gunSound;
    private AudioSource gunAudio;
	public AudioClip grenadeSound;
    private AudioSource grenadeAudio;
	private AudioSource genericAudio;
	
	
	public AudioClip projectileSound;
	public AudioClip explosionSound;

    
    public void Awake ()
    {
		// The source starts disabled and silent, so nothing is heard until a PlaySound call
		// enables it and sets its volume.
		genericAudio =  (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		genericAudio.enabled = false;
		genericAudio.playOnAwake = false;
		genericAudio.volume = 0;
    }
    
    
    /// <summary>
    /// The switch picks a clip by name. Any unknown name falls to the default branch, which clears
    /// the clip and disables the source, and that also stops whatever it was playing.
    /// </summary>
    IEnumerator PlaySound (string sound){
		
		genericAudio.loop = false;
		genericAudio.enabled = true;
		genericAudio.volume = GlobalVars.effectsVolume;
		
		switch (sound){
			case "skid":
				genericAudio.clip = skidSound;
				genericAudio.Play();
			break;
			case "rocket":
				genericAudio.clip = gunSound;
				genericAudio.Play();
			break;
			case "projectile":
				genericAudio.clip = projectileSound;
				genericAudio.Play();
			break;
			case "grenade":
				genericAudio.clip = grenadeSound;
				genericAudio.Play();
			break;
			case "claxon":
				genericAudio.clip = claxonSound;
				genericAudio.Play();
				// The claxon clears GlobalVars.isClaxon three seconds after it starts, whatever
				// the clip length. The other cases end the coroutine at once.
				yield return new WaitForSeconds(3);
				GlobalVars.isClaxon = false;
			break;
			case "explosion":
				genericAudio.clip = explosionSound;
				genericAudio.Play();
			break;
			default:
				genericAudio.loop = false;
				genericAudio.clip = null;
				genericAudio.enabled = false;
				genericAudio.volume = 0;
			break;
		}
		
	}
	
	public IEnumerator PlaySound (string sound, float volumeFactor, bool isLoop){
		
		// With isLoop true the clip repeats until a later call replaces it or the default branch
		// disables the source.
		genericAudio.loop = isLoop;
		genericAudio.enabled = true;
		// The factor scales the global effects volume. For example, a factor of 0.5 with
		// effectsVolume 0.8 gives 0.4.
		genericAudio.volume = volumeFactor * GlobalVars.effectsVolume;
		
		switch (sound){
			case "skid":
				genericAudio.clip = skidSound;
				genericAudio.Play();
			break;
			case "rocket":
				genericAudio.clip = gunSound;
				genericAudio.Play();
			break;
			case "projectile":
				genericAudio.clip = projectileSound;
				genericAudio.Play();
			break;
			case "grenade":
				genericAudio.clip = grenadeSound;
				genericAudio.Play();
			break;
			case "claxon":
				genericAudio.clip = claxonSound;
				genericAudio.Play();
				yield return new WaitForSeconds(3);
				GlobalVars.isClaxon = false;
			break;
			case "explosion":
				genericAudio.clip = explosionSound;
				genericAudio.Play();
			break;
			default:
				genericAudio.loop = false;
				genericAudio.clip = null;
				genericAudio.enabled = false;
				genericAudio.volume = 0;
			break;
		}
		
	}
	
	
	void Skid (bool play, float volumeFactor){
		if(!skidAudio) return ;
			if(play){
				skidAudio.clip = skidSound;
                skidAudio.enabled = true;
				// Adding 0.3 before clamping gives a floor, so a factor of 0 plays at 0.3 and any
				// factor from 0.7 up plays at full volume.
				skidAudio.volume = Mathf.Clamp01(volumeFactor + 0.3f);
			}else{
				skidAudio.volume = 0;
			}
	}
	
	IEnumerator Claxon (float volumeFactor, int playTime){
		if(!claxonAudio) yield break ;
				claxonAudio.enabled = true;
				claxonAudio.volume = Mathf.Clamp01(volumeFactor + 0.3f);
                // The source stays on for playTime seconds, then it is disabled and muted.
                yield return new WaitForSeconds(playTime);
                claxonAudio.enabled = false;
                claxonAudio.volume = 0;
			
	}

	void Gun (float volumeFactor, int playTime){
		if(!gunAudio) return ;
		// Only the first call after NoGun sets the volume. While the source stays enabled, later
		// calls leave the volume unchanged.
		if(!gunAudio.enabled){
                gunAudio.enabled = true;
				gunAudio.volume = volumeFactor;
		}
	}
	
	void NoGun (){
		if(!gunAudio) return ;
		gunAudio.enabled = false;
		gunAudio.volume = 0;
	}
	
	IEnumerator Grenade (float volumeFactor, int playTime){
		if(!grenadeAudio) yield break ;
				grenadeAudio.enabled = true;
				grenadeAudio.volume = Mathf.Clamp01(volumeFactor + 0.3f);
                yield return new WaitForSeconds(playTime);
                grenadeAudio.enabled = false;
                grenadeAudio.volume = 0;
			
	}

}
