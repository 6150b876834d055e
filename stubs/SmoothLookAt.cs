// Stand-in for SmoothLookAt, the camera-follow script of Unity's standard assets; GamePlayScript only
// names it as a field type.
using UnityEngine;

public class SmoothLookAt : MonoBehaviour { }
