/*
 * GetString reads the key straight from PlayerPrefs, with the given default.
 */
using UnityEngine;

public static class SecurePlayerPrefs
{
	public static string GetString(string key, string defaultValue = "")
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}
}
