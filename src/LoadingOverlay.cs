/*
 * A full-screen overlay that covers a scene load: it fades to black, then to white, then shows
 * loading dots and a hint, and later fades away. It also serves as a tap-to-continue panel around
 * the trial race. Awake sets a static instance so other classes can call FadeIn, FadeOut and
 * EnableCol without a reference, so Awake must run before any of them. FadeIn stores a callback in
 * a static field, and FadeInBlack runs it only after both fade stages finish. The post-trial-race
 * methods swap the renderer's material and add or remove a Button component on the collider's
 * object, so a tap closes the hint.
 */
using UnityEngine;
using System.Collections;

public class LoadingOverlay : MonoBehaviour {
    public static LoadingOverlay instance;
    /// <summary>
    /// Set by each FadeIn call and read when FadeInBlack ends, so a later FadeIn overwrites the
    /// callback of an earlier one.
    /// </summary>
    private static System.Action actionAfterFade;
    /// <summary>
    /// Renderer.material hands back a per-renderer material, so the color and alpha changes below
    /// affect only this overlay.
    /// </summary>
    private Material mat;
    public bool enabledAtStart;
    public GameObject hint;
    public GameObject hintTutorial;
    public GameObject hintTutorialPostRace;
    public GameObject[] dots;
    /// <summary>
    /// Number of dots currently shown; AnimDots cycles it from 1 up to dots.Length and then back to
    /// 0.
    /// </summary>
    private int visibleDotCount;

    public Renderer loadingRenderer;
    public Collider loadingCollider;
    public GameController gameController;
    public UnityEngine.Material loaderMat;
    public UnityEngine.Material originalLoaderMat;

    void Awake() {
        instance = this;
        mat = loadingRenderer.material;
        // The renderer and collider share one on/off state: while visible, the collider also
        // receives taps (OnMouseDown).
        loadingCollider.enabled = loadingRenderer.enabled = enabledAtStart;
    }

    public static void FadeIn(System.Action actionAfter) {
        actionAfterFade = actionAfter;
        instance.FadeInInstance();
    }

    public void FadeInInstance() {
        loadingRenderer.enabled = true;
        loadingCollider.enabled = true;
        this.StartCoroutine(FadeInBlack);
    }

    public static void FadeOut() {
        instance.FadeOutInstance();
    }

    public void FadeOutInstance() {
        this.StartCoroutine(FadeOutColor);
    }

    /// <summary>
    /// Ramps alpha from 0 to 1 over 0.3 s; for example, with t = 0.15 s left the alpha is 1 -
    /// 0.15/0.3 = 0.5. It then waits for FadeInColor to finish before running the stored callback.
    /// </summary>
    IEnumerator FadeInBlack() {
        float t = 0.3f;
        mat.color = new Color(0f, 0f, 0f, 0f);
        // Shows the fully transparent color for one frame before the ramp starts.
        yield return null;

        while ((t = t - Time.deltaTime) >= 0f) {
            mat.SetAlpha(1f - t / 0.3f);
            yield return null;
        }

        // The loop stops once t goes negative, so the last alpha it set can fall short of 1; this
        // sets the exact final value.
        mat.SetAlpha(1f);
        yield return this.StartCoroutine(FadeInColor);

        // Runs only once the screen is fully white and the dots and hint are showing;
        // MenuController passes LoadGame here.
        actionAfterFade();
    }

    public void DestroyOverlay() {
        StartCoroutine(GameController.instance.ReloadLevel(LoadingOverlay.instance.gameObject));
    }

    IEnumerator FadeInColor() {
        float t = 0.3f;

        while ((t = t - Time.deltaTime) >= 0f) {
            // t/0.3 runs from 1 down to 0, so the color moves from black to white; with t = 0.075
            // s left it is a quarter of the way back toward black, so mostly white.
            mat.color = Color.Lerp(Color.white, Color.black, t / 0.3f);
            yield return null;
        }

        mat.color = Color.white;

        if (dots != null && dots.Length > 0) {
            // Starts the dot cycle after 0.1 s, repeating every 0.5 s; nothing in this class
            // cancels it.
            this.InvokeRepeating(AnimDots, 0.1f, 0.5f);
        }

        // While training races remain, the tutorial hint is shown instead of the regular one.
        if (PlayerData.trainingRaces > 0) {
            if (hintTutorial != null) hintTutorial.SetActive(true);
        }
        else {
            if (hint != null) hint.SetActive(true);
        }
        yield return null;
    }

