// Stand-in for Unity Ads (UnityEngine.Advertisements): a rewarded video is always ready and always watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static void Show(string placementId, ShowOptions options)
		{
			Console.WriteLine("Rewarded video plays: " + placementId);
			options.resultCallback(ShowResult.Finished);
		}
	}
}
