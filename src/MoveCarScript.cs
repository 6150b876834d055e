using UnityEngine;

/// <summary>
/// Flies its vehicle forward along its facing while enabled. It stays off until the vehicle flies.
/// </summary>
public class MoveCarScript : MonoBehaviour {

	public float speed = 20f;
	public float raisedSpeed = 40f;
	// The largest roll and pitch of the model, in degrees.
	public float maxTilt = 30f;

	public Transform model;
	public GameObject gift;

	bool isSpeedUp;
	bool isAccelerometer;

	void Update () {

		transform.position += transform.forward * (isSpeedUp ? raisedSpeed : speed) * Time.deltaTime;

		// GamePlayScript steers from these prefs.
		if(isAccelerometer){
			PlayerPrefs.SetFloat("SteerVal", Input.acceleration.x);
			PlayerPrefs.SetFloat("SteerValUP", Input.acceleration.y);
		}
	}

	public void SpeedUpCar(){

		isSpeedUp = true;
	}

	public void SpeedDownCar(){

		isSpeedUp = false;
	}

	/// <summary>
	/// Rolls the model into the turn. 0 levels it.
	/// </summary>
	public void TurnPlane(float amount){

		model.localEulerAngles = new Vector3(model.localEulerAngles.x, 0f, -amount * maxTilt);
	}

	public void TurnPlane_UP_Down(float amount){

		model.localEulerAngles = new Vector3(amount * maxTilt, 0f, model.localEulerAngles.z);
	}

	/// <summary>
	/// Tilt flight also starts the level's clocks.
	/// </summary>
	public void SetAccelerometer(){

		isAccelerometer = true;
		GamePlayScript.ENABLE_FLy = true;
		GamePlayScript.isGameStarted = true;
	}

	public void ThrowGift_Fun(){

		GameObject thrown = Instantiate(gift) as GameObject;
		thrown.transform.position = transform.position;
	}
}
