/*
 * Scales the object by the screen aspect relative to 16:9; a 4:3 screen gives (4/3)/(16/9) = 0.75.
 */
using UnityEngine;

public class ScaleToRatio : MonoBehaviour {

    void Start() {
        transform.localScale *= Device.ScreenAspectRaw / (16f / 9f);
    }
}
