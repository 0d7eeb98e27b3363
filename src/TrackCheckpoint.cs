/*
 * A trigger that fires a static event with the car id and checkpoint number whenever a car
 * collider enters it.
 */
using UnityEngine;
using EventExtensions;

public class TrackCheckpoint : MonoBehaviour {

    public static event EventDelegate<int, int> PassedEvent;
	
    public int num;
    protected bool activated;

	private void OnTriggerEnter(Collider other)
	{
		CarCollider carC = other.GetComponent<CarCollider>();
		// Colliders without a CarCollider are ignored.
		if (carC)
		{
            PassedEvent.Fire(carC.car.id, num);
		}
    }

	public virtual void ToggleActive(bool enable)
	{
		activated = enable;
	}
}
