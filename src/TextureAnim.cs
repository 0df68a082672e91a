/*
 * Scrolls the main texture of this object's material vertically each frame, subtracting deltaTime
 * times iSpeed times dir from the offset; a dir of 0 holds it still.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureAnim : MonoBehaviour
{
	public float iSpeed;

	public int dir;

	private Material mMaterial;

	private float mTime;

	public virtual void Start()
	{
		mMaterial = renderer.material;
		mTime = 0;
	}

	public virtual void Update()
	{
		mTime -= Time.deltaTime * iSpeed * (float)dir;
		mMaterial.SetTextureOffset("_MainTex", new Vector2(0f, mTime));
	}

	public virtual void Main()
	{
	}
}
