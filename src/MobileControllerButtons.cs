/*
 * Exposes the on-screen driving controls through a static instance. When steering uses the gyro,
 * the handbrake button moves to the tilt spot.
 */
using UnityEngine;

public class MobileControllerButtons : MonoBehaviour {
    public static MobileControllerButtons instance;

    public BoolButton throttleButton;
    public BoolButton brakeButton;
    public BoolButton handbrakeButton;
    public BoolButton gearUpButton;
    public BoolButton gearDownButton;
    public SteeringSlider steeringSlider;

    public Transform tiltHandbrakeSpot;

    private void Awake() {
        instance = this;
    }

    private void Start() {
        if (Options.SteeringWithGyro) {
            handbrakeButton.transform.localPosition = tiltHandbrakeSpot.localPosition;
        }
    }
}
