/*
 * Checkpoint ring that fades and scales in when activated and fades and grows out when
 * deactivated, while facing across the camera's yaw and spinning about its own x axis. The ring
 * and this component's Update stay enabled only while the checkpoint is active.
 */
using UnityEngine;

public class DesertTrackCheckpoint : TrackCheckpoint {
	public	Renderer	ring;

	private Transform	ringTransform;
	private Transform	camTransform;
	public Axis			axis;
	public bool			reverseFace;
	public	Vector3		axisVector;
	private	float		rotationAngle;
	public	float		yRotationAngle;
	private	Vector3		initialScale;

	private void Start () {
		if(!activated) {
			enabled	= false;
			ring.enabled	= false;
		}

		camTransform	= MainCam.Get().transform;
		ringTransform	= ring.transform;
		initialScale	= ringTransform.localScale;
	}

	public override void ToggleActive (bool enable) {
		base.ToggleActive(enable);
		// ringTransform is cached in Start, so a toggle before Start only updates the base state.
		if(!ringTransform) return;
		if (enable) {
			enabled = ring.enabled = true;
			ring.material.SetAlpha(0f);
			// Starts 30% larger and transparent, then shrinks back over 0.5 s and fades in over 1
			// s.
			ringTransform.localScale = initialScale * 1.3f;
			iTween.ScaleTo(ring.gameObject, initialScale, 0.5f);
			iTween.FadeTo(ring.gameObject, 1f, 1f);
			this.Reinvoke(FadeFinished, 1.5f);
		}
		else {
			iTween.ScaleTo(ring.gameObject, initialScale * 1.3f, 1.5f);
			iTween.FadeTo(ring.gameObject, 0f, 1.5f);
			this.Reinvoke(FadeFinished, 1.5f);
		}
	}

	private void FadeFinished () {
		// Reads activated when the fade ends, so the ring's final visibility follows the most
		// recent toggle.
		var e = activated;
		ring.enabled	= e;
		enabled		= e;
	}

	private void Update () {
		yRotationAngle = camTransform.eulerAngles.y + 90f;
		// The spin rate is 40 degrees per second times num, so a checkpoint with num 0 does not
		// spin.
		rotationAngle += Time.deltaTime * 40f * num;
		ringTransform.eulerAngles = new Vector3(rotationAngle, yRotationAngle, 0f);
	}

	public enum Axis {
		up,
		down,
		left,
		right,
		forward,
		back
	}
}
