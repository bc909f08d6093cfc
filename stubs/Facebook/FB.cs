// Stand-in for the Facebook SDK (Facebook.Unity): Init initialises at once and calls back, ActivateApp
// logs a line. There is no Facebook here; HideGame plays the SDK covering and uncovering the game.
namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public interface IResult
	{
	}

	public static class FB
	{
		static HideUnityDelegate onHideUnity;

		public static bool IsInitialized { get; private set; }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			FB.onHideUnity = onHideUnity;
			IsInitialized = true;
			UnityEngine.Debug.Log("[Facebook] initialised");
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void ActivateApp() { UnityEngine.Debug.Log("[Facebook] app activated"); }

		/// <summary>
		/// The SDK's own screen hides the game (false) or gives it back (true).
		/// </summary>
		public static void HideGame(bool isGameShown)
		{
			if (onHideUnity != null)
				onHideUnity(isGameShown);
		}

		static void ResetStandIn()
		{
			IsInitialized = false;
			onHideUnity = null;
		}
	}
}
