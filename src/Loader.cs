/*
 * Runs the boot sequence. It loads saved data and services, then loads the Main scene
 * asynchronously while driving a progress bar. After the privacy policy closes, it gives an entry
 * interstitial up to seven seconds before handing control to the menu. The object survives the
 * scene load and destroys itself in CloseLoader, which AdManager.ShowInterstitial calls back.
 */
using System.Collections;
using MIVEFEN.MoPubLib;
using MIVEFEN.Rater;
using NRater = MIVEFEN.Rater.NRater;
using MIVEFEN.Other.Info;
using UnityEngine;

public class Loader : MonoBehaviour, IEscapeBackable
{
	public static bool loaderDone;

	public PrivacyPolicy privacyPolicy;
	bool privacyClosed;

	float angle;

	float adLoadTimeout = 7f;

	public static Loader instance = null;

	void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Init must come before SetProgress because it caches the bar's material and scale.
		bar.Init();
		bar.SetProgress(0.1f);
		Global.Init(); //options and playerData
		 
		bar.SetProgress(0.2f);
		GameServices.Init();
		StoreManager.Create();

		PrivacyPolicy.onClosed += onClosed;
		EscapeButtonHandler.Register(this);

		DontDestroyOnLoad(gameObject);
	}

	void onClosed(bool obj)
	{
		privacyClosed = true;
	}

	public void EscapeButtonAction()
	{
		privacyPolicy.Close();
	}

	void Start()
	{
		Application.backgroundLoadingPriority = ThreadPriority.Low; //for smooth loading
		this.StartCoroutine(Load);
	}
	
	IEnumerator Load()
	{
		AsyncOperation asyncOp = Application.LoadLevelAsync("Main");
		while (!asyncOp.isDone)
		{
			// Maps scene progress into 0.2 to 0.8 of the bar; for example, 0.5 gives 0.5.
			bar.SetProgress(asyncOp.progress * 0.6f + 0.2f);
			yield return null;
		}

		yield return this.StartCoroutine(WaitForInterstitialCache);
	}

	IEnumerator WaitForInterstitialCache()
	{
		privacyPolicy.gameObject.SetActive(true);
		while (privacyClosed == false) //wait till user closes privacy policy window
		{
			yield return null;
		}
		float timeout = adLoadTimeout;
		if (AdManager.IsConnected() && (PlayerData.premiumVersion == false))
		{
			while (AdManager.TryShowEntryInterstitial() == false && timeout > 0)
			{
				timeout -= Time.deltaTime;
				// timeout 7 gives 0.8, 3.5 gives 0.9 and 0 gives 1.
				bar.SetProgress(1 - timeout / adLoadTimeout * 0.2f); //change bar to 100% gradually in 20% of the time it takes to show ad
				yield return null;
			}
			yield return new WaitForSeconds(.5f);
		}

		NRater.SessionInfo.Session++;

		AdManager.ShowInterstitial(CloseLoader);
	}

	void CloseLoader()
	{
		loaderDone = true;
		// Destroy takes effect after the current frame, so the lines below still run.
		Destroy(gameObject);

		if (PlayerData.premiumVersion == false)
		{
			AdManager.ShowBanner();
		}

		EscapeButtonHandler.Deregister(this);
		PrivacyPolicy.onClosed -= onClosed;
		EscapeButtonHandler.Register(MenuController.instance);
		
	}
	public LoadingBar bar;
}
