using UnityEngine;

/// <summary>
/// The pedal help's animation: the pedals are pressed in and let out until Stop.
/// </summary>
public class HelpPedals : MonoBehaviour
{
	private Vector3 pressedScale = new Vector3(0.8f, 0.8f, 0.8f);
	private Vector3 releasedScale = Vector3.one;
	private float pressTime = 0.5f;

	public void Init()
	{
		Press();
	}

	private void Press()
	{
		// Scaled by the pause scale, as HelpSteering does, so it takes about half a real second.
		iTween.ScaleTo(gameObject, iTween.Hash("scale", pressedScale, "time", pressTime * Time.timeScale, "easeType", iTween.EaseType.easeOutCubic,
			"oncompletetarget", gameObject, "oncomplete", "Release"));
	}

	private void Release()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("scale", releasedScale, "time", pressTime * Time.timeScale, "easeType", iTween.EaseType.easeOutCubic,
			"oncompletetarget", gameObject, "oncomplete", "Press"));
	}

	public void Stop()
	{
		iTween.Stop(gameObject);
		transform.localScale = releasedScale;
	}
}
