/*
 * Drives a single race scene. Awake sets up global state and timing, and builds a debug race if
 * none was passed in. Start builds the track and cars from Global.raceData, then begins either the
 * countdown or the tutorial flow, and StartRace enables every car's controller. Cars report back
 * through RaceFinished. The player's finish writes stats, times and saved progress. Restarting and
 * quitting both pass through the loading overlay or an ad callback before a scene loads.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

public class GameController : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so the last instance to wake owns it.
    /// </summary>
    public static GameController instance;

    private CarResourceManager carResources;

    public TrackController track;
    public Timer timer;

    public Car[] cars;

    public CarCamerasController camControl;

    public GameObject auxCam;

    public UIControl ui;

    /// <summary>
    /// Number of cars that have finished so far, which is also the position index given to the next
    /// finisher.
    /// </summary>
    private int racersFinishedNum;
    private bool playerFinished;

    public Object normalTrackPrefab;
    public Object reverseTrackPrefab;
    public Object tutorialPrefab;

    public PhysicMaterial wallMaterial;

    private SettingsMenu settings;

    public HelpController helpController;
    public FirstTimeHelp firstTimeHelp;

    private void Awake() {
        instance = this;
        Global.Init();
        Application.targetFrameRate = 60;

        // Running the scene directly, with no race chosen beforehand, creates a debug race on the
        // current level with four car slots.
        if (Global.raceData == null) {
            CreateDebugRace();
        }

        ui.Init(this);

        carResources = CarResourceManager.Create(transform);

        Handheld.ClearShaderCache();

        // Game time runs 1.5 times faster than real time, and the fixed step becomes 0.02 / 1.5 ≈
        // 0.0133 s of game time, giving 75 physics steps per game second instead of 50.
        Time.timeScale = 1.5f;
        Time.fixedDeltaTime = 0.02f / Time.timeScale;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        settings = GetComponentInChildren<SettingsMenu>();

        // Every race in this scene is set to one lap here, after any race data has been built.
        Global.raceData.trackInfo.lapOverride = 1;
    }

    private void CreateDebugRace() {
        Global.raceData = new RaceData(new TrackInfo(Application.loadedLevelName, reversed: false, first: true));
        Global.raceData.trackInfo.additionalParam = 1;
        Array.Resize(ref Global.raceData.carInfos, 4);
    }

    private void Start() {
        Global.LateInit();

        LoadRace(Global.raceData);
        track.SetupCars(cars);

        // Both cameras follow the player's car, which LoadCars always places at index 0.
        camControl.SetCamera(0, cars[0].transform, true);
        auxCam.GetComponent<CarCameras>().target = cars[0].transform;
        auxCam.SetActive(false);

        ui.speedDisplay.Init(cars[0].GetComponent<Drivetrain>());

        // Outside training, the countdown plays at once and StartRace is scheduled after 4
        // seconds. In training, LoadingOverlay.EnableCol is called instead and no start is
        // scheduled here.
        if (PlayerData.trainingRaces <= 0) {
            LoadingOverlay.FadeOut();
            this.Invoke(StartRace, 4f);
            ui.PlayCountdown();
            if (Application.loadedLevelName.Contains("Monza")) {
                firstTimeHelp.Init();
            }
        } else {
            LoadingOverlay.EnableCol();
        }
    }

    public void StartRaceWithDelay() {
        float delay = 4f;
        this.Invoke(StartRace, delay);
        ui.PlayCountdown();

        // Pedal help opens 3 seconds after the race starts, which is 7 seconds after this call.
        Invoke("HelpPedalsStart", delay + 3f);
        firstTimeHelp.Init();
    }

    private void HelpPedalsStart() {
        helpController.Init();
        helpController.HelpPedalsStart();
    }

    private void LoadRace(RaceData raceData) {
        // On Desert the track already in the scene is reused. Any other track is replaced: by the
        // tutorial prefab in training, otherwise by the reversed or normal prefab.
        if (raceData.trackInfo.track != TrackInfo.Track.Desert) {
            if (track) {
                Destroy(track.gameObject);
            }

            track = CreationHelper.SpawnLocal<TrackController>(PlayerData.trainingRaces > 0 ? tutorialPrefab : raceData.trackInfo.reversed ? reverseTrackPrefab : normalTrackPrefab, null, Vector3.zero);
        }

        track.Init(this, raceData.trackInfo.lapOverride);

        LoadCars(raceData.carInfos);
    }

    private void LoadCars(CarInfo[] carInfos) {
        // Training with no device connected races the player alone, so the array holds one car and
        // the opponents in carInfos are never spawned.
        bool onlyPlayerRace = !Device.IsConnected() && PlayerData.trainingRaces > 0;
        cars = new Car[onlyPlayerRace ? 1 : carInfos.Length];

        cars[0] = carResources.SpawnCar(0, carInfos[0], true);

        if (!onlyPlayerRace) {
            for (int i = 1; i < carInfos.Length; ++i) {
                cars[i] = carResources.SpawnCar(i, carInfos[i], false);
            }
        }
    }

    private void StartRace() {
        for (int i = 0; i < cars.Length; ++i) {
            cars[i].GetComponent<CarController>().enabled = true;
        }
        timer.Run();

        ui.SetForRaceStarted();
    }

    public void RaceFinished(int playerID) {
        // The post-increment hands out positions from 0: the first car to finish passes 0, the
        // second passes 1.
        ui.raceFinishedOverlay.SetFinished(racersFinishedNum++, cars[playerID].playerName, playerID == 0, track.GetTotalTimeStringForPlayer(playerID), track.GetBestLapTimeStringForPlayer(playerID));

        if (playerID == 0) {
            PlayerFinishedRace();
        }
    }

    public void PlayerFinishedRace() {
        // The player's controller is switched off before stats are written.
        cars[0].GetComponent<CarController>().Toggle(false);
        ReportStats();

        ui.SetForPlayerFinished();
        playerFinished = true;

        // Training races only count down the remaining tutorial races. Other races submit best lap
        // and total time, flagging whether the race had more than one lap.
        if (PlayerData.trainingRaces > 0) {
            PlayerData.trainingRaces--;
        } else {
            GameServices.ReportTimes(Global.raceData.trackInfo, track.GetBestLapTimeForPlayer(0), track.GetTotalTimeForPlayer(0), track.lapCount > 1);
        }
        PlayerData.Save();
    }

    public void ReportStats() {
        CarInfo info = Global.raceData.carInfos[0];
        PlayerStats.AddCarCompletion(info.model, info.skin);

        TrackInfo trackInfo = Global.raceData.trackInfo;
        PlayerStats.AddTrackCompletion(trackInfo.track, trackInfo.reversed, track.GetBestLapTimeForPlayer(0));

        PlayerStats.SetNewMaxSpeed(ui.speedDisplay.achievedMaxSpeed);

        PlayerStats.Save();
    }

    public void PlayerGoesWrongWay() {
        ui.wrongWayDisplay.Play();
    }

    public void ToggleAuxCam() {
        auxCam.SetActive(!auxCam.activeSelf);
    }

    public void ToggleSettings() {
        // settings comes from a child SettingsMenu and may be absent, in which case the toggle
        // does nothing.
        if (settings) {
            settings.InitWithCar(cars[0].gameObject);
            settings.ToggleAction();
        }
    }

    public void ResetPlayerCar(int carID) {
        // The car is moved to the position and rotation of the buoy nearest its current position.
        var nearestPoint = track.GetNearestBuoy(cars[carID].transform.position);

        cars[carID].GetComponent<CarDynamics>().ResetCarPosition(nearestPoint.position, nearestPoint.eulerAngles);

        MakeTransparent(cars[carID]);
    }

    private void MakeTransparent(Car car) {
        // Any existing check is stopped and destroyed immediately, so the GetComponent calls below
        // find the new component rather than one still pending destruction.
        if (car.gameObject.GetComponent<AfterRestartCheck>() != null) {
            car.gameObject.GetComponent<AfterRestartCheck>().PulseStop();
            DestroyImmediate(car.gameObject.GetComponent<AfterRestartCheck>());
        }
        car.gameObject.AddComponent<AfterRestartCheck>();
        car.gameObject.GetComponent<AfterRestartCheck>().PulseStart();
        // The mesh collider's object is moved to layer 28.
        car.gameObject.GetComponentInChildren<MeshCollider>().gameObject.layer = 28;
    }

    public void RestartGame() {
        // Opponents are reshuffled and lapOverride is set to -1 before the fade. The reload runs
        // Awake again, which sets lapOverride to 1.
        Global.raceData.RandomizeOpponents();
        Global.raceData.trackInfo.lapOverride = -1;
        LoadingOverlay.FadeIn(ShowAdOrContinue);
    }

    public void ShowAdOrContinue() {
        StartCoroutine(ReloadLevel());
    }

    public IEnumerator ReloadLevel(GameObject loader = null) {
        // Polls each frame until the current scene has reloaded, then destroys the optional
        // loader. ShowAdOrContinue passes no loader.
        AsyncOperation asyncOp = Application.LoadLevelAsync(Application.loadedLevel);
        while (!asyncOp.isDone) {
            yield return null;
        }
        if (loader != null) {
            Destroy(loader);
        }
    }

    public IEnumerator QuitToMain() {
        UIControl.instance.loader.SetActive(true);
        // The short wait gives the loader time to appear before the ad. Main loads only from the
        // ad's callback, which also restores the system sleep setting.
        yield return new WaitForSeconds(0.1f);

        AdManager.ShowAd(QuitToMainAction);
    }

    private void QuitToMainAction() {
        Application.LoadLevel("Main");
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }
}
