/*
 * Blinks the object when the player has at least one training race, starting 3 s after Init: it is
 * hidden for 0.5 s and shown for 1 s per cycle. It stays hidden after the seventh hide.
 */
using UnityEngine;

public class FirstTimeHelp : MonoBehaviour {
	
	private int blinkTimes;

	public void Init () {
		if(PlayerData.trainingRaces > 0)
			this.Invoke(Blink, 3f);
	}

	private void Blink () {
		if (gameObject.activeSelf) {
			gameObject.SetActive(false);
			// The post-increment lets counts 0 through 5 reschedule, so the hide at count 6 is the
			// last.
			if(blinkTimes++ < 6)
				this.Invoke(Blink, 0.5f);
		}
		else {
			gameObject.SetActive(true);
			this.Invoke(Blink, 1f);
		}
	}
}
