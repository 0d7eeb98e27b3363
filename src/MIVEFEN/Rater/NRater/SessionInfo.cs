/*
 * Static counters shared process-wide, stored apart from the same-named class in the Example
 * namespace.
 */
using UnityEngine;

namespace MIVEFEN.Rater.NRater
{
    public static class SessionInfo
    {
        public static int Session;
        public static int GameCounter;
        public static int GameBalance;
        public static int WonInARow;
    }
}
