/*
 * A popup that hides itself by deactivating its GameObject when cancelled.
 */
using UnityEngine;

public class Popup : MonoBehaviour {

    void Hide() {
        gameObject.SetActive(false);
    }
    void CancelAction() {
        Hide();
    }
}
