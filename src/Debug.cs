/*
 * Wraps UnityEngine.Debug so logging, line drawing and asserts can be stripped. Every method
 * except isDebugBuild has Conditional("DEBUG"), so in builds without that symbol the compiler
 * drops each call along with its argument expressions. The class is in the global namespace, so an
 * unqualified Debug in a file that imports UnityEngine resolves here and not to UnityEngine.Debug.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Debug
{

    /// <summary>
    /// This property is not conditional, so it is always callable. It reports Unity's debug-build
    /// flag, which is separate from the DEBUG symbol.
    /// </summary>
    public static bool isDebugBuild
    {
        get
        {
            return UnityEngine.Debug.isDebugBuild;
        }
    }

    [Conditional("DEBUG")]
    public static void Log(object message)
    {
        UnityEngine.Debug.Log(message);
    }

    [Conditional("DEBUG")]
    public static void Log(object message, Object context)
    {
        UnityEngine.Debug.Log(message, context);
    }

    [Conditional("DEBUG")]
    public static void LogError(object message)
    {
        UnityEngine.Debug.LogError(message);
    }

    [Conditional("DEBUG")]
    public static void LogError(object message, Object context)
    {
        UnityEngine.Debug.LogError(message, context);
    }

    [Conditional("DEBUG")]
    public static void LogWarning(object message)
    {
        // Unlike Log, the message is turned into a string first, so a null message throws here.
        UnityEngine.Debug.LogWarning(message.ToString());
    }

    [Conditional("DEBUG")]
    public static void LogWarning(object message, Object context)
    {
        UnityEngine.Debug.LogWarning(message.ToString(), context);
    }

    [Conditional("DEBUG")]
    public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0, bool depthTest = true)
    {
        UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
    }

    [Conditional("DEBUG")]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0, bool depthTest = true)
    {
        UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest);
    }

    [Conditional("DEBUG")]
    public static void Assert(bool condition)
    {
        if (!condition)
        {
            throw new Exception();
        }
    }
}
