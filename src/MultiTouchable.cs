/*
 * Empty overridable touch callbacks for the multi-touch controller. Positions arrive in screen
 * pixels.
 */
using UnityEngine;

public abstract class MultiTouchable: MonoBehaviour {

    public virtual void OnTouchDown(Vector2 position)
    {    
    }

    public virtual void OnTouchDrag(Vector2 position)
    {
    }

    public virtual void OnTouchUp()
    {
    }
}
