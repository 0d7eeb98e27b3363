/*
 * Runs the base button touch handling, then plays its sound through the AudioControl singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonWithSound : Button {
	public SoundType type;

	public override void OnTouchDown()
	{
		base.OnTouchDown();
		AudioControl.instance.Play(type);
	}
	
}
