/*
 * Lists outcomes of a show request: Ok for success, otherwise a value naming the blocking reason.
 */
using UnityEngine;
using MIVEFEN.Rater.Controller;

namespace MIVEFEN.Rater
{
    public enum RaterShowResult
    {
        Ok,
        AlreadyShown,
        InactiveTrigger,
        AlreadyRated,
        IsNotEnabled,
        ConditionsNotSatisfied,
        ConfigBeingDownloaded,
        WindowNotReady,
        SkippedTooMuchTimes
    }
}
