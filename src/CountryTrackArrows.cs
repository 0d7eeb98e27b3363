/*
 * Scrolls an arrow texture in thirds of its width every 0.33 s, mirrored horizontally on a
 * reversed track.
 */
using UnityEngine;

public class CountryTrackArrows : MonoBehaviour {
	public Material arrows;

	private Vector2 offset;
	private int step;
	private int maxSteps = 3;

	private void Start () {
		arrows.mainTextureScale = new Vector2 (GameController.instance.track.isReverse ? -1f : 1f, 1f);
		offset = arrows.mainTextureOffset;
		this.InvokeRepeating(StepArrowOffset, 0.2f, 0.33f);
	}
	
	private void StepArrowOffset () {
		step++;
		if (step >= maxSteps)
			step = 0;

		// Steps 1, 2 and 0 give offsets of about 0.667, 0.333 and 1.
		offset.x = 1f-((float)step/(float)maxSteps);
		arrows.mainTextureOffset = offset;
	}
}
