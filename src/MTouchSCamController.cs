/*
 * Dispatches multi-touch input to MultiTouchable objects. Each Began touch is raycast from the
 * camera, and an object that is hit is stored in touchedObjects under that finger's id. Later
 * Moved, Ended and Canceled phases of the same finger then reach the same object, so several
 * fingers can hold different objects at once. The touch, ray, hit and touchedObject fields only
 * hold values while a frame is handled.
 */
using System.Collections.Generic;
using UnityEngine;

public class MTouchSCamController : MonoBehaviour
{
    MultiTouchable touchedObject;
    public Camera cam;
    Touch touch;
    RaycastHit hit;
    Ray ray;
    public LayerMask layerMask;
    private int layerMaskVal;
    public int distance = 100;

    Dictionary<int, MultiTouchable> touchedObjects = new Dictionary<int, MultiTouchable>();

    void Awake()
    {
        // This flag is global to Input, so the single-touch controller's Awake can switch it back
        // off.
        Input.multiTouchEnabled = true;
        // The mask is cached once, so changing layerMask after Awake has no effect on raycasts.
        layerMaskVal = layerMask.value;
    }
    
    void Start()
    {
        if (!cam)
            cam = Camera.main;
    }

    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            touch = Input.GetTouch(i);
            // Stationary touches are not handled. Example: finger 0 begins on object A, so
            // A.OnTouchDown runs and 0 maps to A. When finger 0 moves, A.OnTouchDrag gets its
            // screen position. When it ends, A.OnTouchUp runs and the entry is removed.
            switch (touch.phase)
            {
                case TouchPhase.Canceled:
                case TouchPhase.Ended:
                    if (touchedObjects.ContainsKey(touch.fingerId))
                    {
                        touchedObject = touchedObjects[touch.fingerId];
                        // If the object has been destroyed, the entry is dropped without calling
                        // OnTouchUp.
                        if (touchedObject)
                        {
                            touchedObject.OnTouchUp();
                        }
                        touchedObjects.Remove(touch.fingerId);
                    }
                    break;

                case TouchPhase.Moved:
                    if (touchedObjects.ContainsKey(touch.fingerId))
                    {
                        touchedObject = touchedObjects[touch.fingerId];
                        if (touchedObject)
                        {
                            touchedObject.OnTouchDrag(touch.position);
                        }
                        else
                        {
                            touchedObjects.Remove(touch.fingerId);
                        }
                    }
                    break;

                case TouchPhase.Began:
                    ray = cam.ScreenPointToRay(touch.position);
                    hit = new RaycastHit();
                    if (Physics.Raycast(ray, out hit, distance, layerMaskVal))
                    {
                        // Only the hit transform's own object is checked. A hit with no
                        // MultiTouchable is ignored.
                        touchedObject = hit.transform.GetComponent<MultiTouchable>();
                        if (touchedObject)
                        {
                            touchedObject.OnTouchDown(touch.position);
                            // A finger id still tracked from a touch that never ended is replaced.
                            touchedObjects[touch.fingerId] = touchedObject;
                        }
                    }
                    break;
            }
        }
    }

    public void Toggle(bool enable)
    {
        // A deactivated object gets no Update, so Clear releases objects whose fingers will never
        // report an end here.
        gameObject.SetActive(enable);
        if (!enable)
        {
            Clear();
        }
    }

    public void Clear()
    {
        foreach (var touchAble in touchedObjects.Values)
            touchAble.OnTouchUp();
        touchedObjects.Clear();
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }
}
