/*
 * With gyro steering, moves this control to the left and the throttle control to a fixed x,
 * re-runs both floating elements' position adjustment, and resizes both box colliders. This
 * collider's centre depends on screen aspect: Ratio169 or unset, Ratio1610, or Ratio32; any other
 * aspect keeps the existing centre.
 */
using UnityEngine;

public class SetSteeringPos : MonoBehaviour
{

	public BoxCollider throttleCol;
	// Use this for initialization
	void Start ()
	{
        if (Options.SteeringWithGyro) 
        {
			gameObject.transform.localPosition = new Vector3 (-1.248845f, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
			// The side is set before AdjustPosition, so the adjustment uses the left side.
			GetComponent<UIFloatingElement>().side = UIFloatingElement.UIFloatSide.Left;
			GetComponent<UIFloatingElement>().AdjustPosition();
			GetComponent<BoxCollider>().size = new Vector3(3.5f,3,0);
			if(Device.ScreenAspect == ScreenRatio.Ratio169 || Device.ScreenAspect == ScreenRatio.RatioUnset)
			{
				GetComponent<BoxCollider>().center = new Vector3(0.85f,0.69f,0);
			}
			if(Device.ScreenAspect == ScreenRatio.Ratio1610)
			{
				GetComponent<BoxCollider>().center = new Vector3(0.26f,0.69f,0);
			}
			if(Device.ScreenAspect == ScreenRatio.Ratio32)
			{
				GetComponent<BoxCollider>().center = new Vector3(-0.06f,0.69f,0);
			}
			
			// The throttle x is set first, and its floating element then adjusts from that
			// position.
			throttleCol.gameObject.transform.localPosition = new Vector3 (1.347552f, throttleCol.gameObject.transform.localPosition.y, throttleCol.gameObject.transform.localPosition.z);
			throttleCol.gameObject.GetComponent<UIFloatingElement>().AdjustPosition();
			throttleCol.size = new Vector3(5,3.26f,0);
			throttleCol.center = new Vector3(-1.05f, 0.78f, 0);
		}
	}
}
