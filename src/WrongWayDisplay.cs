/*
 * After a 0.2-second delay, toggles the renderer every half second, six times, then hides it.
 */
using UnityEngine;

public class WrongWayDisplay : MonoBehaviour {
	Renderer r;
	int blinkNum;
	
	void Awake () {
		r = renderer;
	}
	
	public void Play () {
		blinkNum = 0;
		this.ReinvokeRepeating(Blink, 0.2f, 0.5f);
	}
	
	void Blink () {
		r.enabled = !r.enabled;
		blinkNum++;
		if (blinkNum >= 6) {
			this.CancelInvoke(Blink);
			r.enabled = false;
		}
	}
}
