/*
 * Runs the track selection screen. Start clears any chosen track, sizes and localizes the title
 * and hint, and shows unlocked track images, while Update handles taps. A first tap on an unlocked
 * track selects it in GlobalVars.track and enlarges its button. Tapping it again, or pressing
 * next, opens the loader scene, which reads that choice; back or Escape returns to the ruleta
 * scene.
 */
using System;
using UnityEngine;

[Serializable]
public class TrackSelection : MonoBehaviour
{
	private string textCupEsp = "Tienes que llegar en 1 o 2 lugar\npara desbloquear la siguiente pista.";

	private string textCupEng = "You have to finish 1st or 2nd to\nunlock the next track.";

	private string textCup;

	private string textSingleEsp = "Solo en modo de Torneo puedes\ndesbloquear las pistas.";

	private string textSingleEng = "Only in Cup mode you can\nunlock the tracks.";

	private string textSelectTrackEsp = "Seleccionar pista";

	private string textSelectTrackEng = "Select track";

	private string textSelectTrack;

	private string textSingle;

	private string noteText;

	private float widthFactor;

	private float heightFactor;

	public GUITexture track1;

	public GUITexture track2;

	public GUITexture track3;

	public GUITexture track4;

	public GUITexture track5;

	public GUITexture track6;

	public Texture trkTx2;

	public Texture trkTx3;

	public Texture trkTx4;

	public Texture trkTx5;

	public Texture trkTx6;

	public GUITexture back;

	public GUITexture next;

	public GUIText title;

	public GUIText info;

	private Vector3 initScale;

	public virtual void Start()
	{
		GlobalVars.track = string.Empty;
		// All six buttons are reset to track1's starting scale, so they are expected to share one
		// size.
		initScale = track1.transform.localScale;
		// Same width bands as the HUD; for example, an 800-pixel screen gets a 24 title and 21
		// info text.
		float width = Screen.width;
		if (width <= 480f)
		{
			title.fontSize = 14;
			info.fontSize = 14;
		}
		else if (width <= 800f)
		{
			title.fontSize = 24;
			info.fontSize = 21;
		}
		else if (width <= 854f)
		{
			title.fontSize = 26;
			info.fontSize = 22;
		}
		else if (width <= 960f)
		{
			title.fontSize = 29;
			info.fontSize = 25;
		}
		else if (width <= 1024f)
		{
			title.fontSize = 31;
			info.fontSize = 26;
		}
		else if (width <= 1280f)
		{
			title.fontSize = 39;
			info.fontSize = 33;
		}
		else
		{
			title.fontSize = 64;
			info.fontSize = 55;
		}
		// Any language value other than "english" falls back to the Spanish strings.
		if (GlobalVars.language == "english")
		{
			textCup = textCupEng;
			textSingle = textSingleEng;
			textSelectTrack = textSelectTrackEng;
		}
		else
		{
			textCup = textCupEsp;
			textSingle = textSingleEsp;
			textSelectTrack = textSelectTrackEsp;
		}
		// Game mode 2 shows the hint about placing first or second to unlock. Every other mode
		// says unlocking happens only in Cup mode.
		if (GlobalVars.gameMode == 2)
		{
			noteText = textCup;
		}
		else
		{
			noteText = textSingle;
		}
		title.text = "<color='#666666'>" + textSelectTrack + "</color>";
		info.text = "<color='#FFFFFF'>" + noteText + "</color>";
		Tracks();
	}

