/*
 * Tracks race progress for every car, with car 0 as the player. Checkpoint passes arrive through
 * the static TrackCheckpoint.PassedEvent and drive lap counting, lap times and the wrong-way
 * warning. Race order comes from each car's nearest index on a closed loop of buoys, counted from
 * startBuoy. Init must run before SetupCars, which allocates the per-car arrays that Update and
 * the event handler index. Subclasses change the checkpoint setup and the HUD through the virtual
 * members.
 */
using UnityEngine;

public class TrackController : MonoBehaviour {
	public static TrackController	instance;

	private GameController	control;

	public bool				isReverse;
	public int					lapCount;
	public int					checkpointCount;
	public TrackCheckpoint[]	checkpoints;
	public Transform[]			startLocations;
	public Transform			recorderStartLocation;
	public PlayerProgress[]	playerProgresses;

	protected TextMesh	lapDisplay;
	private TextMesh	bestLapTimeDisplay;
	protected TextMesh	positionDisplay;

	public Transform[]	buoys;
	public Transform[]	carsPositions;
	public int[]		carsBuoys;
	public bool[]		passedStart;
	public int			startBuoy;
	protected bool		positionUpdateEnabled;

	private int			lastDisplayedPlayerPosition  = -1;
	private bool		isGoingCorrectWayGlobal = true;

	private void Awake() {
		// Puts every rigidbody under the track to sleep so it stays still until something touches
		// it.
		var trackRigidbodies = GetComponentsInChildren<Rigidbody>();
		foreach(var rb in trackRigidbodies)
			rb.Sleep();
	}

	public virtual void Init(GameController control, int lapOverride = -1) {
		instance = this;

		this.control = control;
		// -1 keeps the lapCount set on the component.
		if(lapOverride != -1) lapCount = lapOverride;

		lapDisplay 	= UIControl.instance.lapDisplay;
		bestLapTimeDisplay = UIControl.instance.bestLapDisplay;
		bestLapTimeDisplay.gameObject.SetActive(false);
		positionDisplay = UIControl.instance.placeDisplay;
		positionDisplay.gameObject.SetActive(false);

		SetupCheckpoints();
		TrackCheckpoint.PassedEvent += CheckpointPassed;

		var trackInfo = Global.raceData.trackInfo;
		// A startBuoy of 0 means a per-track index is used. For StreetGrid and Canyon, isReverse
		// is also taken from the track's reversed flag, inverted for Canyon. Country picks only
		// the index.
		if (startBuoy == 0) {
			if (trackInfo.track == TrackInfo.Track.StreetGrid) {
				startBuoy = 342;
				isReverse = trackInfo.reversed;
			}
			else if (trackInfo.track == TrackInfo.Track.Canyon) {
				startBuoy = 243;
				isReverse = !trackInfo.reversed;
			}
			else if (trackInfo.track == TrackInfo.Track.Country) {
				if (trackInfo.reversed) {
					startBuoy = 355;
				} else {
					startBuoy = 427;
				}
			}
		}

		// Ranking is skipped for tracks with 15 or fewer buoys.
		positionUpdateEnabled = buoys.Length > 15;

		UpdateLapDisplayForPlayer(0);
	}

	private void Update() {
		UpdatePositions();
		UpdatePositionDisplayForPlayer(playerProgresses[0].currentPosition);
	}

	private void OnDestroy() {
		TrackCheckpoint.PassedEvent -= CheckpointPassed;
	}

	protected virtual void SetupCheckpoints () {
		for(int i = 0; i < checkpoints.Length; i++)
			checkpoints[i].num = i;

		// -1 makes every checkpoint count, so crossing checkpoint 0 again completes a lap.
		if(checkpointCount == -1)
			checkpointCount = checkpoints.Length;

		checkpoints[0].ToggleActive(true);
	}

	public virtual void SetupCars(Car[] cars) {
		playerProgresses			= new TrackController.PlayerProgress[cars.Length];
		carsPositions				= new Transform[cars.Length];
		carsBuoys					= new int[cars.Length];
		passedStart				= new bool[cars.Length];

		for(var i = 0; i < cars.Length; i++) {
			playerProgresses[i]	= new PlayerProgress(lapCount);

			// Needs at least as many start locations as cars.
			cars[i].transform.CopyPosRotFrom(i == 0 ? startLocations[0] : startLocations[i]);

			carsPositions[i]		= cars[i].transform;
			carsBuoys[i]			= startBuoy;
			passedStart[i] = false;
		}
	}

