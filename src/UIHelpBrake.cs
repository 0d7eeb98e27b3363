/*
 * When gyro steering is on at Start, moves this element to the left. It sets local X to -1.4414
 * and sets its UIFloatingElement side to Left before calling AdjustPosition.
 */
using UnityEngine;

public class UIHelpBrake : MonoBehaviour
{
    void Start()
    {
        if(Options.SteeringWithGyro)
        {
            gameObject.transform.localPosition = new Vector3(-1.4414f, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
            GetComponent<UIFloatingElement>().side = UIFloatingElement.UIFloatSide.Left;
            GetComponent<UIFloatingElement>().AdjustPosition();
        }
    }
}
