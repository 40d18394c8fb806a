// Stands in for the studio's Flurry wrapper (TAG.FlurryAnalytics), the analytics the level mode
// reports to: the scene's instance writes the session and each event to the log; nothing is sent.
using System.Collections.Generic;
using System.Linq;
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
            Debug.Log("Flurry session started");
        }

        public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters, bool timed)
        {
            Debug.Log("Flurry event " + eventName + ": " + string.Join(", ", parameters.Select(p => p.Key + " = " + p.Value)));
        }
    }
}
