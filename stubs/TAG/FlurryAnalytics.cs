// Stands in for the studio's Flurry wrapper (TAG.FlurryAnalytics), the analytics the level mode
// reports to: the scene's instance hands the session and each event on to the Flurry SDK's
// stand-in (stubs/Flurry), which writes them to the log; nothing is sent.
using System.Collections.Generic;
using FlurrySDK;
using UnityEngine;

namespace TAG
{
    public class FlurryAnalytics : MonoBehaviour
    {
        public static FlurryAnalytics instance;

        void Awake()
        {
            instance = this;
        }

        public void StartSession(string apiKey, bool reportCrashes)
        {
            new Flurry.Builder().WithCrashReporting(reportCrashes).Build(apiKey);
        }

        public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters, bool timed)
        {
            Flurry.LogEvent(eventName, parameters);
        }
    }
}
