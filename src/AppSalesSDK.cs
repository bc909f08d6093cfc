/*
 * Bridges to an Android Java class. Start stores this component as the static Instance, keeps it
 * across scene loads and calls the Java start method. Each later resume sends a session hint, and
 * two getters return a push token and a device id. On any platform other than Android every Java
 * call is skipped, and the getters return null.
 */
using UnityEngine;

public class AppSalesSDK : MonoBehaviour
{
	public static AppSalesSDK Instance;

	private bool startCalled = false;

	private int AppKey = 0;

	void Start ()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
		StartAppsalesSDK();
		startCalled = true;
	}
	
	private void OnDestroy ()
	{
		Instance = null;
	}

	/// <summary>
	/// A resume (pauseStatus false) sends a session hint only after Start has run, so a pause event
	/// that arrives before Start sends nothing.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus) {
		if (!startCalled) {
			return;
		}
		if (!pauseStatus) {
			HintSession();
		}
	}

	void StartAppsalesSDK ()
	{
		if (Application.platform != RuntimePlatform.Android)
			return;
		using (var AGCS2Unity = new AndroidJavaClass("com.appgeneration.agcs2.unity.AGCS2Unity"))
		{
			AGCS2Unity.CallStatic("start", AppKey, "SENDER_ID_PLACEHOLDER");
		}
	}

	void HintSession ()
	{
		if (Application.platform != RuntimePlatform.Android)
			return;
		using (var AGCS2Unity = new AndroidJavaClass("com.appgeneration.agcs2.unity.AGCS2Unity"))
		{
			AGCS2Unity.CallStatic("hintSession");
		}
	}

	public string GetPushToken() {
		if (Application.platform != RuntimePlatform.Android) {
			return null;
		}
		using (var AGCS2Unity = new AndroidJavaClass("com.appgeneration.agcs2.unity.AGCS2Unity"))
		{
			return AGCS2Unity.CallStatic<string>("getPushToken");
		}
	}

	public string GetOpenUDID()
	{
		if (Application.platform != RuntimePlatform.Android) {
			return null;
		}
		using (var AGCS2Unity = new AndroidJavaClass("com.appgeneration.agcs2.unity.AGCS2Unity"))
		{
			return AGCS2Unity.CallStatic<string>("getOpenUDID");
		}
	}
}
