// Stand-in for the Fyber ad SDK: Start gives settings; a request answers with an ad of that kind
// through the callback given; starting an ad prints it and reports it finished and closed.
using System;

namespace FyberPlugin
{
	public class Fyber
	{
		internal static bool started;
		string appId;

		public static Fyber With(string appId) { return new Fyber { appId = appId }; }

		/// <summary>
		/// The security token is ignored in this stub, unlike the real SDK, which uses it.
		/// </summary>
		public Fyber WithSecurityToken(string securityToken) { return this; }

		public Settings Start()
		{
			started = true;
			Console.WriteLine("Fyber started for " + appId);
			return new Settings();
		}
	}

	public class Settings
	{
		public bool NotifyOnReward = true;

		public Settings NotifyUserOnReward(bool notify) { NotifyOnReward = notify; return this; }
	}

	public enum AdFormat { Interstitial, RewardedVideo, OfferWall }

	public interface RequestCallback
	{
		void OnAdAvailable(Ad ad);
		void OnRequestError(string message);
	}

	public interface AdCallback
	{
		void OnAdFinished(Ad ad);
		void OnAdError(Ad ad, string message);
		void OnAdClosed(Ad ad);
	}

	public class Ad
	{
		public readonly AdFormat Format;
		AdCallback callback;

		public Ad(AdFormat format) { Format = format; }

		public Ad WithCallback(AdCallback cb) { callback = cb; return this; }

		public void Start()
		{
			Console.WriteLine("Ad shown: " + Format);
			if (callback == null)
				return;
			// The ad's own screen sends the app to the background; it comes back and reports on the next frame.
			UnityEngine.Engine.Broadcast("OnApplicationPause", true);
			UnityEngine.Engine.later.Add(() => { UnityEngine.Engine.Broadcast("OnApplicationPause", false); callback.OnAdFinished(this); callback.OnAdClosed(this); });
		}
	}

	public abstract class Requester<T> where T : Requester<T>, new()
	{
		RequestCallback callback;

		protected abstract AdFormat Format { get; }

		public static T Create() { return new T(); }

		public T WithCallback(RequestCallback cb) { callback = cb; return (T)this; }

		public void Request()
		{
			if (callback == null)
				return;
			// The answer comes synchronously inside Request, whereas the real SDK answers later,
			// once an ad has been fetched.
			if (Fyber.started)
				callback.OnAdAvailable(new Ad(Format));
			else
				callback.OnRequestError("Fyber was not started");
		}
	}

	public class InterstitialRequester : Requester<InterstitialRequester>
	{
		protected override AdFormat Format { get { return AdFormat.Interstitial; } }
	}

	public class OfferWallRequester : Requester<OfferWallRequester>
	{
		protected override AdFormat Format { get { return AdFormat.OfferWall; } }
	}

	public class RewardedVideoRequester : Requester<RewardedVideoRequester>
	{
		protected override AdFormat Format { get { return AdFormat.RewardedVideo; } }

		public RewardedVideoRequester NotifyUserOnCompletion(bool notify) { return this; }

		public RewardedVideoRequester WithVirtualCurrencyRequester(VirtualCurrencyRequester requester) { return this; }
	}

	public class VirtualCurrencyRequester
	{
		public static VirtualCurrencyRequester Create() { return new VirtualCurrencyRequester(); }

		public VirtualCurrencyRequester NotifyUserOnReward(bool notify) { return this; }
	}

	public class VirtualCurrencyResponse
	{
		public double DeltaOfCoins;
		public string LatestTransactionId;
		public string CurrencyId;
		public string CurrencyName;
	}

	public class VirtualCurrencyErrorResponse
	{
		public string Message;
	}

	public static class FyberCallback
	{
		/// <summary>
		/// These events are never raised in this stub, so no virtual currency reward arrives; the
		/// real SDK raises them after a currency request.
		/// </summary>
		public static event Action<VirtualCurrencyResponse> VirtualCurrencySuccess;
		public static event Action<VirtualCurrencyErrorResponse> VirtualCurrencyError;
	}
}
