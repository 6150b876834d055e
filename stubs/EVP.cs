// Stand-in for the vehicle physics package (EVP): the car's controller and its input, as plain
// behaviours that can be switched on and off. No car physics runs here.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour { }

    public class VehicleStandardInput : MonoBehaviour { }
}
