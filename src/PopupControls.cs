/*
 * Asks which steering mode to use. Either choice is stored in Options and continues through
 * MenuController.ControlsChosen. The popup listens for escape only while active, and escape
 * cancels.
 */
using UnityEngine;

public class PopupControls : MonoBehaviour, IEscapeBackable {

    public void Toggle(bool enable) {
        gameObject.SetActive(enable);
    }

    public bool IsActive() {
        return gameObject.activeSelf;
    }
    void SwipeAction() {
        Options.SteeringWithGyro = false;
        Continue();
    }
    void TiltAction() {
        Options.SteeringWithGyro = true;
        Continue();
    }

    void Continue() {
        MenuController.instance.ControlsChosen();
    }


    void OnEnable() {
        EscapeButtonHandler.Register(this);
    }

    void OnDisable() {
        EscapeButtonHandler.Deregister(this);
    }

    void CancelAction() {
        MenuController.instance.ControlsCancelled();
    }

    public void EscapeButtonAction() {
        CancelAction();
    }
}
