/*
 * One results row: it stores a car's total and best lap times and shows one of them, in the player
 * colour for the player's car, with long names shortened.
 */
using System.Text;
using UnityEngine;

public class RaceFinishedPlace : MonoBehaviour {
	public TextMesh	nameDisplay;
	public TextMesh	timeDisplay;
	public TextMesh	placeDisplay;
	public Color		playerColor;
	private string	totalTime;
	private string	bestLapTime;
	private string	playerName;
	private bool	isSet;

	private bool	showingTotal = true;

	public void Set (string name, bool isPlayer, string totalTime, string bestLapTime) {
		this.totalTime		= totalTime;
		this.bestLapTime	= bestLapTime;

		nameDisplay.color = timeDisplay.color = placeDisplay.color = isPlayer ? playerColor : Color.white;
		var sb = new StringBuilder();
		// Names over 10 characters become their first 8 plus "...", so a 12-character name shows
		// as 11 characters.
		if(name.Length > 10) {
			sb.Append(name.Remove(8));
			sb.Append("...");
			nameDisplay.text = sb.ToString();
		}
		else {
			nameDisplay.text = name;
		}

		isSet = true;
		RefreshDisplay();
	}

	public void RefreshDisplay () {
		// Nothing is written before Set, so swapping an unset row only flips its flag.
		if(isSet) {
			if(showingTotal)
				timeDisplay.text = totalTime;
			else
				timeDisplay.text = bestLapTime;
		}
	}

	public void SwapDisplays () {
		// Each row keeps its own flag, so rows stay in step only when every row is swapped
		// together.
		showingTotal = !showingTotal;
		RefreshDisplay();
	}

	public void Hide () {
		gameObject.SetActive(false);
	}
}
