/*
 * Stores the camera in Awake so the static Get can return it.
 */
using UnityEngine;

public class MainCam : MonoBehaviour {
    private static Camera cam;

    private void Awake() {
        cam = camera;
    }

    public static Camera Get() {
        return cam;
    }
}
