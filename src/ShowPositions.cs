/*
 * Draws one opponent's avatar near the top-right corner and animates it between standing slots.
 * Start picks the avatar from GlobalVars.oponentsAvatar by the object name Oponent1 to Oponent4
 * and scales sizes from a 960-wide layout. While moveDirection is nonzero, OnGUI slides the avatar
 * that many slots down (spinning and half transparent) or up. It then snaps the avatar to the slot
 * it landed in and resets moveDirection.
 */
using UnityEngine;

public class ShowPositions : MonoBehaviour {

	Texture avatar;
	public Vector2 pos;
	public int startPosition;
	public int moveDirection;
	float rotAngle;
	private Vector2 pivotPoint;
	Rect rect;
	Vector2 size;
	
	float firstFactor,
		  secondFactor,
		  thirdFactor,
		  forthFactor,
		  firstPos,
		  secondPos,
		  thirdPos,
		  forthPos;
	
	float initTime = 1;
	
	public void Awake() {
		useGUILayout = false;
	}
	
	// Use this for initialization
	public void Start () {
		
		string pName = gameObject.name;

		
		if(pName=="Oponent1")
			avatar = GlobalVars.oponentsAvatar[0];
		else if(pName=="Oponent2")
			avatar = GlobalVars.oponentsAvatar[1];
		else if(pName=="Oponent3")
			avatar = GlobalVars.oponentsAvatar[2];
		else if(pName=="Oponent4")
			avatar = GlobalVars.oponentsAvatar[3];
		
		//Sizes
		pos.x=pos.x*Screen.width/960;
		pos.y=pos.y*Screen.width/960;
		size = new Vector2(100*Screen.width/960f, 100*Screen.width/960f);
		
		// pos.x is the gap from the right edge, so the avatar's right side sits pos.x from that
		// edge.
		rect = new Rect(Screen.width-size.x-pos.x, pos.y, size.x, size.y);
		
		//Changing the position indicators based on resolution.
		firstFactor = size.x*0.5F;
		// The Factor values are slot boundaries and the Pos values are slot tops. At 960 wide the
		// size is 100, the boundaries are 50, 150, 250 and 350, and the tops are 10, 110, 210 and
		// 310, so a y of 115 snaps to 110.
		secondFactor = firstFactor+size.x;
		thirdFactor = secondFactor+size.x;
		forthFactor = thirdFactor+size.x;
		
		firstPos = (10)*Screen.width/960f;
		secondPos = firstPos+size.y;
		thirdPos = secondPos+size.y;
		forthPos = thirdPos+size.y;
		
	}
	
		
	public void OnGUI() {
		
		// Nothing is drawn while paused, after the race finishes, or until initTime drops below
		// zero; initTime is decremented on every OnGUI call.
		if(!(Time.timeScale <= 0 || initTime >= 0 || CountDown.finish) ) { 
	// Rotate while passing
			if(moveDirection < 0) {
				pivotPoint = new Vector2(rect.x+size.x/2, rect.y+size.y/2);
				// Rotation to 360 while moving to higher position
				if(rect.y < pos.y+(size.y*Mathf.Abs(moveDirection))) {
						Vector3 tempPosition1 = transform.position;
						tempPosition1.z = -1;
						transform.position = tempPosition1;
						float tAlpha=0.5F;
						Color tempColor1 = GUI.color;
						tempColor1.a = tAlpha;
						GUI.color = tempColor1;
		        			// A step of 1260*deltaTime degrees per frame is 3.5 turns per second;
		        			// the slide moves 165 pixels per second and is not scaled to the
		        			// screen.
		        			rotAngle += (360*3.5F)/(1/Time.deltaTime);
						GUIUtility.RotateAroundPivot(rotAngle,pivotPoint);
						rect.y = rect.y + 165f/(1/Time.deltaTime);
				// Putting avatar to its position
				} else {
						moveDirection=0;			
						// A y exactly on a boundary, or at or below 0, matches no branch and stays
						// where the slide ended.
						if(rect.y > 0 && rect.y < firstFactor) {
							rect.y = firstPos;
						} else if(rect.y > firstFactor && rect.y < secondFactor) {
							rect.y = secondPos;
						} else if(rect.y > secondFactor && rect.y < thirdFactor) {
							rect.y = thirdPos;
						} else if(rect.y > thirdFactor && rect.y < forthFactor) {
							rect.y = forthPos;
						}
					pos.y=rect.y;
				}
			// Rotation to 360 while moving to lower position
			} else if(moveDirection > 0) {
			if(rect.y > pos.y-(size.y*Mathf.Abs(moveDirection))) {
						Vector3 tempPosition1 = transform.position;
						tempPosition1.z = 1;
						transform.position = tempPosition1;
						float tAlpha=1;
						Color tempColor1 = GUI.color;
						tempColor1.a = tAlpha;
						GUI.color = tempColor1;
						rect.y = rect.y - 165f/(1/Time.deltaTime);
				// Putting avatar to its position
				} else {
						moveDirection=0;			
						if(rect.y > 0 && rect.y < firstFactor) {
							rect.y = firstPos;
						} else if(rect.y > firstFactor && rect.y < secondFactor) {
							rect.y = secondPos;
						} else if(rect.y > secondFactor && rect.y < thirdFactor) {
							rect.y = thirdPos;
						} else if(rect.y > thirdFactor && rect.y < forthFactor) {
							rect.y = forthPos;
						}
					pos.y=rect.y;
				}
			}
			GUI.DrawTexture(rect,avatar);
		}
		initTime -= Time.deltaTime;
	}
}
