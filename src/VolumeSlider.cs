/*
 * A drag slider for music or sound volume, chosen by isMusic. Dragging maps the pointer's x
 * between startX and endX to a 0–1 volume and stores it in Options. The indicator then moves to
 * match and the bar shrinks. The bar's texture scale tracks its width, so the texture is cropped
 * rather than squashed.
 */
using UnityEngine;

public class VolumeSlider : Touchable {
    public bool isMusic;

    public float startX, endX;
    float length;

    private float currentVolume;

    private Transform indicator;
    public Camera mainCam;

    private Material barMat;
    public Transform bar;
    private Vector3 initialBarScale;
    private Vector3 currentBarScale;

    void Awake() {
        indicator = transform;
        barMat = bar.renderer.material;

        // The bar's scale at Awake is taken as its full-volume width.
        currentBarScale = initialBarScale = bar.localScale;

        length = endX - startX;
    }

    void Start() {
        currentVolume = isMusic ? Options.MusicVolume : Options.SoundVolume;

        SetIndicatorForCurrentVolume();
    }

    void SetIndicatorForCurrentVolume() {
        // Places the indicator at startX + volume × length; for example, startX -1, endX 1 and
        // volume 0.25 put it at -0.5.
        indicator.SetLocalPositionX(currentVolume * (length) + startX);

        currentBarScale.x = initialBarScale.x * currentVolume;
        bar.localScale = currentBarScale;

        barMat.mainTextureScale = new Vector2(currentVolume, 1);
    }

    void ChangeVolume(float vol) {
        currentVolume = vol;

        if (isMusic) {
            Options.MusicVolume = currentVolume;
        }
        else {
            Options.SoundVolume = currentVolume;
        }
    }

    public override void OnTouchDrag() {
        Vector3 pos = mainCam.ScreenToWorldPoint(Input.mousePosition);
        // A pointer at x 0 with startX -1 and endX 1 gives volume 0.5; positions past either end
        // clamp to 0 or 1.
        ChangeVolume(Mathf.Clamp01((pos.x - startX) / length));
        SetIndicatorForCurrentVolume();
    }

    public override void OnTouchUp() {
    }
}
