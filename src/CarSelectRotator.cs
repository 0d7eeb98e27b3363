/*
 * Sways the object's local Y rotation between -10 and 10 degrees on a sine of time, one full swing
 * about every 12.6 seconds, keeping the X and Z angles read in Awake.
 */
using UnityEngine;

public class CarSelectRotator : MonoBehaviour
{
	Transform tf;
	float currentAngle;
	Vector3 currentRotation;
	
	void Awake()
	{
		tf = transform;
		currentRotation = tf.localEulerAngles;
	}
	
	void Update()
	{
		currentRotation.y = Mathf.Sin(Time.time / 2f) * 10f;
		tf.localEulerAngles = currentRotation;
	}
}
