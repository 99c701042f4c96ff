// Stand-in for the Unity engine's WWW: a real HTTP GET, done by the time the coroutine yields it.
using System;
using System.Net.Http;

namespace UnityEngine {
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };
		public string text { get; }
		public string error { get; }

		public WWW (string url) {
			try {
				HttpResponseMessage r = client.GetAsync (url).GetAwaiter ().GetResult ();
				text = r.Content.ReadAsStringAsync ().GetAwaiter ().GetResult ();
				if (!r.IsSuccessStatusCode) {error = (int)r.StatusCode + " " + r.ReasonPhrase;}
			} catch (Exception e) {
				error = e.GetBaseException ().Message;
			}
		}
	}
}
