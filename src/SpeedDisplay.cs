/*
 * Shows the drivetrain's display speed as text and as a speed bar, and records the highest speed
 * seen.
 */
using UnityEngine;

public class SpeedDisplay : MonoBehaviour {

	private Drivetrain		drivetrain;

	public TextMesh			speedDisplay;
	public TextMesh			rpmDisplay;
	public Material			speedBarMaterial;
	private float			maxSpeed;

	public	int				achievedMaxSpeed;

	public void Init (Drivetrain dt) {
		drivetrain		= dt;
		// 3.6 converts metres per second to kilometres per hour.
		maxSpeed 		= dt.veloLimit * 2f * 3.6f;
	}

	private void Update () {
		var currentSpeed = drivetrain.GetDisplaySpeed();
		if (currentSpeed > achievedMaxSpeed) {
			achievedMaxSpeed = currentSpeed;
		}
		// Ease-out curve scaled by 0.99. At half of maxSpeed, 1 - 0.5² gives 0.75, so the bar
		// shows 0.7425.
		speedBarMaterial.SetFloat("_Progress", (1f-(1f - currentSpeed / maxSpeed) * (1f - currentSpeed / maxSpeed)) * 0.99f);
		speedDisplay.text = currentSpeed.ToString();
	}
}
