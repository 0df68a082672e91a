/*
 * Spawns four "Pinata" prefabs from Resources on each stand below this object and parents them to
 * that stand.
 */
using UnityEngine;

public class PinataManager : MonoBehaviour {
	
	private float margin;
	
	
	public PinataManager()
	{
		margin = 3;
	}
	
	public void Start () {
		
		Transform[] pinataStands=gameObject.GetComponentsInChildren<Transform>();
		
		// Index 0 is this object's own transform; each copy is translated by the stand's right
		// vector times 0, 3, 6 and 9.
		for (int i = 1; i < pinataStands.Length; i++) {
			for (int a = 0; a < 4; a++) {
				GameObject newPinata = (GameObject) Instantiate(Resources.Load("Pinata"),pinataStands[i].position,Quaternion.identity);
				newPinata.transform.parent = pinataStands[i];
				newPinata.transform.Translate(pinataStands[i].right*margin*a);
			}
		}
		
	}
	
	
}
