using UnityEngine;

/// <summary>
/// Camera behaviour that follows the car from behind; SwitchCam swaps it with CameraFollowCockpit.
/// </summary>
public class CameraFollow : MonoBehaviour {
}
