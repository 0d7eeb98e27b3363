using UnityEngine;

/// <summary>
/// Screen shapes the layout knows. RatioUnset is any other shape.
/// </summary>
public enum ScreenRatio
{
	RatioUnset,
	Ratio43,
	Ratio54,
	Ratio32,
	Ratio1610,
	Ratio169
}

/// <summary>
/// What the game asks of the device: network, hardware class and screen shape.
/// </summary>
public static class Device
{
	public static bool IsConnected()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	/// <summary>
	/// Two cores and 1 GB of memory or more; extras such as skidmarks are added only then.
	/// </summary>
	public static bool IsHardwareDecent()
	{
		return SystemInfo.processorCount >= 2 && SystemInfo.systemMemorySize >= 1024;
	}

	/// <summary>
	/// Long side over short side, e.g. 1.78 for 1280x720.
	/// </summary>
	public static float ScreenAspectRaw
	{
		get { return (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height); }
	}

	public static ScreenRatio ScreenAspect
	{
		get
		{
			float aspect = ScreenAspectRaw;
			if (Mathf.Abs(aspect - 4f / 3f) < 0.03f) return ScreenRatio.Ratio43;
			if (Mathf.Abs(aspect - 5f / 4f) < 0.03f) return ScreenRatio.Ratio54;
			if (Mathf.Abs(aspect - 3f / 2f) < 0.03f) return ScreenRatio.Ratio32;
			if (Mathf.Abs(aspect - 16f / 10f) < 0.03f) return ScreenRatio.Ratio1610;
			if (Mathf.Abs(aspect - 16f / 9f) < 0.03f) return ScreenRatio.Ratio169;
			return ScreenRatio.RatioUnset;
		}
	}
}
