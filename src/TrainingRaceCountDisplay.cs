/*
 * Shows how many training races are left, for example "2 training\nrace left!", or hides itself
 * when none remain.
 */
using UnityEngine;

public class TrainingRaceCountDisplay : MonoBehaviour {
	void Awake () {
		if(PlayerData.trainingRaces > 0) {
			GetComponent<TextMesh>().text = PlayerData.trainingRaces + " training\nrace left!";
		}
		else {
			gameObject.SetActive(false);
		}
	}
}