	private void UpdatePositions() {
		if(!positionUpdateEnabled)
			return;

		for (int carID = 0; carID < carsPositions.Length; carID++) {
			var pos = carsPositions[carID].position;
			// The buoys form a loop, so the index before 0 is the last buoy and the index after
			// the last is 0.
			var prevBuoyPosition = buoys[carsBuoys[carID] > 0 ? carsBuoys[carID] - 1 : buoys.Length - 1].position;
			var nextBuoyPosition = buoys[carsBuoys[carID]].position;
			var nextNextBuoyPosition = buoys[carsBuoys[carID] < buoys.Length - 1 ? carsBuoys[carID] + 1 : 0].position;

			var prevBuoyDistance = (prevBuoyPosition - pos).sqrMagnitude;
			var nextBuoyDistance = (nextBuoyPosition - pos).sqrMagnitude;
			var nextNextBuoyDistance = (nextNextBuoyPosition - pos).sqrMagnitude;

			// Each frame the index moves at most one step each way. Both tests use distances taken
			// before either shift, so if both hold, the index ends where it started.
			if (nextNextBuoyDistance < nextBuoyDistance)
				carsBuoys[carID] = carsBuoys[carID] < buoys.Length - 1 ? carsBuoys[carID] + 1 : 0;
			if (prevBuoyDistance < nextBuoyDistance)
				carsBuoys[carID] = carsBuoys[carID] > 0 ? carsBuoys[carID] - 1 : buoys.Length - 1;

			playerProgresses[carID].currentPosition = CalcPosition(carID);
			if (!passedStart[carID] && carsBuoys[carID] == startBuoy) 
				passedStart[carID] = true;

			// isGoingCorrectWayGlobal holds the result of the latest out-of-order checkpoint by
			// any car, and it clears this car's start flag whenever the car sits on startBuoy.
			if (!isGoingCorrectWayGlobal && carsBuoys[carID] == startBuoy)
				passedStart[carID] = false;
		}
	}

	/// <summary>
	/// Returns 1 plus the number of cars counted as ahead. A car is ahead if it has more laps, or
	/// has finished (any other car). On the same lap it is ahead if it has passed the start and
	/// sits farther along the loop from startBuoy. Going forward, indices rise and wrap: with
	/// startBuoy 342, a car at 10 is ahead of one at 400. In reverse, indices fall.
	/// </summary>
	private int CalcPosition(int carID) {
		var position = 1;

		for (int k = 0; k < carsPositions.Length; k++) {
			var progress = playerProgresses[k];
			var playerProgress = playerProgresses[carID];
			var buoy = carsBuoys[carID];
			var otherBuoy = carsBuoys[k];

			if (progress.currentLap > playerProgress.currentLap || progress.finished && k != carID
				|| (progress.currentLap == playerProgress.currentLap 
					&& (isReverse && buoy < startBuoy && (otherBuoy < buoy || otherBuoy > startBuoy)
						|| isReverse && buoy > startBuoy && otherBuoy < buoy && otherBuoy > startBuoy
						|| !isReverse && buoy < startBuoy && otherBuoy > buoy && otherBuoy < startBuoy
						|| !isReverse && buoy > startBuoy && (otherBuoy > buoy || otherBuoy < startBuoy))
					&& passedStart[k])) {
				position++;
			}
			else if (otherBuoy == buoy && k != carID && passedStart[k]) {
				var carPosition = carsPositions[carID].position;
				var otherCarPosition = carsPositions[k].position;
				float distanceToNextBuoy;
				if (carsBuoys[carID] < buoys.Length - 1) {
					distanceToNextBuoy = (buoys[carsBuoys[carID] + 1].position - carPosition).sqrMagnitude;
				}
				else {
					distanceToNextBuoy = (buoys[0].position - carPosition).sqrMagnitude;
				}
				float otherDistanceToNextBuoy; 
				if (carsBuoys[k] < buoys.Length - 1) {
					otherDistanceToNextBuoy = (buoys[carsBuoys[k] + 1].position - otherCarPosition).sqrMagnitude;
				}
				else {
					otherDistanceToNextBuoy = (buoys[0].position - otherCarPosition).sqrMagnitude;
				}
				float distanceToPrevBuoy; 
				if (carsBuoys[carID] > 0) {
					distanceToPrevBuoy = (buoys[carsBuoys[carID] - 1].position - carPosition).sqrMagnitude;
				}
				else {
					distanceToPrevBuoy = (buoys[buoys.Length - 1].position - carPosition).sqrMagnitude;
				}
				float otherDistanceToPrevBuoy; 
				if (carsBuoys[k] > 0) {
					otherDistanceToPrevBuoy = (buoys[carsBuoys[k] - 1].position - otherCarPosition).sqrMagnitude;
				}
				else {
					otherDistanceToPrevBuoy = (buoys[buoys.Length - 1].position - otherCarPosition).sqrMagnitude;
				}
				if (isReverse && distanceToPrevBuoy / distanceToNextBuoy > otherDistanceToPrevBuoy / otherDistanceToNextBuoy
					|| !isReverse && distanceToNextBuoy / distanceToPrevBuoy > otherDistanceToNextBuoy / otherDistanceToPrevBuoy)
					position++;
			}
		}
		return position;
	}

