/*
 * Keeps session counters in static fields, so all code in the process shares one set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace MIVEFEN.Rater.Example
{
    public static class SessionInfo
    {
        public static int Session;
        public static int GameCounter;
        public static int GameBalance;
        public static int WonInARow;
    }
}
