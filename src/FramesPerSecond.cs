/*
 * Shows the average frame rate over each updateInterval in the GUIText on the same object, and
 * disables itself if there is none.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class FramesPerSecond : MonoBehaviour
{
	public float updateInterval;
	
	private float accum;
	
	private int frames;
	
	private float timeleft;
	
	
	public FramesPerSecond()
	{
		this.updateInterval = 0.5f;
	}
	
	
	public virtual void Start()
	{
		if (!(this.guiText))
		{
			MonoBehaviour.print("FramesPerSecond needs a GUIText component!");
			this.enabled = false;
		}
		else
		{
			this.timeleft = this.updateInterval;
		}
	}
	
	
	public virtual void Update()
	{
		this.timeleft -= Time.deltaTime;
		// Each frame adds its instantaneous rate scaled by timeScale; at 60 fps with timeScale 1,
		// about 30 samples of 60 average to 60.00.
		this.accum += (Time.timeScale / Time.deltaTime);
		this.frames += 1;
		
		if (this.timeleft <= 0.0f)
		{
			this.guiText.text = System.String.Empty + (this.accum / this.frames).ToString("f2");
			this.timeleft = this.updateInterval;
			this.accum = 0.0f;
			this.frames = 0;
		}
	}
	
	
	public virtual void Main()
	{
	}
}