	public void CheckpointPassed(int carID, int checkpointNum) {
		var progress = playerProgresses[carID];

		// The expected checkpoint is current + 1, or 0 after checkpointCount - 1. With 5
		// checkpoints and checkpointCount 5, current goes from -1 to 4 over passes 0 to 4. Passing
		// 0 again raises it to 5, which finishes the lap and resets it to 0.
		if (checkpointNum == progress.currentCheckpointNum + 1 || 
			progress.currentCheckpointNum == checkpointCount - 1 && checkpointNum == 0) {	// if it's the next checkpoint

			ToggleCheckpoint(carID, checkpointNum, false);
			// After an accepted pass, only crossing checkpoint checkpointCount - 1 out of order is
			// later judged as the wrong way.
			progress.lastPassedCheckpointNum = checkpointCount;
			progress.currentCheckpointNum++;
			if (progress.currentCheckpointNum >= checkpointCount) {
				LapFinished(carID, progress);
			}
			// After a lap, currentCheckpointNum is 0, so this lights checkpoint 1 rather than
			// checkpoint 0. When every checkpoint counts, the last one is followed by checkpoint 0.
			ToggleCheckpoint(carID, (progress.currentCheckpointNum+1) % checkpoints.Length, true);
		}
		else {	// we skipped some checkpoints
			if (progress.lastPassedCheckpointNum == -1) {
				progress.lastPassedCheckpointNum = checkpointCount;
			}
			// The wrong way means this checkpoint is just below the last out-of-order one, or is
			// the last after checkpoint 0. For example, passing 3 out of order and then 2 is
			// wrong.
			var isGoingCorrectWay = 
				(progress.lastPassedCheckpointNum != 0 || checkpointNum != checkpointCount - 1) 
				&& progress.lastPassedCheckpointNum - 1 != checkpointNum;
			isGoingCorrectWayGlobal = isGoingCorrectWay;
			progress.lastPassedCheckpointNum = checkpointNum;
			// Every car updates the shared flag, but only car 0 triggers the warning.
			if (carID == 0 && !isGoingCorrectWay) {
				ShowWrongWay();
			}
		}
	}

	protected virtual void ShowWrongWay() {
		control.PlayerGoesWrongWay();
	}

	protected virtual void ToggleCheckpoint(int player, int num, bool enable) {
		if (player == 0)
			checkpoints[num].ToggleActive(enable);
	}

	private void LapFinished (int carID, PlayerProgress progress) {
		// A car that has finished keeps crossing the line; its lap times are complete.
		if (!progress.finished) CalcLapTime(progress, carID == 0);

		progress.currentLap++;
		progress.currentCheckpointNum = 0;

		// RaceFinished is reported once per car, and the lap label updates only for the player
		// while laps remain.
		if (progress.currentLap >= lapCount) {
			if (!progress.finished) {
				progress.finished = true;
				control.RaceFinished(carID);
			}
		}
		else if (carID == 0) {
			UpdateLapDisplayForPlayer(progress.currentLap);
		}
	}

	public float GetBestLapTimeForPlayer (int playerID = 0) {
		return playerProgresses[playerID].bestLapTime;
	}

	public string GetBestLapTimeStringForPlayer (int playerID = 0) {
		return Timer.FormatTime(GetBestLapTimeForPlayer(playerID));
	}

	public float GetTotalTimeForPlayer (int playerID = 0) {
		return playerProgresses[playerID].GetTotalTime();
	}

