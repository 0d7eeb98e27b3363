/*
 * Polls the Escape key from one persistent GameObject and raises the static EscapeEvent on each
 * frame the key goes down.
 */
using UnityEngine;

public class EscapeButtonListener : MonoBehaviour
{
    public static event EventExtensions.EventDelegate EscapeEvent;

    public static bool created;

    public static void Create()
    {
        // The static flag keeps this to one listener. On iPhone no listener is made, so
        // EscapeEvent never fires there.
        if (!created && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            new GameObject("EscapeListener") { transform = { parent = PersistentAnchor.Get() } }.AddComponent<EscapeButtonListener>();
            created = true;
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            EventExtensions.EventExtensions.Fire(EscapeEvent);
        }
    }
}
