/*
 * Single-touch counterpart of the multi-touch controller. Only the first touch is read, and a
 * Began touch raycasts from the camera to pick one Touchable. That object then gets drag and
 * release calls until the touch ends or Toggle turns the controller off. Unlike the multi-touch
 * version, the callbacks carry no position.
 */
using UnityEngine;

public class STouchSCamController : MonoBehaviour
{
    Touchable touchedObject;
    public Camera cam;
    Touch touch;
    RaycastHit hit;
    Ray ray;
    public LayerMask layerMask;
    private int layerMaskVal;
    public int distance = 100;

    void Awake()
    {
        // This switch is global, so it also affects a multi-touch controller in the same scene.
        Input.multiTouchEnabled = false;
        // Cached once, so later changes to layerMask are ignored.
        layerMaskVal = layerMask.value;
    }
    
    void Start()
    {
        if (!cam)
            cam = Camera.main;
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            touch = Input.GetTouch(0);
            switch (touch.phase)
            {
                case TouchPhase.Canceled:
                case TouchPhase.Ended:
                    if (touchedObject)
                    {
                        touchedObject.OnTouchUp();
                        touchedObject = null;
                    }
                    break;

                case TouchPhase.Moved:
                    if (touchedObject)
                    {
                        touchedObject.OnTouchDrag();
                    }
                    break;

                case TouchPhase.Began:
                    ray = cam.ScreenPointToRay(touch.position);
                    hit = new RaycastHit();
                    // A miss leaves touchedObject unchanged, while a hit on something without a
                    // Touchable sets it to null.
                    if (Physics.Raycast(ray, out hit, distance, layerMaskVal))
                    {
                        touchedObject = hit.transform.GetComponent<Touchable>();
                        if (touchedObject)
                        {
                            touchedObject.OnTouchDown();
                        }
                    }
                    break;
            }
        }
    }

    public void Toggle(bool enable)
    {
        gameObject.SetActive(enable);
        if (!enable && touchedObject)
        {
            touchedObject.OnTouchUp();
            touchedObject = null;
        }
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }
}
