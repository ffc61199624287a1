// Stand-in for Unity's WWW and WWWForm: real HTTP through HttpClient on a background task.
// EVTEDOR_SERVER (e.g. http://127.0.0.1:8765), when set, replaces the scheme, host and port of every URL.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWWForm {
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW : CustomYieldInstruction, IDisposable {
		static HttpClient client = new HttpClient();
		Task task;
		HttpRequestMessage request;
		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
		public bool isDone { get { return task.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }

		public WWW(string url, WWWForm form) {
			this.url = url;
			string server = Environment.GetEnvironmentVariable("EVTEDOR_SERVER");
			if (!string.IsNullOrEmpty(server)) url = server.TrimEnd('/') + new Uri(url).PathAndQuery;
			request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
			task = Task.Run(async () => {
				try {
					var response = await client.SendAsync(request);
					bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				} catch (Exception e) { error = e.Message; }
			});
		}
		public void Dispose() { request.Dispose(); }
	}
}
