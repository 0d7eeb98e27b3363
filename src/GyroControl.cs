/*
 * Turns device tilt into a steering value between -1 and 1. A singleton created on first access
 * checks for a gyroscope or an accelerometer, then runs one per-frame coroutine that writes rawX
 * and currentInput. The gyroscope path falls back to the accelerometer when gravity keeps reading
 * zero.
 */
using System.Collections;
using UnityEngine;

public class GyroControl : MonoBehaviour {
    private static GyroControl instance;

    public static GyroControl Instance {
        get {
            if (instance == null) {
                Create();
            }
            return instance;
        }
    }

    private static void Create() {
        instance = CreationHelper.SpawnScriptInstance<GyroControl>(null);
        instance.Init();
        instance.StartGyro();
    }

    private Gyroscope gyro;
    private bool deviceHasGyro;
    private bool deviceHasAccel;

    /// <summary>
    /// Filter factor = (1/60) / 0.1 ≈ 0.167, so each frame the smoothed value moves about a sixth
    /// of the way toward the new reading.
    /// </summary>
    private readonly float accelerometerUpdateInterval = 1.0f / 60.0f;
    private float lowPassKernelWidthInSeconds = 0.1f;
    private Vector3 filteredAccelValue;

    public float currentInput;
    public float rawX;

    public float xLimit = 0.45f;

    private float lowPassFilterFactor = 1.0f;

    private bool logState = true;

    public void Init() {
        deviceHasGyro = SystemInfo.supportsGyroscope;
        if (deviceHasGyro) {
            gyro = Input.gyro;
            gyro.updateInterval = accelerometerUpdateInterval;
            gyro.enabled = true;

            lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
        } else {
            deviceHasAccel = SystemInfo.supportsAccelerometer;
            if (deviceHasAccel) {
                lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
            }
        }
    }

    public void StartGyro() {
        if (deviceHasGyro) {
            RestartCoroutine("GetGyroState");
        } else if (deviceHasAccel) {
            RestartCoroutine("GetAccelState");
        }
    }

    public void StopGyro() {
        StopAllCoroutines();
        if (deviceHasGyro) {
            gyro.enabled = false;
        }
    }

    private IEnumerator GetGyroState() {
        gyro.enabled = true;
        // Counts frames where gravity reads exactly zero. The frames need not be consecutive, and
        // after five the routine hands over to the accelerometer if the device has one.
        int counter = 5;
        while (true) {
            if (gyro.gravity.Equals(Vector3.zero)) {
                counter--;
            }

            if (counter <= 0) {
                deviceHasGyro = false;
                deviceHasAccel = SystemInfo.supportsAccelerometer;
                if (deviceHasAccel) {
                    lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
                    RestartCoroutine("GetAccelState");
                    yield break;
                }
            }

            rawX = gyro.gravity.x;
            // Tilt is clamped to ±xLimit and scaled to ±1. With xLimit 0.45, a rawX of 0.225 gives
            // 0.5, and anything beyond 0.45 gives 1.
            currentInput = Mathf.Clamp(rawX, -xLimit, xLimit) / (xLimit);

            yield return null;
        }
    }

    private IEnumerator GetAccelState() {
        // Seeded with the current reading so the filter does not start from zero.
        float filteredAccelValue = Input.acceleration.x;
        yield return null;
        while (true) {
            rawX = Input.acceleration.x;
            filteredAccelValue = Mathf.Lerp(filteredAccelValue, rawX, lowPassFilterFactor);

            currentInput = Mathf.Clamp(filteredAccelValue, -xLimit, xLimit) / (xLimit);

            yield return null;
        }
    }

    /// <summary>
    /// Stopping by name first keeps at most one copy of the named routine running.
    /// </summary>
    private void RestartCoroutine(string funcName) {
        StopCoroutine(funcName);
        StartCoroutine(funcName);
    }
}
