/// <summary>
/// Forwards screen names and events to GoogleAnalyticsManager. The one-argument ReportEvent uses
/// the name as category, action and label. Every event is sent with value 0. EnteredGame names the
/// screen after the current steering mode.
/// </summary>
public static class AnalyticsManager
{
	public static void Init()
	{
		GoogleAnalyticsManager.Init("UA-00000000-0");
	}

	public static void EnteredMenu()
	{
		GoogleAnalyticsManager.SetScreen("Menu");
		ReportEvent("Main");
	}

	public static void ReportEvent(string eventName)
	{
		GoogleAnalyticsManager.SendEvent(eventName, eventName, eventName, 0);
	}

	public static void ReportEvent(string category, string action, string label)
	{
		GoogleAnalyticsManager.SendEvent(category, action, label, 0);
	}

	public static void WillEnterGame() {
	}

	public static void EnteredGame()
	{
		GoogleAnalyticsManager.SetScreen("Game: " + (Options.SteeringWithGyro ? "Tilt" : "Swipe"));
	}
}
