/*
 * Switches the assigned Car between physics driving and scripted flight: plane mode makes its
 * Rigidbody kinematic, swaps VehicleController for MoveCarScript and disables VehicleStandardInput
 * on "VehicleManager"; car mode reverses each step.
 */
using UnityEngine;
using EVP;
public class CarToPlaneScript : MonoBehaviour
{

    public GameObject Car;



    public void SwitchToPlane()
    {
        Car.GetComponent<Rigidbody>().isKinematic = true;
        Car.GetComponent<VehicleController>().enabled = false;
        Car.GetComponent<MoveCarScript>().enabled = true;
        GameObject.Find("VehicleManager").GetComponent<VehicleStandardInput>().enabled = false;
    }

    public void SwitchToCar()
    {
        Car.GetComponent<MoveCarScript>().enabled = false;
        Car.GetComponent<Rigidbody>().isKinematic = false;
        Car.GetComponent<VehicleController>().enabled = true;
        GameObject.Find("VehicleManager").GetComponent<VehicleStandardInput>().enabled = true;
    }
}
