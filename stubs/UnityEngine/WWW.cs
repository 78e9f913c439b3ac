// Stand-in for Unity's WWW and WWWForm: real HTTP requests (GET, or POST of a form) that a
// coroutine waits for by yielding the WWW.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}

	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient();
		static int pending;
		volatile bool done;

		internal static int inFlight => Volatile.Read(ref pending);

		public string text { get; private set; } = string.Empty;
		/// <summary>Null on success, else the HTTP status ("404 Not Found") or the failure.</summary>
		public string error { get; private set; }
		public bool isDone => done;
		public override bool keepWaiting => !done;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			Interlocked.Increment(ref pending);
			Task.Run(() => Send(url, form));
		}

		async Task Send(string url, WWWForm form)
		{
			try {
				HttpResponseMessage response = form == null
					? await client.GetAsync(url)
					: await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) {
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.Message;
			} finally {
				done = true;
				Interlocked.Decrement(ref pending);
			}
		}
	}
}
