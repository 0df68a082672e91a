/*
 * Only InitMenu does anything: it instantiates the "Knopka" resource at (0.5, 0.65, 0) with no
 * rotation.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class MenuManager : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void InitMenu()
	{
		GameObject.Instantiate(Resources.Load("Knopka"), new Vector3(0.5f, 0.65f, 0f), Quaternion.identity);
	}

	public virtual void Main()
	{
	}
}
