/*
 * Passes a car's speed, acceleration and handling values, in that order, to three stat bars
 * through SetProgress.
 */
using UnityEngine;

public class CarStatsDisplay : MonoBehaviour 
{
	public StatBars speedBar;
	public StatBars accelBar;
	public StatBars handlingBar;
	
	public void SetStats(float speed, float accel, float handling)
	{
		speedBar.SetProgress(speed);
		accelBar.SetProgress(accel);
		handlingBar.SetProgress(handling);
	}
}
