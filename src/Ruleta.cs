/*
 * Runs the car selection screen, where the player drags up or down to turn a wheel of six cars
 * around its z axis. On release the wheel snaps to a 60-degree step. The car at the current
 * rounded angle spins slowly and is written to GlobalVars.playerCarName, and its speed texture is
 * shown. Start sizes the fonts by screen width and picks English or Spanish texts, and Back, Next
 * or Escape load other scenes.
 */
using System;
using UnityEngine;

[Serializable]
public class Ruleta : MonoBehaviour
{
	/// <summary>
	/// Extra yaw added to the shown car while dragging, taken from the horizontal pointer position;
	/// it is reset to zero on each press.
	/// </summary>
	private float tiltAroundX;

	/// <summary>
	/// The wheel angle plus the pointer height divided by six, captured on press so that dragging
	/// turns the wheel by the pointer's travel.
	/// </summary>
	private float dragStart;

	private float dragAngle;

	/// <summary>
	/// The last snapped wheel angle, used as the reference for choosing which way to snap on
	/// release.
	/// </summary>
	private float pos;

	public Transform micro;

	public Transform tamalera;

	public Transform vocho;

	public Transform mustang;

	public Transform smart;

	public Transform jeep;

	public GUIText title;

	public GUIText infoText;

	public GUITexture back;

	public GUITexture next;

	private GUIText driver;

	private string txBack;

	private string txNext;

	private string infoEsp;

	private string infoEng;

	private string info;

	public Texture infoIcon;

	public Texture speedMicroEng;

	public Texture speedTameleraEng;

	public Texture speedMustangEng;

	public Texture speedVochoEng;

	public Texture speedSmartEng;

	public Texture speedJeepEng;

	public Texture speedMicroEsp;

	public Texture speedTameleraEsp;

	public Texture speedMustangEsp;

	public Texture speedVochoEsp;

	public Texture speedSmartEsp;

	public Texture speedJeepEsp;

	private Texture speedMicro;

	private Texture speedTamelera;

	private Texture speedMustang;

	private Texture speedVocho;

	private Texture speedSmart;

	private Texture speedJeep;

	private GUITexture speedInfo;

	private bool showInfo;

	private string textCarEsp;

	private string textCarEng;

	private string textCar;

	public Ruleta()
	{
		txBack = "Back";
		txNext = "Next";
		infoEsp = "Desliza hacia arriba o abajo para\nseleccionar tu coche favorito";
		infoEng = "Slide up or down on screen\nto select your favorite car";
		showInfo = true;
		textCarEsp = "Seleccionar coche";
		textCarEng = "Select Car";
	}

