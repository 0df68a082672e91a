/*
 * On any trigger contact the rocket is destroyed. A car's Collider1 or Collider2 first sends
 * GetHitted to its grandparent car object, and both branches do this.
 */
using UnityEngine;

public class RocketHit : MonoBehaviour {
	
    public RocketHit()
    {
    }
    
	public void OnTriggerEnter (Collider collider) {
		if (collider.name == "Collider1" || collider.name == "Collider2") {
			GameObject hittedCar =collider.transform.parent.transform.parent.gameObject;
			if(hittedCar.name == "PlayerCar")
				hittedCar.SendMessage("GetHitted");
			else
				collider.transform.parent.transform.parent.SendMessage("GetHitted");
			
		}
		Destroy(gameObject);
	}
}
