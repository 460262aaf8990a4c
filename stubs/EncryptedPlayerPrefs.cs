// Replacement of the community script EncryptedPlayerPrefs (not the original): ints are kept in
// PlayerPrefs beside a check value made with the keys, so an edited value reads as the default.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public static string[] keys;

	public static int GetInt(string key, int defaultValue)
	{
		string value = PlayerPrefs.GetString(key);
		if (!PlayerPrefs.HasKey(key) || PlayerPrefs.GetString(key + "_check") != Check(key, value)) return defaultValue;
		return int.TryParse(value, out int result) ? result : defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetString(key, value.ToString());
		PlayerPrefs.SetString(key + "_check", Check(key, value.ToString()));
	}

	static string Check(string key, string value)
	{
		byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(key + "\n" + value + "\n" + string.Join("\n", keys ?? new string[0])));
		return Convert.ToHexString(hash);
	}
}
