// Stand-in for the Umeng analytics SDK: each called member is recorded in a list and printed.
using System;
using System.Collections.Generic;

namespace Umeng
{
    public static class Analytics
    {
        public static readonly List<string> calls = new List<string>();

        /// <summary>
        /// The call is only recorded and printed; the real SDK sends it to the Umeng service.
        /// </summary>
        internal static void Record(string call)
        {
            calls.Add(call);
            Console.WriteLine("[Umeng] " + call);
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Record("StartWithAppKeyAndChannelId " + appKey + " " + channelId);
        }

        public static void Event(string eventId)
        {
            Record("Event " + eventId);
        }
    }

    public static class GA
    {
        public static void StartLevel(string level)
        {
            Analytics.Record("StartLevel " + level);
        }

        public static void FinishLevel(string level)
        {
            Analytics.Record("FinishLevel " + level);
        }

        public static void FailLevel(string level)
        {
            Analytics.Record("FailLevel " + level);
        }

        public static void SetUserLevel(int level)
        {
            Analytics.Record("SetUserLevel " + level);
        }
    }
}
