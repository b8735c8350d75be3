using UnityEngine;

/// <summary>
/// Camera behaviour that views the road from the cockpit; SwitchCam swaps it with CameraFollow.
/// </summary>
public class CameraFollowCockpit : MonoBehaviour {
}
