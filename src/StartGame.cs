/*
 * Holds only an inspector reference to a car cameras controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartGame : MonoBehaviour {

	public CarCamerasController carCamerasController;
}
