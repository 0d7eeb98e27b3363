/*
 * Runs a 3, 2, 1, GO! countdown on a text mesh: a one-second blank, then one step per second, each
 * with a pop-in tween and a sound, after which the object hides itself. Init must run before the
 * first activation, because OnEnable restarts PlayRoutine on every activation and the routine uses
 * the cached components.
 */
using System.Collections;
using UnityEngine;

public class Countdown : MonoBehaviour {

	private Transform		tf;
	private GameObject		go;
	private	Vector3			initialScale;

	private	Material		mat;
	private	TextMesh		display;

	public AudioClip[]		soundClips;
	private AudioSource		audioSource;

	private Hashtable fadeFromParams = iTween.Hash
		("amount", 0f,
		 "time", .15f);

	private	Hashtable scaleParams = iTween.Hash
		("scale", new Vector3(.5f, .5f, .5f),
		 "time", .3f,
		 "islocal", true);

	private Hashtable fadeToParams = iTween.Hash
		("amount", 0f,
		 "time", .15f,
		 "delay", .2f);

	public void Init () {
		tf					= transform;
		go					= gameObject;
		display				= GetComponent<TextMesh>();
		mat					= renderer.material;
		initialScale		= tf.localScale;

		audioSource			= audio;
	}

	public void Play () {
		go.SetActive(true);
		// OnEnable has already started the routine inside SetActive, but the first sound plays
		// only after the routine's one-second wait, so this volume applies to every step.
		audioSource.volume = Options.SoundVolume;
	}

	private void OnEnable () {
		this.RestartCoroutine(PlayRoutine);
	}

	private IEnumerator PlayRoutine () {
		mat.SetAlpha(0f);
		yield return new WaitForSeconds(1f);
		for (var i = 3; i >= 0; i--) {
			tf.localScale = initialScale;
			display.text = i != 0 ? i.ToString() : "GO!";
			mat.SetAlpha(1f);
			iTween.FadeFrom(go, fadeFromParams);
			iTween.ScaleFrom(go, scaleParams);
			iTween.FadeTo(go, fadeToParams);
			// Clip 0 plays for the numbers and clip 1 for GO!, so soundClips needs at least two
			// entries.
			audioSource.clip = soundClips[i == 0 ? 1 : 0];
			audioSource.Play();
			yield return new WaitForSeconds(1f);
		}
		
		go.SetActive(false);
	}

	public void Reset () {
		go.SetActive(false);
		iTween.Stop(go);
	}
}
