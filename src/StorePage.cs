/*
 * The premium-unlock store screen. Start initializes in-app purchases, and the page closes itself
 * when the premium-unlocked event fires. While active, it counts as a shop screen for ads and
 * treats escape as back. Buying first checks reachability and shows the noNet object instead when
 * there is no network.
 */
using UnityEngine;

public class StorePage : MonoBehaviour, IEscapeBackable {
    public GameObject noNet;

    void Start() {
        StoreManager.InitIAP();
        PlayerData.PremiumUnlockedEvent += UnlockPurchased;
    }

    void OnDestroy() {
        PlayerData.PremiumUnlockedEvent -= UnlockPurchased;
    }

    void OnEnable() {
        AdManager.EnteredShop();
        EscapeButtonHandler.Register(this);
    }

    void OnDisable() {
        AdManager.LeftShop();
        EscapeButtonHandler.Deregister(this);

    }

    void UnlockPurchased() {
        gameObject.SetActive(false);

    }

    void BackAction() {
        gameObject.SetActive(false);
        MenuController.instance.StoreHidden();
    }

    public void UnlockAction() {
		// Only NotReachable blocks the purchase; any other reachability goes on to the store.
		if (Application.internetReachability == NetworkReachability.NotReachable){
			noNet.SetActive(true);
			
		}
		else {
			StoreManager.Buy();
		}
    }

    void RestoreAction() {
        StoreManager.Restore();
    }

    public void EscapeButtonAction() {
        BackAction();
    }
}
