// Stand-in for the sign-in, leaderboard and achievement plugin (GameServices): nobody can sign in
// here. Sign-in attempts fail, and reports and attempts are logged.
using UnityEngine;

public static class GameServices
{
	public enum AchievID
	{
		MaxSpeed1,
		MaxSpeed2
	}

	public static void Init()
	{
		Debug.Log("[GameServices] Init");
	}

	public static bool IsPlayerAuthenticated()
	{
		return false;
	}

	public static void AuthenticatePlayer()
	{
		Debug.Log("[GameServices] sign-in attempt failed: no game service is reachable here");
	}

	public static void ShowLeaderboards()
	{
		Debug.Log("[GameServices] ShowLeaderboards");
	}

	public static void ShowAchievements()
	{
		Debug.Log("[GameServices] ShowAchievements");
	}

	public static void ReportAchiev(AchievID id)
	{
		Debug.Log("[GameServices] achievement " + id + " reported");
	}

	public static void ReportTimes(TrackInfo track, float bestLap, float total, bool multiLap)
	{
		Debug.Log("[GameServices] times reported for " + track.GetRecordingsFolderName() + ": best lap " + Timer.FormatTime(bestLap) + ", total " + Timer.FormatTime(total));
	}
}
