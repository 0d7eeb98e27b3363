/*
 * Puts a static facade over an Android ad plugin for banners and interstitials. Init subscribes to
 * the plugin's interstitial events once and then starts the plugin. Interstitial state lives in
 * static flags. A receive callback marks the ad loaded. A close callback clears the flags, resets
 * AdManager's delay and requests the next ad. A failure asks AdManager to retry. ShowInterstitial
 * only works while the public canShowInterstitial is true, and this class only ever clears that
 * flag.
 */
using System;
using UnityEngine;


public static class AdMobUniversal
{
	/// <summary>
	/// Stops a second Init from subscribing the handlers twice, which would make every event fire
	/// twice.
	/// </summary>
	private static bool initialized = false;

	private static bool isInterstitialLoaded = false;
	public static bool canShowInterstitial = false;
	public static bool adsEnabled = true;


	#region Events

	public static event Action InterstitialReceivedEvent;
	public static event Action<string> InterstitialReceiveFailedEvent;
	public static event Action InterstitialClosedEvent;

	#endregion


	public static void Init( string publisherId )
	{
		if( !initialized )
		{
			ListenForEvents();

			AdMobAndroid.init( publisherId );

			initialized = true;
		}
	}

	public static void CreateBanner( string adUnitId, AdMobAdType bannerType, AdMobAdPos position )
	{
		AdMobAndroid.createBanner( adUnitId, AdTypeToPlatformSpecific( bannerType ), AdPosToPlatformSpecific( position ) );
	}


	public static void CreateStandardBanner(string adUnitId, AdMobAdPos position )
	{
		// For example, a 1280x800 screen at 160 dpi is 8 by 5 inches, so its diagonal is about
		// 9.43. That is over 6, and the width is over 728, so it gets Tablet728x90.
		AdMobAdType bannerType = GetScreenInchSize() > 6 && CanFitTabletBanner() ? AdMobAdType.Tablet728x90 : AdMobAdType.Phone320x50;
		AdMobAndroid.createBanner( adUnitId, AdTypeToPlatformSpecific( bannerType ), AdPosToPlatformSpecific( position ) );
	}


	public static void DestroyBanner()
	{
		AdMobAndroid.destroyBanner();
	}


	public static void RequestInterstitial(string adUnitId)
	{
		// Clearing the flag first makes IsInterstitialReady return false until the plugin reports
		// the new ad received.
		isInterstitialLoaded = false;
		AdMobAndroid.requestInterstital( adUnitId );
	}


	public static bool IsInterstitialReady()
	{
		return isInterstitialLoaded;
	}

	public static void ShowInterstitial()
	{
		if (canShowInterstitial)
		{
			AdMobAndroid.displayInterstital();
		}
	}

	private static void ListenForEvents()
	{
		AdMobAndroidManager.interstitialReceivedAdEvent += InterstitialReceived;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent += InterstitialReceiveFailed;
		AdMobAndroidManager.interstitialDismissingScreenEvent += InterstitialClosed;
	}

	private static void InterstitialReceived()
	{
		isInterstitialLoaded = true;
		if (InterstitialReceivedEvent != null) InterstitialReceivedEvent();
	}

	private static void InterstitialReceiveFailed( string error )
	{
		if (InterstitialReceiveFailedEvent != null) InterstitialReceiveFailedEvent( error );
		// Subscribers get the error before the show flag is cleared and the retry starts.
		canShowInterstitial = false;
		AdManager.instance.RequestAgain();
	}

	private static void InterstitialClosed()
	{
		isInterstitialLoaded = false;
		if (InterstitialClosedEvent != null) InterstitialClosedEvent();
		canShowInterstitial = false;
		AdManager.interstitialDelay = AdManager.inGameInterstitialDelay;
		// Closing an ad at once queues the next in-game interstitial, so one is loading during
		// play.
		RequestInterstitial( AdManager.gameInterstitial );

		if (LoadingOverlay.instance != null && !Application.loadedLevelName.Equals( "Main" ))
			LoadingOverlay.instance.DestroyOverlay();
	}

	private static float GetScreenInchSize()
	{
		float dpi = Screen.dpi;

		// Unity reports 0 when it cannot tell the dpi, so a fixed 170 keeps the division finite.
		if( Mathf.Approximately( dpi, 0 ) )
			dpi = 170f;

		// dx comes from the height and dy from the width, but the diagonal is the same either way.
		float dx = Screen.height / dpi;
		float dy = Screen.width / dpi;

		return Mathf.Sqrt( Mathf.Pow( dx, 2 ) + Mathf.Pow( dy, 2 ) );
	}

	private static bool CanFitTabletBanner()
	{
		bool screenSizeSufficient = false;

		if( Screen.width > 728 )
			screenSizeSufficient = true;

		return screenSizeSufficient;
	}


	#region iOS Specific

	/// <summary>
	/// This is a plain numeric cast with no mapping, so it relies on both enums sharing the same
	/// order.
	/// </summary>
	private static AdMobAdPlacement AdPosToPlatformSpecific( AdMobAdPos adPos )
	{
		return (AdMobAdPlacement)adPos;
	}

	#endregion


	#region Android Specific

	private static AdMobAndroidAd AdTypeToPlatformSpecific( AdMobAdType adType )
	{
		switch( adType )
		{
		case AdMobAdType.Phone320x50:
			return AdMobAndroidAd.Phone320x50;

		case AdMobAdType.Tablet300x250:
			return AdMobAndroidAd.Tablet300x250;

		case AdMobAdType.Tablet468x60:
			return AdMobAndroidAd.Tablet468x60;

		case AdMobAdType.Tablet728x90:
			return AdMobAndroidAd.Tablet728x90;

		case AdMobAdType.SmartBannerPortrait:
			return AdMobAndroidAd.SmartBannerPortrait;

		case AdMobAdType.SmartBannerLandscape:
			return AdMobAndroidAd.SmartBannerLandscape;

		// Any out-of-range value falls back to the phone-size banner.
		default:
			return AdMobAndroidAd.Phone320x50;
		}
	}

	#endregion
}
