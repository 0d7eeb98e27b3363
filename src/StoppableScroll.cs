/*
 * A ScrollRect whose current drag can be cut off from code. After StopDrag, the next drag event
 * ends the gesture, and drag events are dropped until a new drag begins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StoppableScroll : ScrollRect
{
    bool dragStop = false;
    public void StopDrag()
    {
        dragStop = true;
    }

	public override void OnBeginDrag(PointerEventData eventData)
	{
		dragStop = false;
		base.OnBeginDrag(eventData);
	}

    public override void OnDrag(PointerEventData eventData)
    {
        if (dragStop == true)
        {
            // Clearing dragging and calling OnEndDrag makes the ScrollRect treat the gesture as
            // released.
            eventData.dragging = false;
            OnEndDrag(eventData);
            return;
        }
        base.OnDrag(eventData);
    }

}
