/*
 * A slide-to-unlock handle. Dragging moves it along local x between startX and endX, and passing
 * 90% calls StorePage.UnlockAction. When released, Update eases it back toward startX. The
 * component's enabled flag is used so that Update runs only while the handle springs back.
 */
using UnityEngine;

public class StoreUnlocker : Touchable {
    private Transform tf;
    public Camera mainCam;

    public float startX;
    public float endX;
    private float length;
    private bool unlockTriggered = false;

    public StorePage control;

    void Awake() {
        tf = transform;
        length = endX - startX;
        enabled = false;
    }

    void Update() {
        float progress = (tf.localPosition.x - startX) / length;

        // Each frame keeps 90% of the progress, so the handle eases back (0.5, 0.45, 0.405, …) and
        // snaps to startX at or below 1%.
        if (progress <= 0.01f) {
            enabled = false;
            tf.SetLocalPositionX(startX);
        }
        else {
            tf.SetLocalPositionX(startX + length * progress * 0.9f);
        }
    }

    public override void OnTouchDown() {
        enabled = false;
    }

    public override void OnTouchDrag() {
        Vector3 pos = mainCam.ScreenToWorldPoint(Input.mousePosition);
        float newLocalX = Mathf.Clamp(pos.x, startX, endX);
        
        tf.SetLocalPositionX(newLocalX);

        float progress = (newLocalX - startX) / length;
        if (progress > 0.9f && !unlockTriggered) {
            TriggerUnlock();
        }
    }

    public override void OnTouchUp() {
        // After an unlock has triggered, the handle stays put until ResetUnlock re-enables the
        // spring-back.
        if (!unlockTriggered) enabled = true;
    }

    void TriggerUnlock() {
        // Blocks repeat triggers for 3 s, until ResetUnlock clears the flag and restarts the
        // spring-back.
        unlockTriggered = true;

        this.Reinvoke(ResetUnlock, 3f);
        control.UnlockAction();
    }

    void ResetUnlock(){
        unlockTriggered = false;
        enabled = true;
    }

}
