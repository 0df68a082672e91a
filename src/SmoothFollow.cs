using UnityEngine;


public class SmoothFollow : MonoBehaviour {
	
	Transform target;
	public float distance;
    public float height;
    public float heightDamping;
    public float rotationDamping;
	
	public SmoothFollow() {
		distance = 10.0f;
        height = 5.0f;
        heightDamping = 2.0f;
        rotationDamping = 3.0f;
	}
	
	public void Start() {
		audio.volume = GlobalVars.musicVolume*0.5f;
		audio.Play();
	}
	
	public void LateUpdate() {
		if(CountDown.finish) {
			Vector3 lookHere = target.position + Vector3.up * height;
			
			Vector3 newCamPos = lookHere - -Vector3.forward * 5;
			newCamPos.y = lookHere.y;
			
			transform.position = newCamPos;
			
			transform.LookAt(lookHere);
		} else {		
			// Early out if we don't have a target
		    if(CountDown.start) {
				if(!target)
					 if (GlobalVars.playerCar != null) {
						target = GlobalVars.playerCar.transform;
					} else {
						return;
					}
					
				float wantedRotationAngle = target.eulerAngles.y;
				float wantedHeight = target.position.y + height;
				
				float currentRotationAngle = transform.eulerAngles.y;
				float currentHeight = transform.position.y;
				
				currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping* Time.deltaTime);
						
				// Damp the height
				currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
				
				// Convert the angle into a rotation
				Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
				
				// Set the position of the camera on the x-z plane to:
				// distance meters behind the target
				transform.position = target.position;
				transform.position -= currentRotation * Vector3.forward * distance;
				
				// Set the height of the camera
				Vector3 heightPosition = transform.position;
				heightPosition.y = currentHeight;
				transform.position = heightPosition;
				
				// Always look at the target
				transform.LookAt (target);
				
				transform.Rotate(new Vector3(-20,0,0));
				
				distance = Mathf.Lerp(distance,6+GlobalVars.fSpeed/50,Time.deltaTime);

		    } else {
				float tempStart = Mathf.Lerp(transform.position.x, transform.position.x*Time.deltaTime, Time.deltaTime);
				Vector3 tempPosition = transform.position;
				tempPosition.x = tempStart;
				transform.position = tempPosition;
			}
		}
	}
}
