/*
 * Sets isPressed true while touched; on release it falls back to keepPressed, so keepPressed true
 * holds it pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoolButton : MultiTouchable
{
	public bool isPressed;
	public bool keepPressed;
	// Use this for initialization
	void Awake ()
	{
		isPressed = keepPressed;
	}

	public override void OnTouchUp()
	{
		isPressed = keepPressed;
	}

	public override void OnTouchDown(Vector2 touchPosition)
	{
		isPressed = true;
	}
}
