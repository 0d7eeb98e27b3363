/*
 * Clears the event mask of this object's camera on Awake, so no layer gets mouse events from it.
 */
using UnityEngine;

public class EventMaskDisabler : MonoBehaviour
{
    void Awake()
    {
        Camera cam = GetComponent<Camera>();
        if (cam != null)
            cam.eventMask = 0;
    }
}
