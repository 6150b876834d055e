/*
 * Zeroes the shared bowlCounter and shows it in the scene's "Counter" text at start, then
 * completes the level when a "LastPin"-tagged collider enters this trigger.
 */
using UnityEngine;
using UnityEngine.UI;
public class BowlHandlerScript : MonoBehaviour {

	public static int bowlCounter;



	Text counterText;
	bool isHitted;
	 
	// Use this for initialization
	void Awake () {
	
		counterText = GameObject.Find("Counter").GetComponent<Text>();
		

	}
	
	void Start(){

		bowlCounter = 0 ;

		counterText.text = bowlCounter + "";


	}
	
	void OnTriggerEnter(Collider other){


		print("Enter Last Pin");
		if(other.tag.Equals("LastPin")){
			
			print("Enter Last Pin asdasdasddadas");
			FindObjectOfType<GamePlayScript>().ShowGameComplete();

			}

		
		}
}
