/*
 * Keeps the player's spendable balance and a lifetime total in PlayerPrefs. Both are read once
 * into static fields and written back after each change. Every public method calls the loader
 * first, so no setup call is needed.
 */
using UnityEngine;

namespace DallaVo{
public static class CurrencyManager {
	private static int currencyAmount;
	private static bool retrievedCurrency;
	private static int accumulatedCurrencyAmount=0;
		
	//Data Access methods
	private static void GetCurrencyFromDataSource() {
		// The flag makes this a one-time load, so PlayerPrefs edits made after it are not seen
		// here.
		if (!retrievedCurrency) {
			currencyAmount = PlayerPrefs.GetInt ("CurrencyManager_Currency");
			if(currencyAmount<0)
			{
				currencyAmount=0;
			}
			accumulatedCurrencyAmount = PlayerPrefs.GetInt ("CurrencyManager_AccumulatedCurrency");
			if(accumulatedCurrencyAmount<0)
			{
				accumulatedCurrencyAmount=0;
			}
			retrievedCurrency = true;
		}
	}
	
	//Currency Functions
	public static void AddCurrency(int currency) {
		GetCurrencyFromDataSource ();
		currencyAmount += currency;
		accumulatedCurrencyAmount +=currency;
		// Both values are clamped to 2,100,000,000; only adding raises the lifetime total, and
		// spending never lowers it.
		int maxCurrency = 2100000000;
		if (currencyAmount > maxCurrency) {
			currencyAmount = maxCurrency;
		}
		if(accumulatedCurrencyAmount > maxCurrency)
		{
			accumulatedCurrencyAmount=maxCurrency;
		}
		PlayerPrefs.SetInt("CurrencyManager_Currency", currencyAmount);	
		PlayerPrefs.SetInt("CurrencyManager_AccumulatedCurrency", accumulatedCurrencyAmount);
	}
	
	public static void RemoveCurrency(int currency) {
		GetCurrencyFromDataSource ();
		// A removal larger than the balance is ignored: with 50 held, removing 80 changes nothing.
		if (currencyAmount - currency >= 0) {
			currencyAmount -= currency;
			PlayerPrefs.SetInt("CurrencyManager_Currency", currencyAmount);	
		}
		return;
	}
	
	public static int GetCurrency() {
		GetCurrencyFromDataSource ();
		return currencyAmount;
	}
	
	public static int GetAccumulatedCurrency() {
		GetCurrencyFromDataSource ();
		return accumulatedCurrencyAmount;
	}
	
	public static bool CanSpendCurrency(int currency) {
		GetCurrencyFromDataSource ();
		if (currencyAmount - currency >= 0) {
			return true;
		}
		return false;
		}
	}
}
