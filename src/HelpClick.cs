/*
 * Closes the current help screen when this object's collider is clicked.
 */
using UnityEngine;

public class HelpClick : MonoBehaviour
{
	public HelpController helpController;

	private void OnMouseDown()
	{
		helpController.CloseHelp ();
	}

}
