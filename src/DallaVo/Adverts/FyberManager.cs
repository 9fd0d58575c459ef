/*
 * Wraps the Fyber plugin behind AdvertManagerInterface and holds at most one loaded ad per AdType.
 * Initialise must run first: it starts the SDK, fills the ad dictionary with an empty slot for
 * every AdType and subscribes the currency handlers. RequestAd loads an ad into its slot and then
 * calls back. DisplayAd plays the stored ad and empties the slot when the ad closes, so each
 * showing needs a new request. Currency results from the SDK are turned into VirtualCurrencyReward
 * objects for the public event.
 */
using System;
using System.Collections.Generic;
using FyberPlugin;
using DallaVo;
using UnityEngine;

namespace DallaVo.Adverts
{
	public class FyberManager : AdvertManagerInterface
	{
		string appId;
		/// <summary>
		/// Keyed by every AdType value; a null entry means no ad is ready, which is what
		/// HasAdOfType reports.
		/// </summary>
		Dictionary<AdType, Ad> storedAds;
		
		public Action<VirtualCurrencyReward> VirtualCurrencyReceivedEvent { get; set; }
		public Action<string> VirtualCurrencyReceiveFailedEvent { get; set; }
		
		public void Initialise(string initAppId, string securityToken = "")
		{
			appId = initAppId;
			Settings fyberSettings = Fyber.With(appId).WithSecurityToken(securityToken).Start();
			// Turns off the SDK's own reward notice to the user.
			fyberSettings.NotifyUserOnReward(false);
			
			storedAds = new Dictionary<AdType, Ad>();
			foreach (AdType adType in Enum.GetValues(typeof(AdType)))
				storedAds.Add(adType, null);
			
			FyberCallback.VirtualCurrencySuccess += OnCurrencyResponse;
			FyberCallback.VirtualCurrencyError += OnCurrencyErrorResponse;
		}
        #region Virtual Currency Response; Success and Fail
        private void OnCurrencyResponse(VirtualCurrencyResponse response)
        {
        	Debug.Log("**************************************************************************************");
             Debug.Log("Virtual currency response");
            Debug.Log("Coins delta: " + response.DeltaOfCoins);
            Debug.Log("Transaction Id: " + response.LatestTransactionId);
            Debug.Log("**************************************************************************************");
            
            // With no subscriber the response is only logged; otherwise the coin delta is cast to
            // int for the reward.
            if(VirtualCurrencyReceivedEvent != null)
            {
            	VirtualCurrencyReward reward = new VirtualCurrencyReward(response.CurrencyId, response.CurrencyName, response.LatestTransactionId, (int)response.DeltaOfCoins);
            	VirtualCurrencyReceivedEvent(reward);
            }
            
        }

        private void OnCurrencyErrorResponse(VirtualCurrencyErrorResponse vcsError)
        {
        	if(VirtualCurrencyReceiveFailedEvent != null)
            {
            	VirtualCurrencyReceiveFailedEvent(vcsError.Message);
            }
        }
        #endregion
		public void RequestAd(AdType adType, Action complete, Action<string> failed)
		{
			// AdType values with no case here are ignored, and neither callback runs.
			switch(adType)
			{
				case AdType.Interstitial:
					RequestInterstitial(complete, failed);
					break;
				case AdType.OfferWall:
					RequestOfferWall(complete, failed);
					break;
				case AdType.VideoReward:
					RequestRewardedVideo(complete, failed);
					break;
			}
		}
		
		void RequestInterstitial(Action complete, Action<string> failed)
		{
            // On success the loaded ad replaces whatever was in the slot before complete runs, so
            // complete and, for this type, failed must not be null.
            Action<Ad> success = delegate(Ad ad)
            {
                storedAds[AdType.Interstitial] = ad;
                complete();
            };

            Action<string> error = delegate(string reason)
            {
                failed(reason);
            };
            
            FyberCallbackClasses.FyberRequestCallback cb = new FyberCallbackClasses.FyberRequestCallback(success, error);

            InterstitialRequester.Create().WithCallback(cb).Request();
		}
		
		void RequestRewardedVideo(Action complete, Action<string> failed)
		{
			Action<Ad> success = delegate(Ad ad)
            {
                storedAds[AdType.VideoReward] = ad;
                complete();
            };

            Action<string> error = delegate(string reason)
            {
            	// This is the only request type that accepts a null failed callback.
            	if(failed != null)
            		failed(reason);
            };

 			// The currency requester goes along with the video request, with user notification
 			// turned off.
 			VirtualCurrencyRequester vcsRequester = VirtualCurrencyRequester.Create().NotifyUserOnReward(false);
			
			FyberCallbackClasses.FyberRequestCallback cb = new FyberCallbackClasses.FyberRequestCallback(success, error);
			
            RewardedVideoRequester.Create().WithCallback(cb).NotifyUserOnCompletion(false).WithVirtualCurrencyRequester(vcsRequester).Request();
		}
		
		void RequestOfferWall(Action complete, Action<string> failed)
		{
			Action<Ad> success = delegate(Ad ad)
            {
                storedAds[AdType.OfferWall] = ad;
                complete();
            };

            Action<string> error = delegate(string reason)
            {
                failed(reason);
            };
            
            FyberCallbackClasses.FyberRequestCallback cb = new FyberCallbackClasses.FyberRequestCallback(success, error);

            OfferWallRequester.Create().WithCallback(cb).Request();
		}
		
		public void DisplayAd(AdType adType, Action adComplete, Action<string> completionError)
		{
			// Call HasAdOfType first, because an empty slot holds null and Start would then be
			// called on it.
			Ad storedAd = storedAds[adType];
			
			// Clearing the slot when the ad closes makes HasAdOfType return false until the next
			// successful request.
			Action adClosed = delegate
            {
                storedAds[adType] = null;
            };
            
            FyberCallbackClasses.FyberAdCallback cb = new FyberCallbackClasses.FyberAdCallback(adClosed, adComplete, completionError);

            storedAd.WithCallback(cb).Start();
		}
		
		public bool HasAdOfType(AdType adType)
		{
			return storedAds[adType] != null;
		}
	}
}
