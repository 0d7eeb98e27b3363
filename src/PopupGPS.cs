/*
 * A popup offering game-services sign-in. The static instance is set only by Init, which
 * MenuController.Awake calls, so Show and Hide do nothing before then. While visible, it counts as
 * a shop screen for ads and treats escape as cancel.
 */
using UnityEngine;

public class PopupGPS : MonoBehaviour, IEscapeBackable {
    private static PopupGPS instance;

    public void Init() {
        instance = this;
    }

    public static void Show() {
        if (instance) instance.gameObject.SetActive(true);
    }
    public static void Hide() {
        if (instance) instance.gameObject.SetActive(false);
    }

    void CancelAction() {
        gameObject.SetActive(false);
    }
    void ContinueAction() {
        GameServices.AuthenticatePlayer();
    }

    void OnEnable() {
        EscapeButtonHandler.Register(this);
		AdManager.EnteredShop();
    }
    void OnDisable() {
        EscapeButtonHandler.Deregister(this);
		AdManager.LeftShop();
    }
    public void EscapeButtonAction() {
        CancelAction();
    }
}
