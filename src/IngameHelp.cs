/*
 * Each time the help is enabled, it shows either the tilt-steering visuals or the swipe-steering
 * visuals, depending on the gyro option.
 */
using UnityEngine;

public class IngameHelp : MonoBehaviour {
	public GameObject steerTilt;
	public GameObject steerTiltBG;
	public GameObject steerSwipe;

	public GameObject swipeHandbrakeObject;
	public GameObject swipeHandbrakeText;
	public GameObject tiltHandbrakeObject;
	public GameObject tiltHandbrakeText;
	public GameObject steerLable;

	private void OnEnable () {
		if (Options.SteeringWithGyro) {
			steerTilt.SetActive(true);
			steerTiltBG.SetActive(true);
			steerSwipe.SetActive(false);
			// The steering label is hidden only for gyro steering; the swipe branch leaves it as
			// it is.
			steerLable.SetActive(false);
		} else {
			steerTilt.SetActive(false);
			steerTiltBG.SetActive(false);
			steerSwipe.SetActive(true);
		}
	}
}
