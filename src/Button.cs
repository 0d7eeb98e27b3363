using UnityEngine;

/// <summary>
/// A touch calls methodToCall on control, private methods included.
/// </summary>
public class Button : Touchable
{
	public MonoBehaviour control;
	public string methodToCall;

	public override void OnTouchDown()
	{
		control.SendMessage(methodToCall);
	}
}