	public string GetTotalTimeStringForPlayer (int playerID = 0) {
		return Timer.FormatTime(GetTotalTimeForPlayer(playerID));
	}

	private void CalcLapTime (PlayerProgress progress, bool isPlayer) {
		var time = Timer.time - progress.lastLapTime;
		// Stored at the index of the lap just completed, before LapFinished increments it. The
		// first lap is measured from lastLapTime's initial 0.
		progress.lapTimes[progress.currentLap] = time;
		progress.lastLapTime = Timer.time;

		var result = true;
		// The new time is best unless an earlier lap is strictly faster, so a tie also counts. For
		// laps of 40 and 38, 38 becomes best; a third lap of 39 does not.
		for(var i = 0; i < progress.currentLap && result; i++) {
			if(progress.lapTimes[i] < time) {
				result = false;
			}
		}

		if (result) {
			progress.bestLapTime = time;
			if(isPlayer)	UpdateBestLapTimeDisplayForPlayer(time);
		}
	}

	public virtual void UpdateLapDisplayForPlayer (int currentLap) {
		lapDisplay.text = string.Format("{0}/{1}", currentLap + 1, lapCount);
		// Pops the label from twice its size back to normal over 0.5 s.
		iTween.ScaleFrom(lapDisplay.gameObject, lapDisplay.transform.localScale * 2f, 0.5f);
	}

	public void UpdatePositionDisplayForPlayer (int currentPosition) {
		// The initial -1 forces the first write; after that, the text changes only when the place
		// changes.
		if (lastDisplayedPlayerPosition != currentPosition) {
			positionDisplay.text = string.Format("{0}/{1}", currentPosition, carsPositions.Length);
			lastDisplayedPlayerPosition = currentPosition;
		}
	}

	public void UpdateBestLapTimeDisplayForPlayer (float time) {
		bestLapTimeDisplay.gameObject.SetActive(true);
		bestLapTimeDisplay.text = "best " + Timer.FormatTime(time);
		iTween.ScaleFrom(bestLapTimeDisplay.gameObject, bestLapTimeDisplay.transform.localScale * 2f, 0.5f);
	}

	public bool HasPlayerDoneEqualLaps () {
		// Laps not yet run hold 0, so before the race ends the spread is at least the longest lap.
		var maxLapTime = Mathf.Max(playerProgresses[0].lapTimes);
		var minLapTime = Mathf.Min(playerProgresses[0].lapTimes);
		return (maxLapTime - minLapTime) < 3f;
	}

	public bool HasPlayerBarelyWon() {
		// Compares only with car 1, and the difference is signed, so any player total below car
		// 1's also returns true.
		return playerProgresses[0].GetTotalTime() - playerProgresses[1].GetTotalTime() < 1f;
	}

	public float GetTrackAngleForPlayer () {
		return buoys[carsBuoys[0]].eulerAngles.y;
	}

	public virtual Transform GetNearestBuoy (Vector3 position) {
		var mb = buoys[0];
		var md = float.MaxValue;
		// Linear scan on squared distance; on a tie, the earlier buoy wins.
		foreach(var b in buoys) {
			var d = Vector3.SqrMagnitude(position - b.position);
			if(d < md) {
				md = d;
				mb = b;
			}
		}
		return mb;
	}

	[System.Serializable]
	public class PlayerProgress {
		public int			currentLap;
		public float[]		lapTimes;
		public float		lastLapTime;
		public bool			finished;
		public int			currentPosition = 1;
		/// <summary>
		/// -1 means no checkpoint has been accepted yet, so checkpoint 0 is the first one expected.
		/// </summary>
		public int			currentCheckpointNum = -1;
		public int			lastPassedCheckpointNum = -1;
		/// <summary>
		/// Stays -1 until a lap is completed.
		/// </summary>
		public float		bestLapTime = -1f;

		public PlayerProgress() {
			// The parameterless constructor assumes 3 laps.
			lapTimes = new float[3];
		}

		public PlayerProgress(int lapCount) {
			lapTimes = new float[lapCount];
		}

		/// <summary>
		/// Sums every slot, counting laps not yet run as 0.
		/// </summary>
		public float GetTotalTime () {
			var time = 0f;
			for(var i = 0; i < lapTimes.Length; i++)
				time += lapTimes[i];
			return time;
		}
	}
}
