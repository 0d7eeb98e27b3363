/*
 * With gyro steering, shows the left brake help and hides this object.
 */
using UnityEngine;

public class SetSteeringHelpPos : MonoBehaviour
{
	public GameObject brakeLeft;

	void Start()
	{
		if (Options.SteeringWithGyro) 
		{
			brakeLeft.SetActive(true);
			this.gameObject.SetActive (false);
		}
	}

}