	public virtual void Start()
	{
		// Needs a scene object named speed; if there is none, Find returns null and Start throws
		// here.
		speedInfo = (GUITexture)GameObject.Find("speed").GetComponent(typeof(GUITexture));
		float screenWidth = Screen.width;
		// Each width band up to 1280 sets its own title and info sizes; wider screens share the
		// largest.
		if (!(screenWidth > 480f))
		{
			title.fontSize = 14;
			infoText.fontSize = 14;
		}
		else if (!(screenWidth > 800f))
		{
			title.fontSize = 24;
			infoText.fontSize = 21;
		}
		else if (!(screenWidth > 854f))
		{
			title.fontSize = 26;
			infoText.fontSize = 22;
		}
		else if (!(screenWidth > 960f))
		{
			title.fontSize = 29;
			infoText.fontSize = 25;
		}
		else if (!(screenWidth > 1024f))
		{
			title.fontSize = 31;
			infoText.fontSize = 26;
		}
		else if (!(screenWidth > 1280f))
		{
			title.fontSize = 39;
			infoText.fontSize = 33;
		}
		else
		{
			title.fontSize = 64;
			infoText.fontSize = 55;
		}
		// Any language value other than "english" falls through to the Spanish texts and textures.
		if (GlobalVars.language == "english")
		{
			txBack = "Back";
			txNext = "Next";
			info = infoEng;
			textCar = textCarEng;
			speedMicro = speedMicroEng;
			speedTamelera = speedTameleraEng;
			speedMustang = speedMustangEng;
			speedVocho = speedVochoEng;
			speedSmart = speedSmartEng;
			speedJeep = speedJeepEng;
		}
		else
		{
			txBack = "Atras";
			txNext = "Sig.";
			info = infoEsp;
			textCar = textCarEsp;
			speedMicro = speedMicroEsp;
			speedTamelera = speedTameleraEsp;
			speedMustang = speedMustangEsp;
			speedVocho = speedVochoEsp;
			speedSmart = speedSmartEsp;
			speedJeep = speedJeepEsp;
		}
		// Wraps the texts in rich-text colour tags, grey for the title and white for the hint.
		title.text = "<color='#666666'>" + textCar + "</color>";
		infoText.text = "<color='#FFFFFF'>" + info + "</color>";
		// Takes the starting angle as the first snap reference.
		pos = transform.eulerAngles.z;
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("menu");
		}
		if (Input.GetMouseButtonDown(0))
		{
			// Example: with the wheel at 120 and the pointer at y 300, dragStart is 170. Dragging
			// down to y 240 then gives dragAngle 130, which turns the wheel by 10 degrees.
			dragStart = transform.eulerAngles.z + Input.mousePosition.y / 6f;
			tiltAroundX = 0f;
		}
		else if (Input.GetMouseButton(0))
		{
			dragAngle = dragStart - Input.mousePosition.y / 6f;
			// Drag results of 2 or less are not applied, and the wheel stays at its last applied
			// angle.
			if (!(dragAngle <= 2f))
			{
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, dragAngle);
			}
			tiltAroundX = Input.mousePosition.x * Time.deltaTime * -0.1f;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			// If the wheel ended more than 30 degrees above pos it moves on 60, if more than 30
			// below it goes back 60, and otherwise it returns to pos. Example: pos 120 released at
			// 160 gives a difference of -40, so it lands on 180. The difference is taken the short
			// way round, so pos 300 released at 5 gives -65 and lands on 0.
			if (!(Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.z, pos)) <= 30f) && !(Mathf.DeltaAngle(transform.eulerAngles.z, pos) >= 0f))
			{
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, pos + 60f);
				pos = transform.eulerAngles.z;
				showInfo = false;
			}
			else if (!(Mathf.DeltaAngle(transform.eulerAngles.z, pos) <= 30f))
			{
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, pos - 60f);
				pos = transform.eulerAngles.z;
				showInfo = false;
			}
			else
			{
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, pos);
			}
			// Reading the angle back stores it in Unity's normalized 0 to 360 range, so a set
			// angle of -60 is kept as 300.
			pos = transform.eulerAngles.z;
		}
		// Checked on every press, so a tap on Back or Next leaves the scene even though it also
		// starts a drag.
		if (Input.GetMouseButtonDown(0))
		{
			if (back.HitTest(Input.mousePosition))
			{
				Application.LoadLevel("menu");
			}
			else if (next.HitTest(Input.mousePosition))
			{
				Application.LoadLevel("tracks");
			}
		}
		// Only rounded multiples of 60 select a car, so angles in between leave the last name and
		// texture in place. Both 0 and 360 pick the Micro.
		if (Mathf.Round(transform.eulerAngles.z) == 0f || Mathf.Round(transform.eulerAngles.z) == 360f)
		{
			micro.transform.Rotate(0f, 0.2f + tiltAroundX, 0f);
			GlobalVars.playerCarName = "Micro";
			speedInfo.texture = speedMicro;
		}
		else if (Mathf.Round(transform.eulerAngles.z) == 60f)
		{
			GlobalVars.playerCarName = "Tamalera";
			speedInfo.texture = speedTamelera;
			tamalera.transform.Rotate(0f, 0.2f + tiltAroundX, 0f);
		}
		else if (Mathf.Round(transform.eulerAngles.z) == 120f)
		{
			mustang.transform.Rotate(0f, 0.2f + tiltAroundX, 0f);
			GlobalVars.playerCarName = "Mustang";
			speedInfo.texture = speedMustang;
		}
		else if (Mathf.Round(transform.eulerAngles.z) == 180f)
		{
			vocho.transform.Rotate(0f, 0.2f + tiltAroundX, 0f);
			GlobalVars.playerCarName = "Vocho";
			speedInfo.texture = speedVocho;
		}
		else if (Mathf.Round(transform.eulerAngles.z) == 240f)
		{
			smart.transform.Rotate(0f, 0.2f + tiltAroundX, 0f);
			GlobalVars.playerCarName = "Smart";
			speedInfo.texture = speedSmart;
		}
		else if (Mathf.Round(transform.eulerAngles.z) == 300f)
		{
			jeep.transform.Rotate(0f, 0.2f + tiltAroundX, 0f);
			GlobalVars.playerCarName = "Jeep";
			speedInfo.texture = speedJeep;
		}
	}

	public virtual void OnGUI()
	{
	}

	/// <summary>
	/// Draws the text four times, offset one pixel left, right, up and down in outColor, then once
	/// in place in inColor, which gives an outlined label. The style's text colour is then set
	/// back.
	/// </summary>
	public virtual void DrawOutline(Rect position, string text, GUIStyle style, Color outColor, Color inColor)
	{
		Color savedColor = style.normal.textColor;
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
		style.normal.textColor = savedColor;
	}

	public virtual void Main()
	{
	}
}
