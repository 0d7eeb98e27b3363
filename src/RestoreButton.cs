/*
 * A button that hides itself at start when the store reports that purchases cannot be restored.
 */
using UnityEngine;

public class RestoreButton : ButtonWithSound {

    void Start() {
        if (!StoreManager.CanRestore()) {
            gameObject.SetActive(false);
        }
    }
}
