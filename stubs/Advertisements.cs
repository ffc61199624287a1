// Stand-in for Unity Ads (UnityEngine.Advertisements, the Unity Ads 2 SDK), a service that can't be had here.
// Like the SDK's editor placeholder it shows nothing and reports every video as watched to the end.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		public static bool isInitialized { get; private set; }

		public static void Initialize (string gameId) {
			isInitialized = true;
		}

		public static bool IsReady (string placementId) {
			return isInitialized;
		}

		public static void Show (string placementId, ShowOptions options) {
			options.resultCallback (ShowResult.Finished);
		}
	}
}
