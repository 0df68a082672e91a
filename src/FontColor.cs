/*
 * Picks a smaller font for the attached GUIText on screens narrower than 960 and a larger one
 * above 1200, then tints its material; widths from 960 to 1200 keep the current font.
 */
using System;
using UnityEngine;

[Serializable]
public class FontColor : MonoBehaviour
{
	public Color fontColor;

	public Font fontSmall;

	public Font fontiPad3;

	public FontColor()
	{
		fontColor = Color.white;
	}

	public virtual void Start()
	{
		if (Screen.width < 960)
		{
			guiText.font = fontSmall;
		}
		else if (Screen.width > 1200)
		{
			guiText.font = fontiPad3;
		}
		guiText.material.color = fontColor;
	}

	public virtual void Main()
	{
	}
}
