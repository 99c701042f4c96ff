// Stand-in for Unity's ad service: a rewarded video "plays" and reports that it was watched to the end.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static void Show (string placementId, ShowOptions options) {
			Motore.Uscita.WriteLine ("ad video " + placementId + " plays to the end");
			options.resultCallback (ShowResult.Finished);
		}
	}
}
