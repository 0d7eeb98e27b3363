// Stand-in for the MoPub ad plugin's base class (MIVEFEN.MoPubLib.AdManagerBase<T>). No ad is served
// here: nothing is ever ready or shown. It keeps whether a banner is up and how many ads were asked
// for, and logs each request.
using System;
using UnityEngine;

namespace MIVEFEN.MoPubLib
{
	public class AdManagerBase<T> : MonoBehaviour where T : AdManagerBase<T>
	{
		public static int gameCount;
		public static int adsRequested;
		public static bool bannerShown;

		private static bool entryRequested;

		public static event Action InterstitialReceivedEvent;
		public static event Action InterstitialReceiveFailedEvent;
		public static event Action InterstitialDismissedEvent;
		public static event Action RewardedVideoReceiveFailedEvent;
		public static event Action RewardedVideoFailedToPlayEvent;
		public static event Action RewardedVideoReceivedRewardEvent;
		public static event Action<bool> NetworkStateChangedEvent;

		public virtual void Init()
		{
		}

		public void Init(int gameInterval, string adUnitEntry, string adUnitInGame, string adUnitRewardedVideo, string adUnitBannerPhone,
			string adUnitBannerTablet, bool personalised, bool targeted, bool enableLogging, bool isMocking)
		{
			Debug.Log("[Ads] initialised, an interstitial every " + gameInterval + " games; no ad network is reachable here");
		}

		public virtual void OnDisable()
		{
		}

		public static bool IsInterstitialReady()
		{
			return false;
		}

		public static bool CanShowInGameInterstitial()
		{
			return false;
		}

		public static void ShowInGameInterstitial()
		{
			Request("in-game interstitial");
		}

		public static void ShowRewardedVideo()
		{
			Request("rewarded video");
		}

		public void IncrementGameCounter()
		{
			gameCount++;
		}

		public static void CreateStandardBanner()
		{
			bannerShown = true;
			Request("banner");
		}

		public static void DestroyBanner()
		{
			if (bannerShown)
			{
				Debug.Log("[Ads] banner removed");
			}
			bannerShown = false;
		}

		public static bool IsConnected()
		{
			return Device.IsConnected();
		}

		/// <summary>
		/// The loader polls this every frame until it times out; the request is logged once.
		/// </summary>
		public static bool TryShowEntryInterstitial()
		{
			if (!entryRequested)
			{
				entryRequested = true;
				Request("entry interstitial");
			}
			return false;
		}

		private static void Request(string ad)
		{
			adsRequested++;
			Debug.Log("[Ads] " + ad + " requested (" + adsRequested + " so far); none is served here");
		}
	}
}
