/*
 * Rescales this GUITexture's pixelInset from a 960-pixel-wide layout to the current screen width;
 * x and y are scaled as well when isPos is set.
 */
using UnityEngine;
public class ScreenRes : MonoBehaviour {
	public bool isPos=false;
	
	public void Awake() {
		float newWidth = guiTexture.pixelInset.width*Screen.width/960;
		Rect tempRes = guiTexture.pixelInset;
			tempRes.width = newWidth;
		guiTexture.pixelInset = tempRes;
		
		
		// Height also scales by width to keep proportions: a height of 100 at 480 wide becomes 50.
		float newHeight = guiTexture.pixelInset.height*Screen.width/960;
		tempRes = guiTexture.pixelInset;
			tempRes.height = newHeight;
		guiTexture.pixelInset = tempRes;
		
		if(isPos == true) {
			float newX = guiTexture.pixelInset.x*Screen.width/960;
			tempRes = guiTexture.pixelInset;
				tempRes.x = newX;
			guiTexture.pixelInset = tempRes;
			
			
			float newY = guiTexture.pixelInset.y*Screen.width/960;
			tempRes = guiTexture.pixelInset;
				tempRes.y = newY;
			guiTexture.pixelInset = tempRes;
		}
	}
}
