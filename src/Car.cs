using UnityEngine;

/// <summary>
/// On the root of every car: its model, its place in GameController.cars and its driver's name.
/// </summary>
public class Car : MonoBehaviour
{
	public CarModel type;
	public int id;
	public string playerName;

	public void Init(int id, string name)
	{
		this.id = id;
		playerName = name;
	}

	public Transform GetTransform()
	{
		return transform;
	}
}
