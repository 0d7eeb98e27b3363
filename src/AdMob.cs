/*
 * Declares an empty manager subclass plus enums for banner screen positions and banner sizes.
 */
using UnityEngine;


public class AdMobManager : Prime31.AbstractManager
{
}


public enum AdMobAdPos
{
	/// <summary>
	/// AdMobUniversal casts these values to AdMobAdPlacement by number, so their order must match
	/// that enum.
	/// </summary>
	TopLeft,
	TopCenter,
	TopRight,
	Centered,
	BottomLeft,
	BottomCenter,
	BottomRight
}


public enum AdMobAdType
{
	Phone320x50 = 0,
	Tablet300x250 = 1,
	Tablet468x60 = 2,
	Tablet728x90 = 3,
	SmartBannerPortrait = 4,
	SmartBannerLandscape = 5
}
