/*
 * At start, shrinks this object uniformly when the device reports a Ratio54 screen aspect; other
 * aspects keep the authored scale.
 */
using UnityEngine;

public class HelpReset43 : MonoBehaviour
{
    void Start()
    {
        if (Device.ScreenAspect == ScreenRatio.Ratio54)
        {
            gameObject.transform.localScale = new Vector3(0.8882185f, 0.8882185f, 0.8882185f);
        }
    }
}
