/*
 * Routes Escape presses to a stack of back handlers. Init creates the listener and subscribes to
 * it, the newest registered item gets each press, and with nothing registered the application
 * quits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EscapeButtonHandler
{
    public static List<IEscapeBackable> backStack = new List<IEscapeBackable>();
    public static bool canShowPause = true;

    public static void Init()
    {
        EscapeButtonListener.Create();
        EscapeButtonListener.EscapeEvent += EscapePressed;
    }

    private static void EscapePressed()
    {
        // While canShowPause is false, presses are ignored entirely, including the quit.
        if(!canShowPause)
            return;
        
        if (backStack.Count > 0)
        {
            int index = backStack.Count - 1;
            backStack[index].EscapeButtonAction();
        }
        else
        {
            Application.Quit();
        }
    }

    public static void Register(IEscapeBackable item)
    {
        // Duplicates are allowed, and Deregister removes only the first match.
        backStack.Add(item);
    }

    public static void Deregister(IEscapeBackable item)
    {
        if(backStack.Contains(item))
            backStack.Remove(item);
    }

    public static void Reset()
    {
        backStack.Clear();
    }
}
