/*
 * Runs a one-hour score multiplier bonus whose state is kept entirely in PlayerPrefs, as an
 * expiration timestamp string and a count of remaining seconds. EnableBonus writes both values and
 * notifies listeners. RemainingBonusTime works out the live time left from the timestamp, but it
 * accepts that value only when it agrees with the stored seconds, which StoreRemainingBonusTime
 * refreshes on pause. A value that does not agree clears the bonus.
 */
using System;
using UnityEngine;

public static class BonusScoreController
{
	const float bonusScore = 2f;
	const int bonusDurationInSeconds = 60 * 60;								//	An hour duration for bonus score
	
	const string activeBonusExpirationKey =	"ActiveBonusExpiration";		
	const string remainingBonusTimeKey = "RemainingBonus";					
	
	public const float bonusMultiplier = bonusScore;
	
	public static Action bonusEnabled;										
	
	public static void EnableBonus()
	{
		// This stores 3599 seconds while the expiration lies 3601 seconds ahead. Right after
		// enabling, about 3601 seconds are left, which is within the stored value plus 3, so the
		// check passes.
		StoreRemainingBonusTime(bonusDurationInSeconds - 1);
		// The timestamp round-trips through DateTime.ToString and DateTime.Parse using the current
		// culture.
		PlayerPrefs.SetString(activeBonusExpirationKey, (DateTime.Now + BonusTimeSpan).ToString());
		
		if(bonusEnabled != null)
		{
			bonusEnabled();
		}
	}
	
	public static TimeSpan BonusTimeSpan
	{
		get
		{
			var timeSpan = new TimeSpan(0,0,bonusDurationInSeconds + 1);						// adding a second for the initial display once its enabled
			return timeSpan;
		}
	}
	
	public static DateTime BonusExpirationTime
	{
		get
		{
			DateTime returnValue = DateTime.MinValue;
			string bonusTimeAsString = PlayerPrefs.GetString(activeBonusExpirationKey);
			
			bool hasActiveBonus  = !string.IsNullOrEmpty(bonusTimeAsString);
			if(hasActiveBonus)
			{
				returnValue = DateTime.Parse(bonusTimeAsString);				
			}

			return returnValue;
		}
	}
	
	public static TimeSpan StoredRemainingBonusTime
	{
		get
		{	
			TimeSpan timeSpan = new TimeSpan(0,0,PlayerPrefs.GetInt(remainingBonusTimeKey));
			return timeSpan;
		}
	}
	
	public static TimeSpan RemainingBonusTime
	{
		get
		{	
			var returnTimeSpan = new TimeSpan();

			if(BonusExpirationTime > DateTime.Now )
			{
				TimeSpan timeLeft = BonusExpirationTime - DateTime.Now;
				if(CheckTimeIsValidRemainingAmount(timeLeft))
				{
					returnTimeSpan = timeLeft;
				}
			}

			return returnTimeSpan;
		}
	}
	
	public static bool HasRemainingBonusTime
	{
		get
		{
			return (RemainingBonusTime.Ticks > 0);
		}
	}

	private static bool CheckTimeIsValidRemainingAmount(TimeSpan timeSpan)
	{
		// The check rejects more than 3601 seconds left, or more than 3 seconds above the last
		// stored amount; with 100 stored, 104 fails and 103 passes. On failure the stored seconds
		// are zeroed and the expiration moves to now, so later reads return zero.
		bool returnValue = !(timeSpan.TotalSeconds > bonusDurationInSeconds + 1
							   || timeSpan.TotalSeconds > StoredRemainingBonusTime.TotalSeconds + 3);	
									  														//	Allow 3 seconds to drift between game sessions
		if(!returnValue)
		{
            // if there's an issue, just clear the stored data from PlayerPrefs
			ResetAllStoredTimerValues();
			PlayerPrefs.SetString(activeBonusExpirationKey, DateTime.Now.ToString());
		}
		return returnValue;
	}

    private static void ResetAllStoredTimerValues()
    {
        StoreRemainingBonusTime(0);
    }
	
	public static void StoreRemainingBonusTime()
	{
		StoreRemainingBonusTime((int)RemainingBonusTime.TotalSeconds);
	}
	
	static void StoreRemainingBonusTime(int remainingTime)
	{
		PlayerPrefs.SetInt(remainingBonusTimeKey, remainingTime);
	}
}
