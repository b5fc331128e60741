using UnityEngine;

/// <summary>
/// The game's preference store, kept in PlayerPrefs as plain keys and values. A key that was never
/// set reads 0.
/// </summary>
public static class SPlayerPrefs
{
	/// <summary>
	/// Every script calls this before it reads a preference. The values are kept as plain
	/// PlayerPrefs, which read their file on first use, so there is nothing more to ready.
	/// </summary>
	public static void Init()
	{
	}

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
}
