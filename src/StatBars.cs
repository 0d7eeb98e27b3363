/*
 * Shows a 0–1 fraction as a count of active bar objects, rounded down: progress 0.55 with 5 bars
 * gives floor(2.75) = 2 lit bars.
 */
using UnityEngine;

public class StatBars : MonoBehaviour {
    public GameObject[] bars;

    private bool initialized = false;

    public void SetProgress(float progress) {

        int litBarCount = Mathf.FloorToInt(progress * bars.Length);

        for (int i = 0; i < litBarCount; i++) {
            bars[i].SetActive(true);
        }
        for (int i = litBarCount; i < bars.Length; i++) {
            bars[i].SetActive(false);
        }
    }
}
