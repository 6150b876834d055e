using UnityEngine;

/// <summary>
/// While the nitro is held, its flame shows and the vehicle is pushed forward.
/// </summary>
public class VehicleNitro : MonoBehaviour {

	public GameObject flame;
	public float push = 30f;

	bool isNitro;

	void Update () {

		if(isNitro){
			GetComponent<Rigidbody>().MovePosition(transform.position + transform.forward * push * Time.deltaTime);
		}
	}

	public void NitroButtonClickedDown1(){

		isNitro = true;
		flame.SetActive(true);
	}

	public void NitroButtonClickedUp1(){

		isNitro = false;
		flame.SetActive(false);
	}
}
