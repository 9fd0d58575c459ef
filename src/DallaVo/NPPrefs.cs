/*
 * Static wrappers over PlayerPrefs that also store bools as int keys.
 */
using UnityEngine;
using System;

namespace DallaVo{
public class NPPrefs : UnityEngine.Object {
	public NPPrefs()
	{
	}
	
	public static bool GetBool(string key)
	{
		// Any stored value above zero reads as true, so negatives read false; a missing key reads
		// 0, which is also false.
		return (PlayerPrefs.GetInt(key) > 0 ? true : false);
	}

	public static void SetBool(string key, bool value)
	{
		// True is saved as 1 and false as 0.
		int i = value ? 1 : 0;
		PlayerPrefs.SetInt(key, i);
	}
	
	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt (key, value);
	}

	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
}
}
