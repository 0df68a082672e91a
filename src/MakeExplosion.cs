/*
 * Each frame, copies isExplosion into the enabled flag of the first ParticleRenderer found on this
 * object or its children. That needs at least one ParticleRenderer.
 */
using UnityEngine;
using System;

[System.Serializable] 
public class MakeExplosion : MonoBehaviour
{
	public bool isExplosion;
	private ParticleRenderer explosion;
    

    public void Start()
    {
		var exComp = GetComponentsInChildren(typeof(ParticleRenderer));
		explosion = (ParticleRenderer)exComp[0].GetComponent("ParticleRenderer");
    }
    
    public void Update(){

        if(isExplosion){
			explosion.enabled = true;
		}else{
			explosion.enabled = false;
		}
		
    }

}
