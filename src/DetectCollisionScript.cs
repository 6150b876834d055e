/*
 * Hides the GamePlayScript game buttons when a "Player"-tagged object collides with this object.
 */
using UnityEngine;

public class DetectCollisionScript : MonoBehaviour {
	
	bool disscolified;
	// Use this for initialization
	void Start () {
	
		disscolified = false;
	}
	
	void OnCollisionEnter (Collision col) {
	
		if(col.gameObject.tag == "Player" && !disscolified ){
			FindObjectOfType<GamePlayScript>().HideGameButtons();
			print("colll");
		}
	}
}