    IEnumerator FadeOutColor() {
        float t = 0.3f;
        mat.color = Color.white;
        var whiteAlpha = new Color(1f, 1f, 1f, 0f);

        while ((t = t - Time.deltaTime) >= 0f) {
            // Keeps the white color and lowers alpha from 1 to 0 over 0.3 s. Afterwards the
            // renderer and collider are turned off so the overlay stops taking taps; the dots and
            // hints are not hidden here.
            mat.color = Color.Lerp(Color.white, whiteAlpha, 1f - t / 0.3f);
            yield return null;
        }

        loadingRenderer.enabled = false;
        loadingCollider.enabled = false;
    }

    void AnimDots() {
        visibleDotCount++;
        // With 3 dots the shown count goes 1, 2, 3, 0, 1, …; the first visibleDotCount dots are
        // active and the rest are hidden.
        if (visibleDotCount > dots.Length) {
            visibleDotCount = 0;
        }

        for (int i = 0; i < visibleDotCount; ++i) {
            dots[i].SetActive(true);
        }

        for (int i = visibleDotCount; i < dots.Length; ++i) {
            dots[i].SetActive(false);
        }
    }

    /// <summary>
    /// Acts only during the trial race: a tap dismisses the overlay and starts the race, and the
    /// pause menu is allowed again.
    /// </summary>
    void OnMouseDown() {
        if (!MenuController.isTrialRace) return;
        FadeOut();
        // Turns off this object's BoxCollider so further taps do nothing until EnableCol turns it
        // back on.
        GetComponent<BoxCollider>().enabled = false;
        if (instance.hintTutorial != null) instance.hintTutorial.SetActive(false);
        gameController.StartRaceWithDelay();
        EscapeButtonHandler.canShowPause = true;

    }

    /// <summary>
    /// Sets the overlay up as a tap-to-start panel (collider, tutorial hint, loader material) and
    /// blocks the pause menu; it is the counterpart of OnMouseDown.
    /// </summary>
    public static void EnableCol() {
        instance.GetComponent<BoxCollider>().enabled = true;
        if (instance.hintTutorial != null) instance.hintTutorial.SetActive(true);
        instance.GetComponent<MeshRenderer>().material = instance.loaderMat;
        EscapeButtonHandler.canShowPause = false; 
    }

    public void EnablePostTrialRaceHint() {
        if (instance.hintTutorialPostRace != null) instance.hintTutorialPostRace.SetActive(true);
        
    }

    /// <summary>
    /// Shows the overlay with the post-race hint and attaches a Button that calls
    /// ClosePostTrialRaceHint by name. MenuController.Start calls this after a trial race.
    /// </summary>
    public void EnablePostTrialRaceHintMenu() {
        loadingCollider.enabled = true;
        if (instance.hintTutorialPostRace != null) instance.hintTutorialPostRace.SetActive(true);
        loadingRenderer.enabled = true;
        loadingRenderer.material = instance.loaderMat;
        loadingCollider.gameObject.AddComponent<Button>().control = this;
        loadingCollider.gameObject.GetComponent<Button>().methodToCall = "ClosePostTrialRaceHint";
        EscapeButtonHandler.canShowPause = false;
    }

    /// <summary>
    /// Undoes EnablePostTrialRaceHintMenu: it restores the original material, hides the renderer,
    /// removes the added Button and allows the pause menu again.
    /// </summary>
    public void ClosePostTrialRaceHint() {
        FadeOut();
        instance.hintTutorialPostRace.SetActive(false);
        loadingRenderer.material = instance.originalLoaderMat;
        loadingRenderer.enabled = false;
        Destroy(loadingCollider.gameObject.GetComponent<Button>());
        EscapeButtonHandler.canShowPause = true;
    }
}
