/*
 * With gyro steering, moves this hint to a fixed local x and removes its UIFloatingElement
 * component.
 */
using UnityEngine;

public class SetPosHelpTilt : MonoBehaviour
{

	void Start()
	{
		if (Options.SteeringWithGyro) 
		{
			gameObject.transform.localPosition = new Vector3 (-0.05189908f, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
			Destroy(GetComponent<UIFloatingElement>());
		}
	}
}
