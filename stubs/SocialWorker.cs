// Stand-in for the SocialWorker plugin (the phone's share sheet): prints what would be shared.
using System;

namespace SWorker
{
	public static class SocialWorker
	{
		public static void CreateChooser(string message, string imagePath)
		{
			Console.WriteLine("Share: " + message + (string.IsNullOrEmpty(imagePath) ? "" : " [image " + imagePath + "]"));
		}
	}
}
