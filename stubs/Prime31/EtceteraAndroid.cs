// Stand-in for the Prime31 Etcetera Android plugin: alerts are printed and stay open until the host
// answers one by button title (AnswerAlert); email composers are printed.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class EtceteraAndroidManager
	{
		public static event Action<string> alertButtonClickedEvent;

		internal static void RaiseAlertButtonClicked(string title) { if (alertButtonClickedEvent != null) alertButtonClickedEvent(title); }
	}

	public static class EtceteraAndroid
	{
		class Alert { public string title, message; public string[] buttons; }

		// Open alerts, the newest (the one on top) last.
		static readonly List<Alert> open = new List<Alert>();
		static Alert Top { get { return open.Count > 0 ? open[open.Count - 1] : null; } }

		public static string OpenAlertTitle { get { return Top == null ? null : Top.title; } }
		public static string OpenAlertMessage { get { return Top == null ? null : Top.message; } }
		public static string[] OpenAlertButtons { get { return Top == null ? new string[0] : Top.buttons; } }

		public static void showAlert(string title, string message, string positiveButton)
		{
			Show(title, message, positiveButton);
		}

		public static void showAlert(string title, string message, string positiveButton, string negativeButton)
		{
			Show(title, message, positiveButton, negativeButton);
		}

		static void Show(string title, string message, params string[] buttons)
		{
			open.Add(new Alert { title = title, message = message, buttons = buttons });
			Console.WriteLine("Alert: " + title + " - " + message + " [" + string.Join("] [", buttons) + "]");
		}

		// Host side: taps the button with this title on the open alert; false when it has no such button.
		public static bool AnswerAlert(string buttonTitle)
		{
			Alert top = Top;
			if (top == null || Array.IndexOf(top.buttons, buttonTitle) < 0)
				return false;
			open.Remove(top);
			EtceteraAndroidManager.RaiseAlertButtonClicked(buttonTitle);
			return true;
		}

		public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
		{
			Console.WriteLine("Email to " + toAddress + ": " + subject + "\n" + text);
		}
	}
}