	public virtual void Tracks()
	{
		// A stored value other than 0 swaps in the unlocked image. A missing key reads as 0 and
		// keeps the default image.
		if (PlayerPrefs.GetInt("track2") != 0)
		{
			track2.texture = trkTx2;
		}
		if (PlayerPrefs.GetInt("track3") != 0)
		{
			track3.texture = trkTx3;
		}
		if (PlayerPrefs.GetInt("track4") != 0)
		{
			track4.texture = trkTx4;
		}
		if (PlayerPrefs.GetInt("track5") != 0)
		{
			track5.texture = trkTx5;
		}
		if (PlayerPrefs.GetInt("track6") != 0)
		{
			track6.texture = trkTx6;
		}
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("ruleta");
		}
		// The next button is visible only while a track is selected.
		if (GlobalVars.track == string.Empty)
		{
			next.gameObject.SetActive(false);
		}
		else
		{
			next.gameObject.SetActive(true);
		}
		// Taps are checked in order, so back wins over next and the track buttons wherever their
		// areas overlap.
		if (!Input.GetMouseButtonDown(0))
		{
			return;
		}
		if (back.HitTest(Input.mousePosition))
		{
			Application.LoadLevel("ruleta");
		}
		else if (next.HitTest(Input.mousePosition) && GlobalVars.track != string.Empty)
		{
			Application.LoadLevel("loader");
		}
		else if (track1.HitTest(Input.mousePosition))
		{
			// On a first tap, ResetScale clears the previous choice and shrinks every button
			// before this track is recorded. A second tap on the already-selected track loads the
			// loader scene. The grow tween runs in both cases.
			if (!(GlobalVars.track == "track1"))
			{
				ResetScale();
				GlobalVars.track = "track1";
			}
			else
			{
				Application.LoadLevel("loader");
			}
			iTween.ScaleTo(track1.gameObject, initScale * 1.1f, 0.25f);
		}
		else if (track2.HitTest(Input.mousePosition) && PlayerPrefs.GetInt("track2") == 1)
		{
			// Tracks 2 to 6 react only when their unlock key is exactly 1. Otherwise the tap falls
			// through to the final branch and clears the selection.
			if (!(GlobalVars.track == "track2"))
			{
				ResetScale();
				GlobalVars.track = "track2";
			}
			else
			{
				Application.LoadLevel("loader");
			}
			iTween.ScaleTo(track2.gameObject, initScale * 1.1f, 0.25f);
		}
		else if (track3.HitTest(Input.mousePosition) && PlayerPrefs.GetInt("track3") == 1)
		{
			if (!(GlobalVars.track == "track3"))
			{
				ResetScale();
				GlobalVars.track = "track3";
			}
			else
			{
				Application.LoadLevel("loader");
			}
			iTween.ScaleTo(track3.gameObject, initScale * 1.1f, 0.25f);
		}
		else if (track4.HitTest(Input.mousePosition) && PlayerPrefs.GetInt("track4") == 1)
		{
			if (!(GlobalVars.track == "track4"))
			{
				ResetScale();
				GlobalVars.track = "track4";
			}
			else
			{
				Application.LoadLevel("loader");
			}
			iTween.ScaleTo(track4.gameObject, initScale * 1.1f, 0.25f);
		}
		else if (track5.HitTest(Input.mousePosition) && PlayerPrefs.GetInt("track5") == 1)
		{
			if (!(GlobalVars.track == "track5"))
			{
				ResetScale();
				GlobalVars.track = "track5";
			}
			else
			{
				Application.LoadLevel("loader");
			}
			iTween.ScaleTo(track5.gameObject, initScale * 1.1f, 0.25f);
		}
		else if (track6.HitTest(Input.mousePosition) && PlayerPrefs.GetInt("track6") == 1)
		{
			if (!(GlobalVars.track == "track6"))
			{
				ResetScale();
				GlobalVars.track = "track6";
			}
			else
			{
				Application.LoadLevel("loader");
			}
			iTween.ScaleTo(track6.gameObject, initScale * 1.1f, 0.25f);
		}
		else
		{
			// A tap on empty space or a locked track clears the selection and restores all button
			// sizes.
			ResetScale();
		}
	}

	public virtual void ResetScale()
	{
		// Clears the chosen track as well as the scales, which hides next on the following Update.
		GlobalVars.track = string.Empty;
		track1.transform.localScale = initScale;
		track2.transform.localScale = initScale;
		track3.transform.localScale = initScale;
		track4.transform.localScale = initScale;
		track5.transform.localScale = initScale;
		track6.transform.localScale = initScale;
	}

	/// <summary>
	/// Draws text with a one-pixel outline: four copies in outColor shifted left, right, up and
	/// down, then the text in inColor at the original spot. The style's color is restored
	/// afterwards. Position is a struct copy, so the caller's Rect is unchanged.
	/// </summary>
	public virtual void DrawOutline(Rect position, string text, GUIStyle style, Color outColor, Color inColor)
	{
		Color originalColor = style.normal.textColor;
		style.normal.textColor = outColor;
		position.x = position.x - 1f;
		GUI.Label(position, text, style);
		position.x = position.x + 2f;
		GUI.Label(position, text, style);
		position.x = position.x - 1f;
		position.y = position.y - 1f;
		GUI.Label(position, text, style);
		position.y = position.y + 2f;
		GUI.Label(position, text, style);
		position.y = position.y - 1f;
		style.normal.textColor = inColor;
		GUI.Label(position, text, style);
		style.normal.textColor = originalColor;
	}

	public virtual void Main()
	{
	}
}
