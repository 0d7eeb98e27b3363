using UnityEngine;

/// <summary>
/// The race clock. time counts the seconds since Run, and the running time is shown in the race UI.
/// </summary>
public class Timer : MonoBehaviour
{
	public static float time;

	private float startTime;
	private bool running;

	private void Awake()
	{
		time = 0f;
	}

	public void Run()
	{
		startTime = Time.time;
		time = 0f;
		running = true;
	}

	private void Update()
	{
		if (running)
		{
			time = Time.time - startTime;
			UIControl.instance.timeDisplay.text = FormatTime(time);
		}
	}

	/// <summary>
	/// Minutes, seconds and hundredths, cut rather than rounded: 83.456 gives "1:23.45".
	/// </summary>
	public static string FormatTime(float seconds)
	{
		int hundredths = (int)(seconds * 100f);
		return string.Format("{0}:{1:00}.{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
	}
}
