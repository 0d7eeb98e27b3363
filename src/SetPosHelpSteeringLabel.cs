/*
 * With gyro steering, moves the label to a fixed local x and removes its UIFloatingElement
 * component.
 */
using UnityEngine;

public class SetPosHelpSteeringLabel : MonoBehaviour
{

	void Start()
	{
		if (Options.SteeringWithGyro) 
		{
			gameObject.transform.localPosition = new Vector3 (0.01223665f, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
			Destroy(GetComponent<UIFloatingElement>());
		}
	}

}
