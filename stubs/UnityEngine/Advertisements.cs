// Stand-in for Unity's ad service (UnityEngine.Advertisements): no ad network is reachable here,
// so ads are never supported nor ready, and a shown ad reports that it failed.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isSupported => false;

		public static bool IsReady()
		{
			return false;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			options?.resultCallback?.Invoke(ShowResult.Failed);
		}
	}
}
