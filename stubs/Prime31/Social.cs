// Stand-in for the Prime31 Facebook and Twitter Android plugins: login opens a session and raises the
// login event; a share or status post is printed and raises the success event (a share also its dialog's result URL and completion).
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class P31Error
	{
		public string message;
	}

	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action<P31Error> loginFailedEvent;
		public static event Action<string> shareDialogSucceededEvent;
		public static event Action<P31Error> shareDialogFailedEvent;
		public static event Action<object> graphRequestCompletedEvent;
		public static event Action<string> dialogCompletedWithUrlEvent;
		public static event Action dialogCompletedEvent;

		internal static void RaiseSessionOpened() { if (sessionOpenedEvent != null) sessionOpenedEvent(); }
		// The share dialog reports its result URL, then its completion, beside the share's success.
		internal static void RaiseShareSucceeded(string postId)
		{
			if (dialogCompletedWithUrlEvent != null) dialogCompletedWithUrlEvent("fbconnect://success?post_id=" + postId);
			if (dialogCompletedEvent != null) dialogCompletedEvent();
			if (shareDialogSucceededEvent != null) shareDialogSucceededEvent(postId);
		}
	}

	public static class FacebookAndroid
	{
		static bool session;
		static int posts;

		/// <summary>
		/// An empty body sets nothing up, unlike the plugin, which initializes the Facebook SDK
		/// here.
		/// </summary>
		public static void init(bool printDebugOutput) { }

		public static bool isSessionValid() { return session; }

		/// <summary>
		/// Opens a session at once with no login screen, so loginFailedEvent is never raised in
		/// this stub.
		/// </summary>
		public static void login()
		{
			session = true;
			Console.WriteLine("Facebook: session opened");
			FacebookManager.RaiseSessionOpened();
		}

		public static void showFacebookShareDialog(Dictionary<string, object> parameters)
		{
			Console.WriteLine("Facebook share:");
			foreach (KeyValuePair<string, object> p in parameters)
				Console.WriteLine("  " + p.Key + ": " + p.Value);
			FacebookManager.RaiseShareSucceeded("post" + (++posts));
		}
	}

	public static class TwitterManager
	{
		public static event Action<string> loginSucceededEvent;
		public static event Action<string> loginFailedEvent;
		public static event Action<object> requestDidFinishEvent;
		public static event Action<string> requestDidFailEvent;

		internal static void RaiseLoginSucceeded(string user) { if (loginSucceededEvent != null) loginSucceededEvent(user); }
		internal static void RaiseRequestDidFinish(object result) { if (requestDidFinishEvent != null) requestDidFinishEvent(result); }
	}

	public static class TwitterAndroid
	{
		static bool loggedIn;

		/// <summary>
		/// An empty body: keys and callback scheme are ignored, unlike the plugin, which configures
		/// Twitter with them.
		/// </summary>
		public static void init(string consumerKey, string consumerSecret, string callbackUrlScheme) { }

		public static bool isLoggedIn() { return loggedIn; }

		/// <summary>
		/// Logs in at once without showing any dialog, and loginFailedEvent is never raised.
		/// </summary>
		public static void showLoginDialog(bool useExternalBrowser)
		{
			loggedIn = true;
			Console.WriteLine("Twitter: logged in");
			TwitterManager.RaiseLoginSucceeded(string.Empty);
		}

		public static void postStatusUpdate(string status)
		{
			Console.WriteLine("Twitter status: " + status);
			TwitterManager.RaiseRequestDidFinish(status);
		}
	}
}
