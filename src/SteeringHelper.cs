/*
 * Gently turns the car's yaw toward the track direction while the player throttles with almost no
 * steering. It disables itself on tracks with fewer than 15 buoys.
 */
using UnityEngine;

public class SteeringHelper : MonoBehaviour {

	private TrackController trackControl;
	private CarController carControl;
	private Transform tf;

	public float steerInputLimit = 0.05f;
	public float maxAngle = 5;
	public float correctionSpeed = 0.05f;

	public void Start()
	{
		trackControl = GameController.instance.track;
		carControl = GetComponent<CarController>();
		tf = transform;
		
		if (trackControl.buoys.Length < 15)
		{
			this.enabled = false;
		}
	}

	private void FixedUpdate()
	{
		if (Mathf.Abs(carControl.steerInput) < steerInputLimit && carControl.throttleInput > 0)
		{
			float trackAngle = trackControl.GetTrackAngleForPlayer();
			
			Vector3 angles = tf.eulerAngles;

			// Corrects only when already near the track heading, so larger deliberate turns are
			// left alone.
			if (Mathf.Abs(Mathf.DeltaAngle(angles.y, trackAngle)) < maxAngle)
			{
				// Each step closes 5% of the gap, so a 4-degree gap shrinks by 0.2 degrees.
				angles.y = Mathf.LerpAngle(angles.y, trackAngle, correctionSpeed);
				tf.eulerAngles = angles;
			}
		}
	}
}
