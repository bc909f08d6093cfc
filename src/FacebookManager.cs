/*
 * Starts the Facebook SDK and reports app activation once it is ready. It sets Time.timeScale to 0
 * while the SDK hides the game and back to 1 when the game is shown.
 */
using UnityEngine;
using Facebook.Unity;

public class FacebookManager : MonoBehaviour {

	void Start () {
		if (!FB.IsInitialized) {
			FB.Init(InitCallback, OnHideUnity);
		} else {
			FB.ActivateApp();
		}
	}

	private void InitCallback () {
		if (FB.IsInitialized) {
			FB.ActivateApp();
		} else {
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}

	private void OnHideUnity (bool isGameShown) {
		if (!isGameShown) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}
}
