using UnityEngine;

/// <summary>
/// Sits on "VehicleManager" and holds the level's vehicles, Vehicle1 to Vehicle4. Only the one saved
/// as "SelectedBus" (1 to 4) is shown.
/// </summary>
public class MyVehicleManager : MonoBehaviour {

	public static GameObject selectedPlane;

	public GameObject[] Vehicles;

	// GamePlayScript reads selectedPlane in its Start, so it is set here.
	void Awake () {

		int selectedBus = PlayerPrefs.GetInt("SelectedBus", 1);

		for(int i = 0 ; i < Vehicles.Length ; i++){
			Vehicles[i].SetActive(i == selectedBus - 1);
		}

		selectedPlane = Vehicles[selectedBus - 1];
	}

	public void HidePlaneOnGameComplete(){

		selectedPlane.SetActive(false);
	}
}
