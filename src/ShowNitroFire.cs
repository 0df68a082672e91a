/*
 * Mirrors the public isNitro flag onto two child particle renderers every frame, so both flames
 * show together or both hide.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class ShowNitroFire : MonoBehaviour
{
	private ParticleRenderer leftFire;
	private ParticleRenderer rightFire;
	public bool isNitro;
	
	
	public virtual void Start()
	{
		// Takes the first two renderers found in the hierarchy; with fewer than two, the indexing
		// throws.
		Component[] tempComponents = GetComponentsInChildren(typeof(ParticleRenderer));
		
		leftFire = tempComponents[0].GetComponent("ParticleRenderer") as ParticleRenderer;
		rightFire = tempComponents[1].GetComponent("ParticleRenderer") as ParticleRenderer;
	}
	
	
	public virtual void Update()
	{
		if(isNitro)
		{
			leftFire.enabled = true;
			rightFire.enabled = true;
		}
		else
		{
			leftFire.enabled = false;
			rightFire.enabled = false;
		}
	}
	
	
	public virtual void Main()
	{
	}
}
