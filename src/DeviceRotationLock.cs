/*
 * At start, a screen taller than it is wide turns off both landscape autorotations and forces
 * portrait. A wider or square screen is left as it is.
 */
using UnityEngine;

public class DeviceRotationLock : MonoBehaviour {

	void Start () {
		if(Screen.width < Screen.height) {
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			Screen.orientation = ScreenOrientation.Portrait;
		}

	}
}
