/*
 * Shows three debug buttons of 200×100 pixels, stacked from the top of the screen and centered
 * horizontally by subtracting half the width. The latest instance to wake replaces the static
 * instance. The first button runs UpdateValue again.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameAdControll : MonoBehaviour
{
    public Text inGameCount;
    public Text adLoaded;

    public GameObject inGameCanvas;
    public static InGameAdControll instance;
    private void Awake()
    {
        instance = this;
        UpdateValue();
    }

    void UpdateValue()
    {
    }

        void OnGUI()
    {
        if (GUI.Button(new Rect(Screen.width / 2 - 100, 0, 200, 100), "+1 InGameCount"))
        {
            UpdateValue();
        }
        
        if (GUI.Button(new Rect(Screen.width / 2 - 100, 100, 200, 100), "Is Video NI Ready ?"))
        {
        }

        
        
        if (GUI.Button(new Rect(Screen.width / 2 - 100, 200, 200, 100), "Play video NI"))
        {
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
