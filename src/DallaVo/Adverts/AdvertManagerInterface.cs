/*
 * Contract for an advert service, which is initialised with an app id and optional token, requests
 * adverts by AdType, then displays them, and reports virtual currency rewards through two settable
 * callbacks.
 */
using System;

namespace DallaVo.Adverts {
	public interface AdvertManagerInterface {
		void Initialise(string appId, string securityToken = "");
		
		bool HasAdOfType(AdType adType);
		
		/// <summary>
		/// Both request and display report the outcome through callbacks: one for success and one
		/// that takes an error string.
		/// </summary>
		void RequestAd(AdType adType, System.Action complete, System.Action<string> failed);
		void DisplayAd(AdType adType, Action adComplete, System.Action<string> completionError);
		
		System.Action<global::VirtualCurrencyReward> VirtualCurrencyReceivedEvent { get; set; }
		System.Action<string> VirtualCurrencyReceiveFailedEvent { get; set; }
	}
}
