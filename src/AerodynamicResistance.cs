/*
 * Applies quadratic air drag each physics step, opposite to the rigidbody's velocity.
 */
using UnityEngine;

public class AerodynamicResistance : MonoBehaviour {
	
	public float Cx = 0.3f; // 0.3
	public float Area = 1.858f; //1.858	
	public float dragForce;
	
	Rigidbody body;
	CarDynamics cardynamics;

		// Use this for initialization
	void Start () {
		body = rigidbody;
		cardynamics = GetComponent<CarDynamics>();
	}
	
	void FixedUpdate () {
		
				if (body.velocity.sqrMagnitude <= 0.001f)
			    {
						dragForce = 0F;
				}
				else
			    {
						// Example: at 20 m/s with airDensity 1.2, 0.5 × 0.3 × 1.858 × 1.2 × 400 ≈
						// 134 N.
						dragForce = (0.5f * Cx * Area * cardynamics.airDensity * body.velocity.sqrMagnitude);
				}

				body.AddForce (-dragForce * body.velocity.normalized);
	}
}
