// Stand-in for Unity Ads (UnityEngine.Advertisements): there is no ad network here. A ready video shows,
// logs a line and reports the result; a test's own call can make it not ready or skipped.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// <summary>
		/// Whether a video is ready and how a shown one ends; only a test sets them.
		/// </summary>
		public static bool Ready = true;
		public static ShowResult Result = ShowResult.Finished;

		public static bool IsReady(string placementId) { return Ready; }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result = Ready ? Result : ShowResult.Failed;
			Debug.Log("[ad] video " + placementId + " " + result);
			if (showOptions != null && showOptions.resultCallback != null)
				showOptions.resultCallback(result);
		}

		static void ResetStandIn()
		{
			Ready = true;
			Result = ShowResult.Finished;
		}
	}
}
