/*
 * Copies GlobalVars.musicVolume to this object's audio source only when the value changes.
 */
using UnityEngine;

public class Volume : MonoBehaviour {
	private float lastVolume = -1;
	public void Update() {
		if(lastVolume != GlobalVars.musicVolume) {
			audio.volume = GlobalVars.musicVolume;
			lastVolume = GlobalVars.musicVolume;
		}
	}
}
