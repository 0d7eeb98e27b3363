/*
 * Plays spark particles on either side of the object while it scrapes along colliders that use the
 * game's wall physics material. On first contact, the contact point's local position picks a side.
 * While contact lasts, speed and angle decide each physics step whether to play or stop. On
 * leaving the wall, both sides are cleared.
 */
using UnityEngine;

public class SparkController : MonoBehaviour {

	public ParticleSystem leftSparkles;
	public ParticleSystem rightSparkles;
	
	private bool leftSparklesOn;
	private bool rightSparklesOn;
	
	private PhysicMaterial wallMaterial;

	private void Start()
	{
		wallMaterial = GameController.instance.wallMaterial;
		
		StopSparkles();
	}

	private void PlaySparkles()
	{
		if (rightSparklesOn) rightSparkles.Play();
		if (leftSparklesOn) leftSparkles.Play();
	}

	private void StopSparkles()
	{
		rightSparkles.Stop();
		leftSparkles.Stop();
	}

	private void OnCollisionEnter(Collision collInfo)
	{
		if (collInfo.contacts.Length > 0 && collInfo.collider.sharedMaterial == wallMaterial)
		{
			Vector3 pos = collInfo.contacts[0].point;
			
			Vector3 newPos = transform.InverseTransformPoint(pos);
			// For example, a local contact x of 0.8 arms the right side, while points within plus
			// or minus 0.5 arm neither side.
			if (newPos.x > 0.5f) rightSparklesOn = true;
			else if (newPos.x < -0.5f) leftSparklesOn = true;
		}
	}

	private void OnCollisionExit(Collision collInfo)
	{
		if (collInfo.collider && collInfo.collider.sharedMaterial == wallMaterial)
		{
			StopSparkles();
			rightSparklesOn = false;
			leftSparklesOn = false;
		}
	}

	private void OnCollisionStay(Collision collInfo)
	{
		// A factor of 10 scales the speed down, so a relative speed of 8 gives a massFactor of
		// 0.8.
		if (collInfo.collider && collInfo.collider.sharedMaterial == wallMaterial) UpdateSparkles(collInfo, 10);
	}

	private float UpdateSparkles(Collision collInfo, float factor = 1)
	{
		float massFactor = collInfo.relativeVelocity.magnitude / factor;

		float count = 0f;

		if (collInfo.contacts.Length > 0)
		{
			// This is 1 for a glancing scrape along the surface and 0 for a head-on hit.
			count = 1f - Mathf.Abs(Vector3.Dot(collInfo.contacts[0].normal, collInfo.relativeVelocity.normalized));
		}

		float intensity = Mathf.Clamp01(massFactor * count);

		// For example, a massFactor of 0.8 with a count of 0.5 gives 0.4, which plays sparks.
		if (intensity > 0.3)
		{
			PlaySparkles();
		}
		else
		{
			StopSparkles();
		}

		return intensity;
	}
}
