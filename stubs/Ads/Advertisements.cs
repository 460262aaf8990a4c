// Stand-in for Unity Ads (UnityEngine.Advertisements), not the SDK: no ad is ever ready unless a
// test's own call sets Fill, which also says how the viewer ends the rewarded video.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		/// <summary>Tests only: the result of the next ads shown; null means no ad is filled.</summary>
		public static ShowResult? Fill;

		public static bool IsReady(string placementId) => Fill != null;

		public static void Show(string placementId, ShowOptions options)
		{
			if (Fill != null) options?.resultCallback?.Invoke(Fill.Value);
		}
	}
}
