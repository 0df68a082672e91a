using UnityEngine;
using System.Collections;

public class bt : MonoBehaviour {
	
	// Speed of the scrolling - Force value
	public float iSpeed; 
	public float lTime;
	private float mTime;
	private Material mMaterial;
	
	public bt () {
	}
	
	public void Start () {
		// Get a hand on the material	
		
		mMaterial = renderer.material;
		mTime = 0;
		StartCoroutine("Shield");
	}
	
	public System.Collections.IEnumerator Shield () {
		while (lTime >= 0) {
			mTime = mTime + (Time.deltaTime * iSpeed);
			// Apply the new texture offset to the texture
			mMaterial.SetTextureOffset("_MainTex", new Vector2(mTime, 0));
			lTime = lTime - Time.deltaTime;
		yield return null;
		}
		transform.parent.gameObject.SendMessage("SetShield",false);
		Destroy(gameObject);	
	}
}
