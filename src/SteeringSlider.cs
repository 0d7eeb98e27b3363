/*
 * Touch slider whose position, from -1 to 1, moves an indicator between startX and endX and turns
 * a wheel graphic up to 135 degrees either way. After release, Update decays the position toward
 * zero and then disables itself until the next touch.
 */
using UnityEngine;

public class SteeringSlider : MultiTouchable {
	public float		startX;
	public float		endX;
	
	private float	length;
	private float	halfLength;

	public float		currentPosition;

	public Transform	indicator;
	public Camera mainCam;
	private bool		isHeld;

	public Transform	wheel;
	
	private void Awake () {
		length = endX - startX;
		halfLength = length / 2f;
	}

	private void Start () {
		Refresh();
	}

	private void Refresh () {
		// Maps -1..1 onto startX..endX. With startX -2 and endX 2, a position of 0.5 puts the
		// indicator at -2 + 2 × 1.5 = 1.
		indicator.SetLocalPositionX(halfLength + currentPosition * halfLength + startX);
		wheel.SetLocalEulerZ(-currentPosition * 135f);
	}

	private void Update () {
		if(!isHeld)
		{
			if(Mathf.Abs(currentPosition) > 0.005f) {
				// The decay is per frame, so it depends on frame rate; going from 1 down to 0.005
				// takes 51 frames.
				currentPosition *= 0.9f;
			}
			else {
				currentPosition = 0f;
				enabled = false;
			}
			Refresh();
		}
	}

	public override void OnTouchDown (Vector2 position) {
		isHeld = true;
		// Re-enables Update, which disables itself once the slider has returned to centre.
		enabled = true;
	}

	public override void OnTouchDrag (Vector2 touchPoint) {
		var touchPointPosition = indicator.parent.InverseTransformPoint(mainCam.ScreenToWorldPoint(touchPoint));
		// Inverts the Refresh mapping. With startX -2 and endX 2, a touch at local x 3 gives (3 +
		// 2 - 2) / 4 × 2 = 1.5, which is then clamped to 1.
		currentPosition = (touchPointPosition.x - startX - halfLength)/length*2f;

		if (currentPosition > 1f) {
			currentPosition = 1f;
		}
		else if (currentPosition < -1f) {
			currentPosition = -1f;
		}
		Refresh();
	}

	public override void OnTouchUp () {
		isHeld = false;
	}

	public void Disable () {

		gameObject.SetActive(false);
	}
}
