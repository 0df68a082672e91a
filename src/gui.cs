/*
 * Draws two buttons. One slides in from the right edge of the screen, and one shows the avatar
 * texture and turns the cubic transform by 90 degrees. startPosition picks the axis and direction
 * of that turn. RotateObject animates it over half a second, and isMoving blocks new clicks until
 * it ends.
 */
using System.Collections;
using UnityEngine;
using System;

[System.Serializable]
public class gui : MonoBehaviour {

      public Texture2D avatar;
      public Vector2 size = new Vector2(50, 50);
      public Vector2 pos;
      public int startPosition, lastPosition, moveDirection;
	  float rotAngle;
      Vector2 pivotPoint;
      Rect rect;
      public Transform cubic;
      private bool rotateRight = false;
      private bool rotateLeft = false;
      private bool isMoving = false;
	  private float cubicX;
	  private float cubicY;
	  private object _rotationVector;
      public float curRot, startRot;
      //buttons:
      private Rect rect1;
	  private Rect rect2;
      private Rect rect3;
	  private Rect rect4;
	  private float MyX;

      
 
      // Use this for initialization
      void Start()
      {
		  rect = new Rect(pos.x, pos.y, size.x, size.y);
		  MyX = Screen.width;
          // The button starts at the right edge of the screen, and AnimateButton then moves it
          // left.
          rect1 = new Rect(MyX, 0.5f, 50, 50);
		  lastPosition = startPosition;
		  cubicX = cubic.eulerAngles.x;
          cubicY = cubic.eulerAngles.y;
		  startRot = cubic.transform.eulerAngles.y;
          StartCoroutine(AnimateButton());
      }
 
      void OnGUI()
      {
          if (GUI.Button(rect1, "Click")){
              
          }
          if (GUI.Button(rect, avatar))
          {
			    
				// StartCoroutine runs RotateObject up to its first yield, which sets rotating and
				// isMoving, before rotating is cleared here. That makes isMoving the flag that
				// keeps a second click from starting a turn while one is running.
				if(startPosition == 1 && !isMoving) { StartCoroutine (RotateObject(cubic, new Vector3(0, 90, 0), 0.5f)); rotating = false; }
				if(startPosition == 2 && !isMoving) { StartCoroutine (RotateObject(cubic, new Vector3(0, -90, 0), 0.5f)); rotating = false; }
				if(startPosition == 3 && !isMoving) { StartCoroutine (RotateObject(cubic, new Vector3(-90, 0, 0), 0.5f)); rotating = false; }
				if(startPosition == 4 && !isMoving) { StartCoroutine (RotateObject(cubic, new Vector3(90, 0, 0), 0.5f)); rotating = false; }
				
          }
      }
      
      IEnumerator AnimateButton(){
          // The button moves one pixel per frame, so on a screen 1920 pixels wide it takes 1920
          // frames to reach the left edge.
          while(MyX > 0){
              MyX -= 1;
              rect1.x = MyX;
              yield return null;
          }
      }

	  void RotateLeft(){
		  if(rotateLeft)
          if(cubic.eulerAngles.y < Mathf.Round(cubicY + 90)){
                    cubic.Rotate(Vector3.up, Time.deltaTime * 100);
          }else{
			      rotateLeft = false;
                  isMoving = false;
                  cubicY = cubic.eulerAngles.y;
          }
      }
	  

	  private bool rotating = false;

	  IEnumerator RotateObject(Transform thisTransform, Vector3 degrees, float seconds)
	  {
		   if (rotating)
				yield break;
			rotating = true;
			isMoving = true;
 
			Quaternion startRotation= thisTransform.rotation;
			// Multiplying on the right applies the turn in the object's local axes, relative to
			// its rotation at the time of the click.
			Quaternion endRotation= thisTransform.rotation * Quaternion.Euler(degrees);
		  
			var t= 0.0f;
			// With seconds = 0.5 the rate is 2, so t reaches 1 after about half a second of frame
			// time. SmoothStep eases the start and end, and since it clamps t, the last frame
			// lands exactly on endRotation.
			var rate= 1.0f/seconds;
			while(t<1.0f)
			{
				t+= Time.deltaTime * rate;
				
				
				thisTransform.rotation= Quaternion.Slerp(startRotation, endRotation, Mathf.SmoothStep(0, 1.0f, t));
 
				yield return null;
			}
			isMoving = false;
	  }
 
}
