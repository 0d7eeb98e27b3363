using UnityEngine;

/// <summary>
/// This class wraps SetA-style methods for the PlayerPrefs class and adds a hashing protocol to hash them.
/// Super useful for mitigating malicious use of the cloud.
/// </summary>
public static class SecurePrefs
{
	/// <summary>
	/// This is the suffix given to all hashing PlayerPrefs keys
	/// </summary>
	private const string hashKeySuffix = "SHAsh";

	/// <summary>
	/// Wraps the PlayerPref SetString function and adds hashing. Use this instead!!!
	/// </summary>
	public static void SetString( string prefsKey, string prefString )
	{
		// The value is written first and its hash under key + suffix second. Both must stay paired
		// for GetString to accept the value.
		PlayerPrefs.SetString( prefsKey, prefString );
		PlayerPrefs.SetString( prefsKey + hashKeySuffix, Hasher.HashPrefs( prefString ) );
	}

	/// <summary>
	/// Wraps the PlayerPref GetString function and adds hashing. Use this instead!!!
	/// This function will delete a matching hash key and string key if the data is tampered with
	/// This version will return the value specified in defaultValue if the key doesn't exist
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="prefsKey">Prefs key.</param>
	public static string GetString( string prefsKey, string defaultValue )
	{
		// Only the value key is checked here. A present value with a bad or missing hash still
		// throws from GetString.
		return PlayerPrefs.HasKey( prefsKey ) ? GetString(prefsKey) : defaultValue;
	}

	/// <summary>
	/// Wraps the PlayerPref GetString function and adds hashing. Use this instead!!!
	/// This version of the function will return string.Empty if the key doesn't exist.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="prefsKey">Prefs key.</param>
	public static string GetString( string prefsKey )
	{
		string prefString = PlayerPrefs.GetString(prefsKey);

		// An empty or missing value skips the hash check and returns string.Empty.
		if( prefString!=string.Empty )
		{
			if( !PlayerPrefs.HasKey(prefsKey+hashKeySuffix) || !Hasher.IsPrefHashOf(prefString,PlayerPrefs.GetString(prefsKey+hashKeySuffix)) )
			{
				// Both keys are removed before throwing, so the next read finds no key and the
				// defaultValue overload returns its default.
				DeleteKey( prefsKey );
				DeleteKey( prefsKey + hashKeySuffix );
				throw new System.Exception("Malformed data");
			}
		}

		return prefString;
	}
	
	/// <summary>
	/// Deletes the key specified, and its matching hash key if it exists.
	/// </summary>
	/// <param name="prefsKey">Prefs key.</param>
	public static void DeleteKey( string prefsKey )
	{
		// Each key is checked on its own, so a value without a hash, or a hash without a value, is
		// still removed.
		if( PlayerPrefs.HasKey(prefsKey) )
		{
			PlayerPrefs.DeleteKey( prefsKey );
		}

		if( PlayerPrefs.HasKey(prefsKey+hashKeySuffix) )
		{
			PlayerPrefs.DeleteKey( prefsKey+hashKeySuffix );
		}
	}
}
