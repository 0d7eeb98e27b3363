/*
 * Runs the game's ads as a persistent singleton built on an ad base class. On Awake it loads
 * player data and subscribes to the premium-unlock event, and it initialises ad units from the
 * parameter manager only when the player lacks the premium version. Static entry points called by
 * gameplay and shop code show interstitials on a shared game counter and create or destroy the
 * standard banner. Ad event handlers are attached in Init and detached in OnDisable, while the
 * premium handler is detached in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using MIVEFEN.MoPubLib;

public class AdManager : AdManagerBase<AdManager>
{
	public static AdManager instance;

	private static System.Action onAdClose;

	void Awake()
	{
        // DontDestroyOnLoad keeps the manager and its event subscriptions alive across scene
        // loads, and instance points to whichever object ran Awake last.
        DontDestroyOnLoad(gameObject);
		instance = this;
		// Player data is loaded before premiumVersion is read below, so the check uses saved data.
		PlayerData.Load();

		// Activate MoPubLib Plugin only if the player hasn't got the premiumVersion of the game
        PlayerData.PremiumUnlockedEvent += AdsDisabled;
        // The premium subscription above is made in both cases, so an unlock during play can still
        // remove the banner.
        if (!PlayerData.premiumVersion)
        {
		    Init();
        }
	}

	public override void Init()
    {
		// Setting Interval with 1 : it generates an interstitial everytime
		// Setting Interval with 2 : it generates an interstitial put 1 game on 2
		// Setting Interval with 3 : it generates an interstitial put 1 game on 3
		int gameInterval = 2;

		// Each ad unit id is looked up by key; base Init receives them in the order entry,
		// in-game, rewarded video, phone banner, tablet banner.
		string adUnitEntryForPhone = MIVEFEN.ProjectPluginParameters.ParameterManager.Instance.Get("ads_mopub_fs_entry");
		string adUnitInGameForPhone = MIVEFEN.ProjectPluginParameters.ParameterManager.Instance.Get("ads_mopub_fs_ingame");
		string adUnitRewardedVideoForPhone = MIVEFEN.ProjectPluginParameters.ParameterManager.Instance.Get("ads_mopub_fs_video");
		string adUnitBannerForPhone = MIVEFEN.ProjectPluginParameters.ParameterManager.Instance.Get("ads_mopub_banner_phone");
		string adUnitBannerForTablet = MIVEFEN.ProjectPluginParameters.ParameterManager.Instance.Get("ads_mopub_banner_tablet");

		bool personnnalised = true;
		bool targeted = false;
		bool enableLogging = false;

		bool isMocking = false;

		base.Init (gameInterval, adUnitEntryForPhone, adUnitInGameForPhone, adUnitRewardedVideoForPhone, adUnitBannerForPhone, adUnitBannerForTablet, personnnalised, targeted, enableLogging, isMocking);

		// Handlers are attached only after base Init, and Init runs only for non-premium players,
		// so premium players never get these callbacks.
		ListenToRewardedVideoEvents ();
	}

	public void ListenToRewardedVideoEvents()
	{
		//listen to interstitial events
		InterstitialReceivedEvent += OnInterstitialReceived;
		InterstitialReceiveFailedEvent += OnInterstitialReceivedError;
		
		//listen to RewardedVideoEvents event
		RewardedVideoReceiveFailedEvent += RewardedVideoReceiveFailed;
		RewardedVideoFailedToPlayEvent += RewardedVideoFailedToPlay;		
		
		//Listen to network state changes
		NetworkStateChangedEvent += NetworkStateChanged;

		//Listen to Interstitial were closed
		InterstitialDismissedEvent += InterstitialDismissed;

		RewardedVideoReceivedRewardEvent += onRewardVideoReceivedReward;

	}

	public override void OnDisable()
	{
		// Each subscription made in ListenToRewardedVideoEvents is removed here, so a handler
		// added there must also be removed here.
		base.OnDisable ();
		InterstitialReceivedEvent -= OnInterstitialReceived;
		InterstitialReceiveFailedEvent -= OnInterstitialReceivedError;
		RewardedVideoReceiveFailedEvent -= RewardedVideoReceiveFailed;
		RewardedVideoFailedToPlayEvent -= RewardedVideoFailedToPlay;
		NetworkStateChangedEvent -= NetworkStateChanged;
		InterstitialDismissedEvent -= InterstitialDismissed;
		RewardedVideoReceivedRewardEvent -= onRewardVideoReceivedReward;
	}

	void OnDestroy()
	{
		PlayerData.PremiumUnlockedEvent -= AdsDisabled;
	}

	public void onRewardVideoReceivedReward() 
	{
		
	}

	public void OnInterstitialReceived()
	{
		// Is Interstitial ready to play ?
		bool interstitialLoadingSucceeded = false;
		if (IsInterstitialReady())
		{
			interstitialLoadingSucceeded = true;	
		}
	}
	
	public void OnInterstitialReceivedError()
	{
		// Did an error appear during loading ?
		bool interstitialLoadingFailed = false;
		if (IsInterstitialReady())
		{
			interstitialLoadingFailed = true;		
		}		
	}
	
	private void RewardedVideoReceiveFailed()
	{
	}
	
	private void RewardedVideoFailedToPlay()
	{
	}

	private void onRewardedVideo()
	{
		ShowRewardedVideo ();
	}

	private void IncrementCounter()
	{
		IncrementGameCounter ();
	}

	private void DisplayInterestial()
	{
		// Passes on the first game and then on every odd count from 3; for example counts 1, 3 and
		// 5 pass, while 2 and 4 do not.
		if (gameCount==1 || (gameCount > 2 && (gameCount-3)%2==0))
		{
			StartCoroutine(ieDelayInterestialInGame());
		}
	}

	/// <summary>
	/// When the interstitial cannot be shown, gameCount drops by one but not below 1, so the next
	/// increment lands on the same count again; for example a failure at 3 gives 2, and the next
	/// increment brings it back to 3.
	/// </summary>
	IEnumerator ieDelayInterestialInGame()
	{
		// If we can display the add we go for it, else we decrement the counter to re-try the call
		if (CanShowInGameInterstitial()) 
		{
			ShowInGameInterstitial();
			// The one-second wait comes after the ad has been requested and ends the coroutine.
			yield return new WaitForSeconds(1.0f);
		}
		else if(gameCount>1)
		{
			gameCount--;
		}
		else
		{
			gameCount=1;
		}
	}

	private void NetworkStateChanged(bool connectionOK)
	{
	}

	private void InterstitialDismissed()
	{
	}

	/// <summary>
	/// Counts a finished game in both the ad and rater counters, then on odd counts for non-premium
	/// players shows an in-game interstitial. For example, counts 1 and 3 show one and count 2 does
	/// not. The callback runs before any ad in both branches. Afterwards the rater prompt is shown
	/// and time scale is reset to 1.
	/// </summary>
	public static void ShowAd(System.Action onClose = null)
	{
		gameCount++;
		MIVEFEN.Rater.NRater.SessionInfo.GameCounter++;
        if (!PlayerData.premiumVersion && gameCount % 2 == 1)
		{
			if (onClose != null)
			{
				onClose();
			}
			ShowInGameInterstitial();
		}
		else
		{
			if (onClose != null)
			{
				onClose();
			}
		}

		MIVEFEN.Rater.NRater.NewRater.instance.ShowRater();
        Time.timeScale = 1.0f;
	}

	/// <summary>
	/// Runs the callback only; no ad is shown.
	/// </summary>
	public static void ShowInterstitial(System.Action onClose = null)
	{
		if (onClose != null)
			onClose.Invoke ();
	}

	public static void ShowBanner()
	{        
        // Premium players never get a banner, and LeftShop goes through this same check.
        if (!PlayerData.premiumVersion)
        {
            CreateStandardBanner();
        }
	}

	public static void EnteredShop()
	{
		// The banner is removed while the shop is open and recreated by LeftShop.
		DestroyBanner();
	}

	public static void LeftShop()
	{
		ShowBanner();
	}

	public static void GameWillStart()
	{
		DestroyBanner();
	}

    /// <summary>
    /// Called by PremiumUnlockedEvent, so unlocking premium during play removes the banner at once.
    /// </summary>
    private void AdsDisabled()
    {
        DestroyBanner();
    }
}
