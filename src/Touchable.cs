/*
 * Empty overridable touch callbacks for the single-touch controller, with no positions.
 */
using UnityEngine;

public abstract class Touchable: MonoBehaviour {

    public virtual void OnTouchDown()
    {    
    }

    public virtual void OnTouchDrag()
    {
    }

    public virtual void OnTouchUp()
    {
    }
}
