/*
 * Deactivates its own object on wake whenever MenuController.isTrialRace is set.
 */
using UnityEngine;

public class IsTutorialDisable : MonoBehaviour
{
	void Awake()
	{
		if (MenuController.isTrialRace)
		{
			gameObject.SetActive(false);
		}
	}
}
