/*
 * A no-network warning. Continuing records the dismissal in the static hasBeenIgnored and goes on
 * to load the race. Escape continues rather than cancels.
 */
using UnityEngine;

public class PopupNoNet : MonoBehaviour, IEscapeBackable {
    public static bool hasBeenIgnored = false;

    void CancelAction() {
        gameObject.SetActive(false);
    }
    void ContinueAction() {
        hasBeenIgnored = true;
        gameObject.SetActive(false);

        MenuController.instance.ContinueFromTrackSelect();
    }

    void OnEnable() {
        EscapeButtonHandler.Register(this);
    }
    void OnDisable() {
        EscapeButtonHandler.Deregister(this);

    }
    public void EscapeButtonAction() {
        ContinueAction();
    }
}
