using UnityEngine;
using System.Collections;

    /// <summary>
    /// This class implements Delegate Extension methods on MonoBehaviour subclasses
    /// </summary>
public static class MonoBehExtensions
{
    /// <summary>
    /// Use a task(not a string) for the Invoke method
    /// </summary>
    public static void Invoke(this MonoBehaviour monoBeh, MonoBehExtensions.Task task, float newTime)
    {
        // Only the method name is passed on. The method must exist on monoBeh itself, and
        // anonymous methods will not match by name.
        monoBeh.Invoke(task.Method.Name, newTime);
    }

    /// <summary>
    /// Does the same thing as Invoke, except that it will cancel any pending Invokes via the same task
    /// </summary>
    public static void Reinvoke(this MonoBehaviour monoBeh, MonoBehExtensions.Task task, float newTime)
    {
        // Cancelling first leaves one pending call. Invoke alone would queue a second one.
        string funcName = task.Method.Name;
        monoBeh.CancelInvoke(funcName);
        monoBeh.Invoke(funcName, newTime);
    }



    /// <summary>
    /// Does the same thing as Invoke, except that it will cancel any pending Invokes via the same funcName(not the same as task)
    /// </summary>
    public static void Reinvoke(this MonoBehaviour monoBeh, string funcName, float newTime)
    {
        // CancelInvoke by name also stops repeating invokes of that method.
        monoBeh.CancelInvoke(funcName);
        monoBeh.Invoke(funcName, newTime);
    }



    /// <summary>
    /// Use tasks(not strings) to cancel Invokes
    /// </summary>
    public static void CancelInvoke(this MonoBehaviour monoBeh, MonoBehExtensions.Task task)
    {
        monoBeh.CancelInvoke(task.Method.Name);
    }


    /// <summary>
    /// Uses a task(not a string) to start repeating Invokes, starting after the delay
    /// </summary>
    public static void InvokeRepeating(this MonoBehaviour monoBeh, Task task, float delay, float rate)
    {
        monoBeh.InvokeRepeating(task.Method.Name, delay, rate);
    }



    /// <summary>
    /// Does the same thing as InvokeRepeating, except that it will cancel any repeating Invokes via the same task
    /// </summary>
    public static void ReinvokeRepeating(this MonoBehaviour monoBeh, Task task, float delay, float rate)
    {
        // Without the cancel, each call would add another repeating schedule at the same rate.
        string funcName = task.Method.Name;
        monoBeh.CancelInvoke(funcName);
        monoBeh.InvokeRepeating(funcName, delay, rate);
    }



    /// <summary>
    /// Use a coroutine task(not a string) to start a coroutine
    /// </summary>
    public static Coroutine StartCoroutine(this MonoBehaviour monoBeh, CoroutineTask task)
    {
        // Started by name, so StopCoroutine with the same name can stop it. Coroutines started
        // from an IEnumerator cannot be stopped by name.
        return monoBeh.StartCoroutine(task.Method.Name);
    }

    /// <summary>
    /// Use a coroutine task(not a string) to stop a coroutine
    /// </summary>
    public static void StopCoroutine(this MonoBehaviour monoBeh, MonoBehExtensions.CoroutineTask task)
    {
        monoBeh.StopCoroutine(task.Method.Name);
    }

    /// <summary>
    /// Restarts a coroutine using the given name as the coroutine name;
    /// </summary>
    public static Coroutine RestartCoroutine( this MonoBehaviour monoBeh, string coroName )
    {
        // Stops every running coroutine of that name before starting a single fresh one.
        monoBeh.StopCoroutine(coroName);
        return monoBeh.StartCoroutine(coroName);
    }

    /// <summary>
    /// Restarts a coroutine using the task method name as the coroutine name;
    /// </summary>
    public static Coroutine RestartCoroutine( this MonoBehaviour monoBeh, CoroutineTask task )
    {
        monoBeh.StopCoroutine(task.Method.Name);
        return monoBeh.StartCoroutine(task.Method.Name);
    }

    /// <summary>
    /// Delegate used for calling Invoke-related methods on MonoBehaviours
    /// </summary>
    public delegate void Task();
    /// <summary>
    /// Delegate type that matches that of coroutine methods
    /// </summary>
    public delegate IEnumerator CoroutineTask();
}
