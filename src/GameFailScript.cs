using UnityEngine;
using UnityEngine.Advertisements;

public class GameFailScript : MonoBehaviour
{

	public void RestartButtonClicked(){

		// The pause sets timeScale to 0, and that value survives scene loads, so it is restored
		// before reloading.
		Time.timeScale = 1f;
		Application.LoadLevel(Application.loadedLevel);
		
	}

	public void HomeButtonClicked(){

		// The ad is shown only when one is ready. The menu loads either way.
		if(Advertisement.IsReady()){
            Advertisement.Show();
		}

		Time.timeScale = 1f;
		Application.LoadLevel("MainMenu");
	}

	void OnTriggerEnter(Collider col){

		print("Enter Game Planer");
		// Once the level has ended, completed or failed, the trigger fails nothing more.
		if(col.gameObject.tag == "Player" && !GamePlayScript.isGameComplete){
			print("GAMEEEEEE");
			FindObjectOfType<GamePlayScript>().ShowGameOver();

		}


	}
}
