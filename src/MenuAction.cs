/*
 * Runs the main menu. OnGUI draws up to four stacked buttons whose labels come from GetLabel. A
 * press either applies a setting and calls Back, or calls NextLevel, which appends the button's
 * number as a decimal digit to currentLevelMenu (0 → 1 → 13 → 132). NextLevel and Back both
 * crossfade to the next shuffled background, squeeze the marco frame, and restart AnimateButton so
 * the buttons slide in from the right. Level 21 shows volume sliders, 3 shows help, 4 scrolls
 * credits, and three-digit game levels set difficulty and load "ruleta".
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

public class MenuAction : MonoBehaviour {
	
	public Texture2D avatar;
	public Vector2 size = new Vector2(50,50);
	public Vector2 pos;
	
	public int startPosition;
	public int lastPosition;
	public int moveDirection;
	
	private float rotAngle = 0;
	private Vector2 pivotPoint;
	private Rect rect;
	private bool rotateRight;
	private bool rotateLeft;
	private bool isMoving;
	private object rotationVector;
	
	private Rect rect1;
	private Rect rect2;
	private Rect rect3;
	private Rect rect4;
	
	private float button1Z;
	private float button2Z;
	
	/// <summary>
	/// Resting left edge of the buttons in pixels, computed in Start.
	/// </summary>
	private float middleScreen;
	
	/// <summary>
	/// Current left edge of every menu button; AnimateButton moves it down from Screen.width to
	/// middleScreen.
	/// </summary>
	private float MyX;
	private bool rotating = false;
	/// <summary>
	/// While a flag is set, its button is drawn without reacting, and only when displayLabel is
	/// true; NextLevel clears all four.
	/// </summary>
	private bool isBlinkButton1;
	private bool isBlinkButton2;
	private bool isBlinkButton3;
	private bool isBlinkButton4;
	private bool displayLabel;
	
	private bool showAllButtons = true;
	private int leftRotation;
	
	/// <summary>
	/// OnGUI compares these labels to decide what a press does, so the strings in GetLabel double
	/// as action keys; an empty label hides its slot.
	/// </summary>
	private string button1;
	private string button2;
	private string button3;
	private string button4;
	
	private int currentLevel;
	/// <summary>
	/// Path of pressed buttons as decimal digits, with 0 as the top menu.
	/// </summary>
	private int currentLevelMenu;
	
	public GUIStyle slider;
	public GUIStyle thumb;
	public GUIStyle buttonStyle;
	public GUIStyle buttonSmallStyle;
	public GUIStyle textStyle;
	public GUIStyle textAudioStyle;
	/// <summary>
	/// Fractions of the screen until Start multiplies them into pixels, so Start must run only once
	/// per instance.
	/// </summary>
	private float buttonWidth = 0.5f;
	private float buttonHeight = 0.12f;
	
	private float buttonWidthSmall = 0.12f;
	private float buttonHeightSmall = 0.12f;
	
	private GUITexture background;
	private GUITexture background2;
	public Texture[] renders;
	/// <summary>
	/// Nonzero makes Update call FadeBack each frame until the crossfade finishes.
	/// </summary>
	private int fadeDir;
	private int renderIndex;
	
	public Color borderColor;
    public Color textColor;

	private string txGameMode;
	private string txDifficulty;
	private string txOptions;
	private string txSound;
	private string txControls;
	private string txLanguage;
	
	private string credits;
	public GUIText textElements;
	public GUITexture marco;
	private bool isCloseOpen;
	
	public GUITexture twitter;
	public GUITexture gamecenter;
	public GUIStyle socialNetStyle;
	private float socialButtonWidth = 90;
	public Texture helpEsp;
	
	private GUITexture ayuda;

	public GUIText loading;
	private float prop;

	private GameObject fondMusic;
	private bool vasya = true;
	private StreamReader sr;
	
	public void Awake(){
		float x = Screen.width;
		// The first width band containing the screen width picks the font size: width 800 gives
		// 36, anything above 1280 gives 91.
		if(x <= 480){
			textAudioStyle.fontSize = 22;
			buttonStyle.fontSize = 22;
		}
		else if(x <= 800){
			textAudioStyle.fontSize = 36;
			buttonStyle.fontSize = 36;
		}
		else if(x <= 854){
			textAudioStyle.fontSize = 39;
			buttonStyle.fontSize = 39;
		}
		else if(x <= 960){
			textAudioStyle.fontSize = 44;
			buttonStyle.fontSize = 44;
		}
		else if(x <= 1024){
			textAudioStyle.fontSize = 47;
			buttonStyle.fontSize = 47;
		}
		else if (x <= 1280){
			textAudioStyle.fontSize = 58;
			buttonStyle.fontSize = 58;
		}
		else{
			textAudioStyle.fontSize = 91;
			buttonStyle.fontSize = 91;
		}

		// Proporción en base a 800px
		prop = 800 / x;

		if(x >= 1500){ // Hack para iPad 
			QualitySettings.antiAliasing = 2;
		}
		
		fondMusic = GameObject.Find("FondMusic");
		
		// The music object is created once from Resources and kept across scene loads, so
		// returning to the menu finds it instead of spawning a second one.
		if(!fondMusic){
			fondMusic = (GameObject)Instantiate(Resources.Load("FondMusic"), Vector3.zero, Quaternion.identity);
			fondMusic.name = "FondMusic";
	        DontDestroyOnLoad(fondMusic);
	    }
	}
	
	
	public void Start(){
		// Keeps the display from sleeping while the menu is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		loading.gameObject.active = false;
		CountDown.start = false;
		
		// WaitForSeconds in the menu coroutines uses scaled time, so they need a time scale of 1
		// to run at normal speed.
		Time.timeScale = 1;
		rect = new Rect(pos.x,pos.y,size.x,size.y);
		MyX = Screen.width;
		
		buttonWidth = buttonWidth * Screen.width;
		buttonHeight = buttonHeight * Screen.height;
		
		buttonWidthSmall = buttonWidthSmall * Screen.width;
		buttonHeightSmall = buttonHeightSmall * Screen.height;
		lastPosition = startPosition;
		button2Z = button1Z + buttonWidth + 20;
		
		// buttonWidth is half the screen, so this works out to 0.26 of the width: at 960 px wide,
		// buttonWidth is 480 and the buttons rest at x 249.6.
		middleScreen = (Screen.width - buttonWidth) * 0.52f;
		
		// Scales 90 px relative to a 960 px wide screen, so 1920 px gives 180.
		socialButtonWidth = socialButtonWidth * Screen.width / 960;
		
		// A saved language wins; otherwise a Spanish system picks "spanish", and if neither
		// applies GlobalVars.language is left unchanged.
		if(PlayerPrefs.GetString("language") != null && PlayerPrefs.GetString("language") != string.Empty) GlobalVars.language = PlayerPrefs.GetString("language");
		else if(Application.systemLanguage.ToString() == "Spanish") GlobalVars.language = "spanish";
		
		if(PlayerPrefs.HasKey("musicVolume")) GlobalVars.musicVolume = PlayerPrefs.GetFloat("musicVolume");
		if(PlayerPrefs.HasKey("effectsVolume")) GlobalVars.effectsVolume = PlayerPrefs.GetFloat("effectsVolume");
		// A missing key reads as 0, the accelerometer setting.
		GlobalVars.accelerometer = PlayerPrefs.GetInt("accelerometer");
		
		GetLabel(0);
		StartCoroutine(AnimateButton());
		
		if(GlobalVars.language == "english"){
			txGameMode = "Game Mode";
			txDifficulty = "Difficulty";
			txOptions = "Options";
			txSound = "Sound";
			txControls = "Controls";
			txLanguage = "Language";
		}
		else{
			txGameMode = "Modo de Juego";
			txDifficulty = "Dificultad";
			txOptions = "Opciones";
			txSound = "Sonido";
			txControls = "Controles";
			txLanguage = "Idioma";
		}
		
		background = (GUITexture)GameObject.Find("Background").GetComponent(typeof(GUITexture));
		background2 = (GUITexture)GameObject.Find("Background2").GetComponent(typeof(GUITexture));
		
		// Start indexes renders, so it must hold at least one texture.
		renders = randomizeArray(renders);
		background.texture = renders[renderIndex];
		
		ayuda = (GUITexture)GameObject.Find("Ayuda").GetComponent(typeof(GUITexture));
	}
	
	/// <summary>
	/// Sets the four labels for a level in the current language. Levels without a case, such as 21,
	/// get the top-menu labels. If the language is neither "english" nor "spanish", the labels keep
	/// their previous text.
	/// </summary>
	public void GetLabel(int level){
		if(GlobalVars.language == "english"){
			switch(level){
				case 0:
					button1 = "Start game";
					button2 = "Options";
					button3 = "Help";
					button4 = "About";
				break;
				case 1:
					button1 = "Single race";
					button2 = "Cup";
					button3 = "Battle race";
					button4 = string.Empty;
				break;
				case 2: 
					button1 = "Audio";
					button2 = "Controls";
					button3 = "Language";
					button4 = "Default";
				break;
				// The game-mode submenus 11, 12 and 13 share the same three difficulties; the
				// digit NextLevel appends next selects one of them.
				case 11: 
					button1 = "Easy";
					button2 = "Normal";
					button3 = "Hard";
					button4 = string.Empty;
				break;
				case 12: 
					button1 = "Easy";
					button2 = "Normal";
					button3 = "Hard";
					button4 = string.Empty;
				break;
				case 13: 
					button1 = "Easy";
					button2 = "Normal";
					button3 = "Hard";
					button4 = string.Empty;
				break;
				case 22: 
					button1 = "Accelerometer";
					button2 = "Joystick";
					button3 = "Touch";
					button4 = string.Empty;
				break;
				case 23:
					button1 = "English";
					button2 = "Español";
					button3 = string.Empty;
					button4 = string.Empty;
				break;
				case 3: 
					button1 = string.Empty;
					button2 = string.Empty;
					button3 = string.Empty;
					button4 = string.Empty;
				break;
				case 4: 
					button1 = string.Empty;
					button2 = string.Empty;
					button3 = string.Empty;
					button4 = string.Empty;
				break;
				default: 
					button1 = "Start game";
					button2 = "Options";
					button3 = "Help";
					button4 = "About";
				break;
			}
		}
		else if(GlobalVars.language == "spanish"){
			switch(level){
				case 0:
					button1 = "Iniciar";
					button2 = "Opciones";
					button3 = "Ayuda";
					button4 = "Acerca de";
				break;
				case 1:
					button1 = "Carrera rápida";
					button2 = "Torneo";
					button3 = "Carrera de combate";
					button4 = string.Empty;
				break;
				case 2:
					button1 = "Audio";
					button2 = "Controles";
					button3 = "Idioma";
					button4 = "Predeterminado";
				break;
				case 11:
					button1 = "Fácil";
					button2 = "Normal";
					button3 = "Dificil";
					button4 = string.Empty;
				break;
				case 12: 
					button1 = "Fácil";
					button2 = "Normal";
					button3 = "Dificil";
					button4 = string.Empty;
				break;
				case 13: 
					button1 = "Fácil";
					button2 = "Normal";
					button3 = "Dificil";
					button4 = string.Empty;
				break;
				case 22:
					button1 = "Acelerómetro";
					button2 = "Joystick";
					button3 = "Táctil";
					button4 = string.Empty;
				break;
				case 23:
					button1 = "English";
					button2 = "Español";
					button3 = string.Empty;
					button4 = string.Empty;
				break;
				case 3: 
				default:
					button1 = "Iniciar";
					button2 = "Opciones";
					button3 = "Ayuda";
					button4 = "Acerda de";
				break;
				case 4: 
					button1 = string.Empty;
					button2 = string.Empty;
					button3 = string.Empty;
					button4 = string.Empty;
				break;
			}

		}
	}
	
	public void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) Application.Quit();
		if (fadeDir != 0) FadeBack();
		// CloseOpenMarco clears isCloseOpen after its half-second wait.
		if(isCloseOpen) StartCoroutine(CloseOpenMarco());
		
		// Applies the slider value to the persistent music object every frame.
		fondMusic.audio.volume = GlobalVars.musicVolume;
		
		PlayerMouseControl();
	}
	
	/// <summary>
	/// Opens a fixed web page when a tap lands on the twitter texture.
	/// </summary>
	public void PlayerMouseControl() {
		if(Input.GetMouseButtonDown(0)){
			if(twitter.HitTest(Input.mousePosition)) Application.OpenURL ("http://twitter.com/example_games");
		}
	}
	
	public void OnGUI () {
       // No menu drawing while a banner is up.
       if(BannerSysVars.loadedBanner) return;

		// Help stays hidden unless the level 3 branch below re-enables it in this same pass.
		ayuda.enabled = false;
		
		var yDist = 10;
		// First button top: buttonHeight + 20% of the screen. At a height of 640, buttonHeight is
		// 76.8, so the first button sits at y 204.8 and each later visible one sits 86.8 lower.
		button1Z = buttonHeight + Screen.height*0.20f;
		
		if(showAllButtons){
			rect1 = new Rect(MyX,button1Z,buttonWidth,buttonHeight);
			if(isBlinkButton1){
				if(displayLabel) GUI.Button(rect1, button1, buttonStyle);
			}
			else{
				if(GUI.Button(rect1, button1, buttonStyle)) {
					// Only level 23 shows "English" in the first slot; choosing it saves the
					// language and returns to level 2.
					if(button1 == "English"){
						GlobalVars.language = "english";
						PlayerPrefs.SetString("language", "english");
						StartCoroutine(Back());
					}
					else if(button1 == "Accelerometer" || button1 == "Acelerómetro"){
						PlayerPrefs.SetInt("accelerometer", 0);
						GlobalVars.accelerometer = 0;
						StartCoroutine(Back());
					}
					else{
						isBlinkButton1 = true;
						StartCoroutine(NextLevel(1, 1));
					}
				}
			}
			
			// The row offset grows only for visible slots, so a hidden slot leaves no gap.
			if(button2 != string.Empty){
				button1Z = button1Z + buttonHeight + yDist;
				rect2 = new Rect(MyX,button1Z,buttonWidth,buttonHeight);
			
				if(isBlinkButton2){
					if(displayLabel) GUI.Button(rect2, button2, buttonStyle);
				}
				else{
					if(GUI.Button(rect2, button2, buttonStyle)) {
						if(button2 == "Español"){
							GlobalVars.language = "spanish";
							PlayerPrefs.SetString("language", "spanish");
							StartCoroutine(Back());
						}
						else if(button2 == "Joystick"){
							PlayerPrefs.SetInt("accelerometer", 1);
							GlobalVars.accelerometer = 1;
							StartCoroutine(Back());
						}
						else{
							isBlinkButton2 = true;
							StartCoroutine(NextLevel(0,2));
						} 
					}
				}
			}
			
			if(button3 != string.Empty){
				button1Z = button1Z + buttonHeight + yDist;
				rect3 = new Rect(MyX,button1Z, buttonWidth, buttonHeight);
			
				if(isBlinkButton3){
					if(displayLabel) GUI.Button(rect3, button3, buttonStyle);
				}
				else{
					if(GUI.Button(rect3,button3, buttonStyle)) {
						if(button3 == "Touch" || button3 == "Táctil"){
							PlayerPrefs.SetInt("accelerometer", 2);
							GlobalVars.accelerometer = 2;
							StartCoroutine(Back());
						}
						else{
							isBlinkButton3 = true;
							StartCoroutine(NextLevel(1,3));
						}
					}
				}
			}
			
			if(button4 != string.Empty){
				button1Z = button1Z + buttonHeight + yDist;
				rect4 = new Rect(MyX,button1Z, buttonWidth, buttonHeight);
		
				if(isBlinkButton4){
					if(displayLabel) GUI.Button(rect4, button4, buttonStyle);
				}
				else{
					if(GUI.Button(rect4,button4, buttonStyle)) {
						// Resets audio and controls, and picks the language from the system.
						if(button4 == "Default" || button4 == "Predeterminado"){
							GlobalVars.effectsVolume = 1;
							GlobalVars.musicVolume = 1;
							GlobalVars.accelerometer = 0;
							GlobalVars.language = Application.systemLanguage.ToString() == "Spanish" ? "spanish" : "english";
							PlayerPrefs.SetFloat("effectsVolume", 1);
							PlayerPrefs.SetFloat("musicVolume", 1);
							PlayerPrefs.SetInt("accelerometer", 0);
							// An empty saved language makes Start fall back to the system language
							// on the next launch.
							PlayerPrefs.SetString("language", string.Empty);
							StartCoroutine(Back());
						}
						else{
							isBlinkButton4 = true;
							StartCoroutine(NextLevel(1,4));
						}
					}
				}
			}
		}
		
		// Volume screen: both sliders are written to PlayerPrefs on every GUI event while it is
		// shown.
		if(currentLevelMenu == 21){
			showAllButtons = false;
			GUI.Label(new Rect(Screen.width*0.5f - 150,Screen.height/3.5f, 300, 50), "SFX Volume", textAudioStyle);
			GlobalVars.effectsVolume = GUI.HorizontalSlider(new Rect(Screen.width*0.5f - 150,Screen.height/2.8f, 275,50), GlobalVars.effectsVolume, 0.0f, +1.0f, slider, thumb);
			PlayerPrefs.SetFloat("effectsVolume", GlobalVars.effectsVolume);
			
			GUI.Label(new Rect(Screen.width*0.5f - 150,Screen.height/2, 300, 50), "Music Volume", textAudioStyle);
			// Music volume is limited to 0–0.5, while effects range 0–1.
			GlobalVars.musicVolume = GUI.HorizontalSlider(new Rect(Screen.width*0.5f - 150,Screen.height/1.8f, 275,50), GlobalVars.musicVolume, 0.0f, +0.5f, slider, thumb);
			PlayerPrefs.SetFloat("musicVolume", GlobalVars.musicVolume);
		}
		// Entering a game-mode submenu records the mode right away; the difficulty comes with the
		// next digit.
		if(currentLevelMenu == 11) GlobalVars.gameMode = 1;
		if(currentLevelMenu == 12) GlobalVars.gameMode = 2;
		if(currentLevelMenu == 13) GlobalVars.gameMode = 3;
		
		// Levels ending in 1, 2 or 3 under modes 11–13 set difficulty 1, 2 or 3 and load the race
		// scene.
		if(currentLevelMenu == 111 || currentLevelMenu == 121 || currentLevelMenu == 131) {
			GlobalVars.gameDifficulty = 1;
			loading.gameObject.active = true;
			Application.LoadLevel("ruleta");
		}
		if(currentLevelMenu == 112 || currentLevelMenu == 122 || currentLevelMenu == 132) {
			GlobalVars.gameDifficulty = 2;
			loading.gameObject.active = true;
			Application.LoadLevel("ruleta");
		}
		if(currentLevelMenu == 113 || currentLevelMenu == 123 || currentLevelMenu == 133) {
			GlobalVars.gameDifficulty = 3;
			loading.gameObject.active = true;
			Application.LoadLevel("ruleta");
		}

		if(currentLevelMenu == 4){
			showAllButtons = false;
			// The first pass loads the credits text; later passes scroll it.
			if(credits == null || credits == String.Empty){
				credits = ReadTxt();
				textElements.text = credits;
			}else{
				// Rises 0.05 viewport units per second, so going from -0.1 to the top takes about
				// 22 seconds.
				var posSum = textElements.transform.position.y + Time.deltaTime * 0.05f;
				var yPos = textElements.transform.position; 
				yPos.y = posSum;
				textElements.transform.position = yPos;
			}
			
			// Once past the top, the text restarts below the screen at -1.5.
			if(textElements.transform.position.y > 1){
				var yPos2 = -1.5f;
				var yPos3 = textElements.transform.position; 
				yPos3.y = yPos2;
				textElements.transform.position = yPos3;
			}
		}
		
		if(currentLevelMenu == 3){
			showAllButtons = false;
			// Any language other than "english" swaps in the Spanish help image.
			if(GlobalVars.language != "english") ayuda.texture = helpEsp;
			ayuda.enabled = true;
		}
		
		// The bottom-left back button appears on every level except the top menu.
		if(currentLevelMenu > 0 && GUI.Button(new Rect(0, Screen.height-buttonHeightSmall, buttonWidthSmall, buttonHeightSmall), string.Empty, buttonSmallStyle)) StartCoroutine(Back());
    }
	
	/// <summary>
	/// Appends buttonIndex as a digit: level 1 with button 3 becomes "13", which is 13; from level
	/// 0 the index is used directly.
	/// </summary>
	public IEnumerator NextLevel(int direction, int buttonIndex){
		isCloseOpen = true;
		
		renderIndex = renderIndex + 1;
		// Cycles through the shuffled renders, wrapping to 0.
		if(renderIndex >= renders.Length) renderIndex = 0;
		background2.texture = renders[renderIndex];
		fadeDir = 1;
		
		showAllButtons = false;
		if(currentLevelMenu == 0){
			currentLevelMenu = buttonIndex;
			GetLabel(currentLevelMenu);
		}
		else{
			currentLevelMenu = Convert.ToInt16(currentLevelMenu + "" + buttonIndex);
			GetLabel(currentLevelMenu);
		}
		// Buttons stay hidden for half a second while the frame closes and reopens, then slide in
		// again from the right edge.
		yield return new WaitForSeconds (0.5f);
		MyX = Screen.width;
		showAllButtons = true;
		isBlinkButton1 = false;
		isBlinkButton2 = false;
		isBlinkButton3 = false;
		isBlinkButton4 = false;
		StartCoroutine(AnimateButton());
	}
	
	public IEnumerator CloseOpenMarco(){
		// Squeezes the frame to 1% width, then restores it, each step taking half a second.
		iTween.ScaleTo(marco.gameObject, new Vector3(0.01f, 1, 1), 0.5f);
		yield return new WaitForSeconds(0.5f);
		iTween.ScaleTo(marco.gameObject, new Vector3(1, 1, 1), 0.5f);
		isCloseOpen = false;
	}
	
	public void FadeBack () {
	    // Alpha moves 1% of the way to 1 each frame, so starting from 0 it passes 0.5 after about
	    // 69 frames; then the new texture is moved to the back layer and the overlay is cleared.
	    var a = Mathf.Lerp(background2.color.a,1,0.01f);    
	    var fadeColor = background2.color;
	    fadeColor.a = a;
	    background2.color = fadeColor;
	    
	    if(background2.color.a > 0.5f){
	    	background.texture = background2.texture;
	    	var clearColor = background2.color;
	    	clearColor.a = 0;
	    	background2.color = clearColor;
	    	fadeDir = 0;
		}
    }
    
    /// <summary>
    /// Drops the last digit of the level: 132 → 13 → 1, and any single digit goes to 0.
    /// </summary>
    public IEnumerator Back() {
		// Leaving the credits clears the text and puts it back at its start height, so the next
		// visit reloads it.
		if(currentLevelMenu == 4){
			credits = null;
			textElements.text = string.Empty;
			var creditsPos = textElements.transform.position;
			creditsPos.y = -0.1f;
			textElements.transform.position = creditsPos;
		}
		
		isCloseOpen = true;
		
		renderIndex = renderIndex + 1;
		if(renderIndex >= renders.Length) renderIndex = 0;
		background2.texture = renders[renderIndex];
		
		fadeDir = 1;
		showAllButtons = false;
		if(currentLevelMenu > 0){
			if(currentLevelMenu > 10){ 
				var currentLevelMenu2 = currentLevelMenu + ""; 
				currentLevelMenu = System.Convert.ToInt16(currentLevelMenu2.Remove(currentLevelMenu2.Length -1));
				
				 }
			else currentLevelMenu = 0;
			
			GetLabel(currentLevelMenu);
			
			yield return new WaitForSeconds (0.5f);
			MyX = Screen.width;
			showAllButtons = true;
			StartCoroutine(AnimateButton());
		}else{
			currentLevelMenu = 0; 
		}
	}
	
	/// <summary>
	/// Toggles displayLabel every quarter second until the coroutine is stopped.
	/// </summary>
	public IEnumerator FlashButton(){
		while (true){
			displayLabel = true;
			yield return new WaitForSeconds (0.25f);
			displayLabel = false;
			yield return new WaitForSeconds (0.25f);
		}
	}
	
	/// <summary>
	/// Moves the buttons left at 2000 px per second and snaps them to middleScreen. At 960 px wide,
	/// the 710.4 px trip takes about 0.36 s.
	/// </summary>
	public IEnumerator AnimateButton(){
		while(MyX>middleScreen){
    		MyX -= 2000 * Time.deltaTime;
    		yield return null;
    	}
    	
    	MyX = middleScreen;
	}
	
	/// <summary>
	/// Shuffles in place: each slot swaps with a random slot at or after it, because Range with int
	/// arguments excludes its upper bound. It returns the same array.
	/// </summary>
	public Texture[] randomizeArray(Texture[] arr){
		for(var i = 0;i < arr.Length; i++){
			swap(arr, i, UnityEngine.Random.Range(i,arr.Length));
		}
	    return arr;
	}
	
	public void swap(Texture[] arr, int id1, int id2){
		var tmp = arr[id1];
		arr[id1] = arr[id2];
		arr[id2] = tmp;
	}
	
	/// <summary>
	/// Draws the text four times, shifted by one pixel left, right, up and down, in outColor, then
	/// once at the original position in inColor, and finally restores the style's color.
	/// </summary>
	public void DrawOutline(Rect position, string text, GUIStyle style, Color outColor, Color inColor) {
       Color backupColor = style.normal.textColor;
       style.normal.textColor = outColor;
       position.x -= 1;
       GUI.Label(position, text, style);
       position.x += 2;
       GUI.Label(position, text, style);
       position.x -= 1;
       position.y -= 1;
       GUI.Label(position, text, style);
       position.y += 2;
       GUI.Label(position, text, style);
       position.y -= 1;
 
       style.normal.textColor = inColor;
       GUI.Label(position, text, style);
       style.normal.textColor = backupColor;
   }
 
    public string ReadTxt(){
    	TextAsset txt;

    	// Any language other than "english" loads the Spanish credits file.
    	if(GlobalVars.language == "english")
    		txt = (TextAsset)Resources.Load("arcade_eng", typeof(TextAsset));
    	else	
    		txt = (TextAsset)Resources.Load("arcade", typeof(TextAsset));
			
     	return txt.text;
    }
}
