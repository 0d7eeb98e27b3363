/*
 * Race results overlay that hides the place rows beyond the number of cars and fills rows by
 * finishing place. It can flip every shown row between total time and best lap time together.
 */
using UnityEngine;

public class RaceFinishedOverlay : MonoBehaviour {
	public TextMesh				timeLabel;
	public RaceFinishedPlace[]	places;
	private int					placeCount;
	public TextMesh				raceAgainLabel;
	public GameObject			backButton;
	public GameObject			backLabel;

	private bool				showingTotalTimes = true;
	
	private void Awake () {
		placeCount = Global.raceData.carInfos.Length;
		// Rows run up to index 3, so places needs four entries.
		for(var i = placeCount; i < 4; i++)
			places[i].Hide();
		timeLabel.text = "time";
	}

	public void SetForTutorial() {
		raceAgainLabel.text = "continue";
		backButton.SetActive(false);
		backLabel.SetActive(false);
	}

	public void SetFinished (int place, string name, bool isPlayer, string totalTime, string bestLapTime) {
		// place is a 0-based index into places. The name is cut to 16 characters here, and the row
		// shortens it further.
		places[place].Set(name.ShortenTo(16), isPlayer, totalTime, bestLapTime);
	}

	private void SwapTimesAction () {
		showingTotalTimes = !showingTotalTimes;
		// The header starts as "time", so the first swap shows "best lap time".
		timeLabel.text = showingTotalTimes ? "total time" : "best lap time";
		for (int i = 0; i < placeCount; i++) {
			places[i].SwapDisplays();
		}
	}
	
	public void Toggle (bool enable) {
		gameObject.SetActive(enable);
	}
}
