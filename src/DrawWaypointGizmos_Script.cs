/*
 * Declares an empty component with no fields, callbacks or behavior.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class DrawWaypointGizmos_Script : MonoBehaviour
{
	
	
	public DrawWaypointGizmos_Script()
	{
	}
	
	
	public virtual void Main()
	{
	}
}
