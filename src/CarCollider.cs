using UnityEngine;

/// <summary>
/// Marks a car's collider, so a trigger it enters can tell which car it was.
/// </summary>
public class CarCollider : MonoBehaviour
{
	public Car car;
}
