using UnityEngine;

/// <summary>
/// The in-race settings panel, holding the option controls. Options are saved when it closes.
/// </summary>
public class SettingsMenu : MonoBehaviour
{
	public GameObject panel;

	private GameObject playerCar;

	public void InitWithCar(GameObject car)
	{
		playerCar = car;
	}

	public void ToggleAction()
	{
		panel.SetActive(!panel.activeSelf);
		if (!panel.activeSelf)
		{
			Options.Save();
		}
	}
}
