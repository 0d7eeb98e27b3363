using UnityEngine;

/// <summary>
/// Keeps a control at its laid-out distance from one side of the screen whatever the screen's
/// shape. The layout is made for 16:9; halfScreenHeight is half the screen's height in the parent's
/// units.
/// </summary>
public class UIFloatingElement : MonoBehaviour
{
	public enum UIFloatSide
	{
		Left,
		Right
	}

	public UIFloatSide side = UIFloatSide.Right;
	public float halfScreenHeight = 1f;

	private const float layoutAspect = 16f / 9f;
	private float layoutX;
	private float adjustedX = float.NaN;

	private void Start()
	{
		AdjustPosition();
	}

	/// <summary>
	/// A position set since the last adjustment counts as the new laid-out one, so calling this
	/// again does not move the control twice.
	/// </summary>
	public void AdjustPosition()
	{
		if (transform.localPosition.x != adjustedX)
		{
			layoutX = transform.localPosition.x;
		}
		float shift = halfScreenHeight * (Device.ScreenAspectRaw - layoutAspect);
		adjustedX = layoutX + (side == UIFloatSide.Right ? shift : -shift);
		transform.SetLocalPositionX(adjustedX);
	}
}
