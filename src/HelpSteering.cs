/*
 * Animates the steering hint for gyro steering by rocking this object between -30 and 0 degrees
 * about local z. Two tweens call each other on completion, so the loop runs until Stop is called.
 * For swipe steering it shows the swipe tutorial instead, hides itself and sets the label text.
 */
using UnityEngine;

public class HelpSteering : MonoBehaviour
{

	private Vector3	downRotVec = new Vector3(0, 0, -30);
	private float rotationTime = 2;
	public TextMesh label;
	public GameObject swipeTut;

	public void Init()
	{
        if (Options.SteeringWithGyro)
        {
            MoveDown();
        }
        else
        {
            swipeTut.SetActive(true);
            this.gameObject.SetActive(false);
            label.text = "Swipe on the left side of"+System.Environment.NewLine +"the screen to turn the car";
        }
	}

	private void MoveDown()
	{
		// The tween duration is multiplied by the current time scale.
		iTween.RotateTo(this.gameObject, iTween.Hash("rotation", downRotVec, "time", rotationTime * Time.timeScale, "isLocal", true, "easeType", iTween.EaseType.easeOutCubic, "oncompletetarget", this.gameObject, 
			"oncomplete", "MoveUp"));
	}

	private void MoveUp()
	{
		iTween.RotateTo(this.gameObject, iTween.Hash("rotation", Vector3.zero, "time", rotationTime * Time.timeScale, "isLocal", true, "easeType", iTween.EaseType.easeOutCubic, "oncompletetarget", this.gameObject, 
			"oncomplete", "MoveDown"));
	}

	public void Stop()
	{
		iTween.Stop (this.gameObject);
	}

}
