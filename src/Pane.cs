/*
 * Base for the menu panes that MenuController shows and hides. Visibility is the GameObject's own
 * active flag, and subclasses may override all three members.
 */
using UnityEngine;

public class Pane : MonoBehaviour {
	public virtual void Toggle(bool enable){
		gameObject.SetActive(enable);
	}

    public virtual bool IsActive() {
        return gameObject.activeSelf;
    }

    public virtual void CancelButtonAction() {
        
    }
}
