/*
 * Keeps a spendable balance and a lifetime total as static fields, persisted under two PlayerPrefs
 * keys. Each public call first loads both values once per run, and every change writes the
 * affected keys straight back. Spending never takes the balance below zero.
 */
using UnityEngine;
using DallaVo;

namespace DallaVo
{
public static class CurrencyManager
{
	private static int currencyAmount = 0;
	private static bool retrievedCurrency = false;
	private static int accumulatedCurrencyAmount = 0;
	
	private static void GetCurrencyFromDataSource()
	{
		if (retrievedCurrency == false)
		{
			// PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts both amounts
			// at zero; negative stored values are raised to zero.
			currencyAmount = PlayerPrefs.GetInt("CurrencyManager_Currency");
			if (currencyAmount < 0) currencyAmount = 0;
			accumulatedCurrencyAmount = PlayerPrefs.GetInt("CurrencyManager_AccumulatedCurrency");
			if (accumulatedCurrencyAmount < 0) accumulatedCurrencyAmount = 0;
			retrievedCurrency = true;
		}
	}
	
	public static void AddCurrency(int currency)
	{
		GetCurrencyFromDataSource();
		currencyAmount += currency;
		accumulatedCurrencyAmount += currency;

		// The cap sits just below int.MaxValue (2,147,483,647), so totals clamp here.
		const int MAX_INT_AMOUNT = 2100000000;
		
		if (currencyAmount > MAX_INT_AMOUNT) currencyAmount = MAX_INT_AMOUNT;
		if (accumulatedCurrencyAmount > MAX_INT_AMOUNT) accumulatedCurrencyAmount = MAX_INT_AMOUNT;
		PlayerPrefs.SetInt("CurrencyManager_Currency", currencyAmount); // update the source
		PlayerPrefs.SetInt("CurrencyManager_AccumulatedCurrency", accumulatedCurrencyAmount); // update the source
	}
	
	public static void RemoveCurrency(int currency)
	{
		GetCurrencyFromDataSource();
		// A removal happens only when the balance covers it; e.g. with 50 held, removing 80
		// changes nothing. CanSpendCurrency applies the same test.
		if (currencyAmount - currency >= 0)
		{
			currencyAmount -= currency;
			PlayerPrefs.SetInt("CurrencyManager_Currency", currencyAmount); // update the source	
		}
	}
	
	public static int GetCurrency()
	{
		GetCurrencyFromDataSource();
		return currencyAmount; 
	}
	
	public static int GetAccumulatedCurrency()
	{
		GetCurrencyFromDataSource();
		return accumulatedCurrencyAmount; 
	}
	
	public static bool CanSpendCurrency(int currency) 
	{ 
		GetCurrencyFromDataSource();
		if (currencyAmount - currency >= 0)
			return true; 
		return false;
	}
	
	
}

}
