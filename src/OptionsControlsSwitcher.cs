/*
 * Shows which steering mode is chosen by giving the tilt and swipe icons an active or inactive
 * material based on Options.SteeringWithGyro. It refreshes on each enable and after each choice,
 * so it also reflects changes made elsewhere, such as in the controls popup.
 */
using UnityEngine;

public class OptionsControlsSwitcher : MonoBehaviour {
    public Material activeTilt;
    public Material inactiveTilt;
    public Material activeSwipe;
    public Material inactiveSwipe;
    public Renderer tiltRenderer;
    public Renderer swipeRenderer;

    void OnEnable() {
        Refresh();
    }

    private void Refresh() {
        if (!Options.SteeringWithGyro) {
            tiltRenderer.material = inactiveTilt;
            swipeRenderer.material = activeSwipe;
        }
        else {
            tiltRenderer.material = activeTilt;
            swipeRenderer.material = inactiveSwipe;
        }
    }

    void SwipeChosenAction() {
        Options.SteeringWithGyro = false;
        Refresh();
    }

    void TiltChosenAction() {
        Options.SteeringWithGyro = true;
        Refresh();
    }
}
