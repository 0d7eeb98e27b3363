/*
 * Runs a chained tutorial of three help screens over an almost frozen game: pedals, then steering,
 * then reset. Each start saves the time scale into the static oldTimeScale, slows time to near
 * zero, mutes audio and blocks the pause menu; each close restores these. CloseHelp finds the open
 * screen by its active flag and schedules the next screen with Invoke.
 */
using UnityEngine;

public class HelpController : MonoBehaviour
{

	public GameObject 	helpPedalsObj;
	public GameObject 	helpSteeringObj;
	public GameObject	helpResetObj;

	public HelpPedals		helpPedals;
	public HelpSteering 	helpSteering;
	public GameObject 		underlay;
	public static float oldTimeScale;

	/// <summary>
	/// Near zero rather than zero, so the game is almost frozen while help is shown.
	/// </summary>
	private float timePauseScale = 0.00001f;

	public UIControl uiControl;

    private float musicVolume;
    private float soundVolume;

	public void Init()
	{
		underlay.SetActive(true);
	}

    private void StopSound()
    {
        // Volumes are saved before zeroing so RestartSound can restore them; each StopSound needs
        // a matching RestartSound.
        musicVolume = Options.MusicVolume;
        soundVolume = Options.SoundVolume;
        Options.MusicVolume = 0;
        Options.SoundVolume = 0;
        // Forces the first car's sound controller to apply the zero volumes now, since fixed
        // updates follow the slowed time scale.
        GameController.instance.cars[0].GetComponent<SoundController>().ForceFixedUpdate();
    }

    private void RestartSound()
    {
        Options.MusicVolume = musicVolume;
        Options.SoundVolume = soundVolume;
    }

	public void HelpPedalsStart()
	{
        StopSound();
        uiControl.CheckPauseMenuStatus();
		// Saved before the change; all three start methods overwrite this same static value.
		oldTimeScale = Time.timeScale;
		Time.timeScale = timePauseScale;
		helpPedalsObj.SetActive (true);
		helpPedals.Init ();
        EscapeButtonHandler.canShowPause = false;
	}

	private void CloseHelpPedals()
	{
		Time.timeScale = oldTimeScale;
        RestartSound();
		helpPedalsObj.SetActive (false);
		helpPedals.Stop ();
		underlay.SetActive (false);
        EscapeButtonHandler.canShowPause = true;
	}

	private void CloseHelpSteering()
	{
		helpSteeringObj.SetActive (false);
		helpSteering.Stop ();
		underlay.SetActive (false);
		Time.timeScale = oldTimeScale;
        RestartSound();
        EscapeButtonHandler.canShowPause = true;
	}

	public void CloseHelp()
	{
			// The order is pedals, then steering 3 seconds later, then reset 5 seconds later; if
			// neither of the first two is active, the reset screen is closed.
			if (helpPedalsObj.activeSelf)
			{
				CloseHelpPedals();
				// The Invoke delay follows the time scale, which the close call has just restored.
				Invoke ("HelpSteeringStart", 3);
			}
			else if (helpSteeringObj.activeSelf)
			{
				CloseHelpSteering();
				Invoke ("HelpReset", 5);
			}
			else CloseHelpReset();
	}

	private void HelpSteeringStart()
	{
        StopSound();
        uiControl.CheckPauseMenuStatus();
		oldTimeScale = Time.timeScale;
		Time.timeScale = timePauseScale;
		Init ();
		helpSteeringObj.SetActive (true);
		helpSteering.Init ();
        EscapeButtonHandler.canShowPause = false;
	}

	private void HelpReset()
	{
        StopSound();
        uiControl.CheckPauseMenuStatus();
		oldTimeScale = Time.timeScale;
		Time.timeScale = timePauseScale;
		Init ();
		helpResetObj.SetActive (true);
        EscapeButtonHandler.canShowPause = false;
	}

	private void CloseHelpReset()
	{
		helpResetObj.SetActive (false);
		underlay.SetActive (false);
		Time.timeScale = oldTimeScale;
        RestartSound();
        EscapeButtonHandler.canShowPause = true;
	}

}
