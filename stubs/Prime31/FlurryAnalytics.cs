// Stand-in for the Prime31 Flurry analytics plugin: sessions and events are printed.
using System;
using System.Collections.Generic;

namespace Prime31
{
	/// <summary>
	/// The API key and crash-reporting flag go unused here, where the plugin hands them to Flurry.
	/// </summary>
	public static class FlurryAnalytics
	{
		public static void startSession(string apiKey, bool enableCrashReporting = true)
		{
			Console.WriteLine("Flurry: session started");
		}

		public static void onEndSession()
		{
			Console.WriteLine("Flurry: session ended");
		}

		public static void logEvent(string eventName)
		{
			Console.WriteLine("Flurry event: " + eventName);
		}

		public static void logEvent(string eventName, Dictionary<string, string> parameters)
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> p in parameters)
				pairs.Add(p.Key + "=" + p.Value);
			Console.WriteLine("Flurry event: " + eventName + " (" + string.Join(", ", pairs) + ")");
		}
	}
}
