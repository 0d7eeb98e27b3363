/*
 * Gates a rating prompt on a launch countdown stored in PlayerPrefs. Init lowers the stored count
 * once per launch until it reaches zero, and then marks the prompt eligible. TryShowing prompts at
 * most once per session, only after a game, and writes 0 back.
 */
using UnityEngine;

public static class RatingManager
{
	private const string prefsKey = "Rate";

	private static bool hasLaunchedEnoughTimes = false;
	public static bool hasPlayedAGame = false;

	private static bool hasRatedThisSession = false;

	public static void Init()
	{
		InitPlugin();

		int count = PlayerPrefs.GetInt(prefsKey, 0);
		// A missing key reads as 0, so the first launch is already eligible.
		if(count <= 0)
		{
			hasLaunchedEnoughTimes = true;
		}
		else
		{
			count--;
		}
		PlayerPrefs.SetInt(prefsKey, count);
	}

	public static bool TryShowing()
	{
		bool tried = false;
		if(hasPlayedAGame && hasLaunchedEnoughTimes && !hasRatedThisSession)
		{
			hasRatedThisSession = true;
			PlayerPrefs.SetInt(prefsKey, 0);

			tried = Show();
		}

		return tried;
	}

	private static void InitPlugin()
	{
	}

	private static bool Show()
	{
		return RatingAndroid.Show();
	}
}
