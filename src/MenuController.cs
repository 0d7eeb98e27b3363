/*
 * Drives the main menu. It moves between the main, car-select and track-select panes, toggles the
 * options, credits, store and exit overlays, and starts a race by fading the loading overlay in
 * and then loading the track scene asynchronously. Awake sets the static instance that popups and
 * panes call back into, initializes the globals and the car pane, and subscribes to premium
 * unlocks; OnDestroy removes that subscription and the escape registration. The static isTrialRace
 * flag survives the scene load: ControlsChosen sets it for a training race, and the next menu
 * Start shows the post-trial hint and clears it.
 */
using UnityEngine;

public class MenuController : MonoBehaviour, IEscapeBackable {

    public static MenuController instance = null;

    public GameObject optionsPage;
    public GameObject creditsPage;
    public GameObject storePage;
    public GameObject unlockButton;
    public GameObject exitOverlay;

    public Pane mainPane;
    public CarSelectPane carSelectPane;
    public TrackSelectPane trackSelectPane;
    /// <summary>
    /// The pane on screen; SwitchToPane hides it before showing the next one, so only one of the
    /// three panes is meant to be active at a time.
    /// </summary>
    private Pane currentPane;

    public GameObject gcDeniedPopup;
    public GameObject noNetPopup;
    public PopupControls controlsPopup;
    public PopupGPS gpsPopup;
	
    void Awake() {
        instance = this;

        Global.Init();
        carSelectPane.Init();
        
        Application.targetFrameRate = 30;

        currentPane = mainPane;

        ListenForEvents();
        gpsPopup.Init();

        // If the main pane starts hidden in the scene, it is shown here.
        if (!currentPane.IsActive()) {
            mainPane.Toggle(true);
        }
    }

    void Start() {
        unlockButton.SetActive(!PlayerData.premiumVersion);

        Global.LateInit();

        // Escape handling and the banner ad are set up only after the Loader has finished.
        if (Loader.loaderDone) {
            EscapeButtonHandler.Register(this);
            AdManager.ShowBanner();
        }

        AudioControl.instance.StartMusic();

        // Being true here means the menu was reached by coming back from a training race.
        if (isTrialRace) {
            ShowPostTrialRaceHint();
        }
    }

    /// <summary>
    /// Static so its value survives the race scene loading and unloading.
    /// </summary>
    public static bool isTrialRace = false;

    void ShowPostTrialRaceHint(){
        // Cleared first, so the hint appears only once per trial race.
        isTrialRace = false;
        LoadingOverlay.instance.EnablePostTrialRaceHintMenu();
    }

    void OnDestroy() {
        EscapeButtonHandler.Deregister(this);
        UnlistenFromEvents();
    }

    void InitGameServicesIfAdFailed() {
        GameServices.Init();
    }

    /// <summary>
    /// Hide then show: if nextPane is the current pane, it ends up shown.
    /// </summary>
    void SwitchToPane(Pane nextPane) {
        currentPane.Toggle(false);
        nextPane.Toggle(true);
        currentPane = nextPane;
    }

    public void ControlsChosen() {
        // While training races remain, car and track selection are skipped and a fixed car on
        // Monza is used, loaded directly.
        if (PlayerData.trainingRaces > 0) {
            isTrialRace = true;
            Global.raceData = new RaceData(new CarInfo(CarModel.Porsche911GT3, 1), 0);
            Global.raceData.trackInfo = new TrackInfo(TrackInfo.Track.Monza, false, true);
            StartLoadingGame();
        }
        else {
            SwitchToCarSelect();
        }
    }

    public void ControlsCancelled() {
        controlsPopup.Toggle(false);
    }

    public void SwitchToCarSelect() {
        if (controlsPopup.IsActive()) controlsPopup.Toggle(false);
        SwitchToPane(carSelectPane);
    }

    public void BackFromCarSelect() {
        SwitchToPane(mainPane);
    }

    public void ContinueFromCarSelect() {
        SwitchToPane(trackSelectPane);
    }

    public void BackFromTrackSelect() {
        SwitchToPane(carSelectPane);
    }

    public void ContinueFromTrackSelect() {
        StartLoadingGame();
    }

    void StartLoadingGame() {
        AudioControl.instance.StopMusic();

        AdManager.GameWillStart();

        // LoadGame is the fade callback, so the scene load starts only when the overlay is fully
        // white.
        LoadingOverlay.FadeIn(LoadGame);
    }

    void LoadGame() {

        // Low background priority favors frame rate over load speed, which keeps the overlay
        // animating during the load.
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        Application.LoadLevelAsync(Global.raceData.trackInfo.GetTrackLevelName());
    }

    public void ShowStore() {
        storePage.SetActive(true);

    }
	
	
    public void StoreHidden() {
    }

    void RefreshLockButton() {
        unlockButton.SetActive(!PlayerData.premiumVersion);
    }

    /// <summary>
    /// Goes through ControlsChosen, so the training-race shortcut applies to the play button too.
    /// </summary>
    void PlayAction() {
        ControlsChosen();
    }

    void OptionsAction() {
        optionsPage.SetActive(!optionsPage.activeSelf);
        // Options are saved only when the page closes, not on each change.
        if (!optionsPage.activeSelf) {
            Options.Save();
        }
    }

    void CreditsAction() {
        creditsPage.SetActive(!creditsPage.activeSelf);
        if (creditsPage.activeSelf) {
            // The credits page counts as a shop screen for the ad manager.
            AdManager.EnteredShop();
        }
        else {
            AdManager.LeftShop();
        }
    }

    void RankingAction() {
        if (GameServices.IsPlayerAuthenticated()) {
            GameServices.ShowLeaderboards();
        }
        else {
            // If the player is not signed in, sign-in is started instead; the player must press
            // again to see the list.
            GameServicesNotAuthd();
        }
    }

    void AchievsAction() {
        if (GameServices.IsPlayerAuthenticated()) {
            GameServices.ShowAchievements();
        }
        else {
            GameServicesNotAuthd();
        }
    }

    void GameServicesNotAuthd() {
        GameServices.AuthenticatePlayer();
    }

    void UnlockAction() {
        ShowStore();
    }

    void ListenForEvents() {
        PlayerData.PremiumUnlockedEvent += RefreshLockButton;
    }

    void UnlistenFromEvents() {
        PlayerData.PremiumUnlockedEvent -= RefreshLockButton;
    }

    void ConfirmExitAction() {
        Application.Quit();
    }

    void CancelExitAction() {
        exitOverlay.SetActive(false);
    }

    public void EscapeButtonAction() {
        // Escape closes credits first, then options; otherwise it toggles the exit confirmation.
        if (creditsPage.activeSelf) {
            CreditsAction();
        }
        else if (optionsPage.activeSelf) {
            OptionsAction();
        }
        else {
            exitOverlay.SetActive(!exitOverlay.activeSelf);
        }
    }
}
