/*
 * Runs the in-race HUD and overlays. Init must run first: it sets the static instance and stores
 * the GameController that most button actions forward to, and it switches on tutorial mode. Other
 * button actions only flip overlays on or off. While the object is enabled, the escape key is
 * routed to EscapeButtonAction.
 */
using UnityEngine;

public class UIControl : MonoBehaviour, IEscapeBackable {
	
	public static UIControl instance;
	
	GameController control;

	public Countdown countdown;
	public TextMesh lapDisplay;
	public TextMesh bestLapDisplay;
	public TextMesh timeDisplay;
	public TextMesh placeDisplay;
	
	public SpeedDisplay speedDisplay;

	public GameObject[] buttonsToHideWithSettings;

	public RaceFinishedOverlay raceFinishedOverlay;
	/// <summary>
	/// Stays false until SetForRaceStarted, so car resets are ignored during the countdown;
	/// ResetCarAction also clears it for one second after each reset.
	/// </summary>
	bool resetAvailable;
	

	public WrongWayDisplay wrongWayDisplay;
	public GameObject exitOverlay;
	public GameObject ingameHelp;
	public FirstTimeHelp firstTimeHelp;
	public GameObject tutorialLabels;
	int tutorialBlinkedTimes;
	public bool isTutorial;
	public GameObject loader;
	
	
	/* UIControl Methods */
	public void Init (
			GameController control
		) {
		UIControl.instance = this;
		this.control = control;
		
		countdown.Init();
		
		if (PlayerData.trainingRaces > 0) {
			isTutorial = true;
			raceFinishedOverlay.SetForTutorial();
			BlinkTutorial();
			lapDisplay.transform.parent.gameObject.SetActive(false);
			timeDisplay.transform.parent.gameObject.SetActive(false);
			bestLapDisplay.gameObject.SetActive(false);
		}
	}
	
	public void BlinkTutorial() {
		// The post-increment lets calls with counts 0 to 5 toggle the labels, once per second for
		// six toggles; the seventh call leaves them shown.
		if (tutorialBlinkedTimes++ < 6) {
			tutorialLabels.SetActive(!tutorialLabels.activeSelf);
			this.Invoke(BlinkTutorial, 1f);
		} else {
			tutorialLabels.SetActive(true);
		}
	}
	
	public void PlayCountdown() {
		countdown.Play();
	}
	
	public void SetForRaceStarted() {
		resetAvailable = true;
		// Place is only shown with more than one car, five seconds after the start, and
		// ShowPosition also skips the Desert track.
		if (Global.raceData.carInfos.Length > 1) {
			this.Invoke(ShowPosition, 5f);
		}
	}
	
	void ShowPosition() {
		if (Global.raceData.trackInfo.track != TrackInfo.Track.Desert) {
			placeDisplay.gameObject.SetActive(true);
		}
	}
	
	public void SetForPlayerFinished() {
		raceFinishedOverlay.Toggle(true);
		placeDisplay.gameObject.SetActive(false);
		timeDisplay.gameObject.SetActive(false);
	}
	
	
	/* UIControl <Button Actions> */
	void MenuAction () {
		exitOverlay.SetActive(true);
	}
	
	void CancelExitAction () {
		exitOverlay.SetActive(false);
	}
	
	void ConfirmExitAction () {
		control.StartCoroutine("QuitToMain");
	}
	
	void RaceAgainAction () {
		// In a tutorial race the button leaves to the main menu with the loading overlay and hint
		// instead of restarting.
		if(!isTutorial)
			control.RestartGame();
		else
		{
			LoadingOverlay.instance.FadeInInstance();
			LoadingOverlay.instance.EnablePostTrialRaceHint();
			control.StartCoroutine("QuitToMain");
		}
	}
	
	void RaceAgain () {
		control.RestartGame();
	}
	
	void SettingsAction () {
		control.ToggleSettings();
		// Each listed button is flipped rather than set, so the buttons only match the settings
		// view when toggled in pairs.
		foreach (GameObject obj in buttonsToHideWithSettings) {
			obj.SetActive(!obj.activeSelf);
		}
	}
	
	void AuxCamAction () {
		control.ToggleAuxCam();
	}
	
	void StopRecordingAction () {
	}

	void ResetCarAction () {
		if (resetAvailable) {
			control.ResetPlayerCar(0);
			resetAvailable = false;
			this.Invoke(MakeResetAvailable, 1f);
		}
	}
	void MakeResetAvailable () {
		resetAvailable = true;
	}
	
	
	void BackToMenuAction () {
		control.StartCoroutine("QuitToMain");
	}
	
	void HelpAction () {
		ingameHelp.SetActive(!ingameHelp.activeSelf);
	}
	
	void OnEnable() {
		EscapeButtonHandler.Register(this);
	}
	
	void OnDisable() {
		EscapeButtonHandler.Deregister(this);
	}
	
	public void CheckPauseMenuStatus () {
		if (exitOverlay.activeSelf) {
			CancelExitAction();
		}
	}

	public void EscapeButtonAction () {
		// The finished overlay takes priority, then an open exit overlay is closed; otherwise the
		// exit overlay opens.
		if (raceFinishedOverlay.gameObject.activeSelf) {
			BackToMenuAction();
		}
		else if (exitOverlay.activeSelf) {
			CancelExitAction();
		}
		else {
			MenuAction();
		}
	}
}
