/*
 * Schedules four weekly repeating local notifications. Set first clears existing ones through
 * Init. For each of four weekdays it finds the next occurrence at 17:00 and registers it with its
 * own id, 0 to 3. The repeat interval is 604800000 ms, one week. Reusing the fixed ids with a
 * clear keeps repeated calls from piling up.
 */
using System;
using UnityEngine;

public static class Notifications
{
	private static readonly int targetHour = 17;

	private static readonly string defaultTitle = "We haven't seen you for a while.";
	private static readonly string defaultMessage = "Hit the road and become the fastest driver ever!";

	public static void Init()
	{
		NotificationsAndroid.Init();
		NotificationsAndroid.ClearAll (true);
	}

	public static void Set()
	{
		Init ();
		CreateNotificationNextWeekday (DayOfWeek.Friday, targetHour, 0);
		CreateNotificationNextWeekday (DayOfWeek.Saturday, targetHour, 1);
		CreateNotificationNextWeekday (DayOfWeek.Sunday, targetHour, 2);
		CreateNotificationNextWeekday (DayOfWeek.Wednesday, targetHour, 3);
	}

	private static void CreateNotificationNextWeekday (DayOfWeek day, int hour, int id = 0) {
		DateTime nearestDay = NearestDay (day, hour);
		// Now at Friday 15:00, the Friday 17:00 target is 2 hours away, so it moves to next
		// Friday. At Friday 18:00 the same-day time is already past, which gives a negative gap,
		// so it also moves.
		if ((nearestDay - DateTime.Now).TotalHours < 4) {
			nearestDay = nearestDay.AddDays (7);
		}

		CreateNotification (nearestDay, defaultTitle, defaultMessage, id);
	}

	private static void CreateNotification(DateTime date, string title, string message, int id = 0)
	{
		NotificationsAndroid.SetRepeatingNotification (id, date, 604800000L, "Race Now!", title, message);
	}

	private static DateTime NearestDay (DayOfWeek dayOfWeek, int hour) {
		DateTime startingDate = DateTime.Now;

		// Adding 7 keeps the modulo non-negative. From Friday (5) to Wednesday (3) it gives
		// (3-5+7)%7 = 5 days ahead. For the same weekday it gives 0, meaning today.
		int weekDifference = ((int)dayOfWeek - (int)startingDate.DayOfWeek + 7) % 7;
		DateTime nearestDay = startingDate.AddDays (weekDifference);
		return new DateTime (nearestDay.Year, nearestDay.Month, nearestDay.Day, hour, 0, 0, nearestDay.Kind); 
	}
}
