// Stands in for the Flurry analytics SDK for Unity (FlurrySDK.Flurry): only what AnalyticsManager
// calls. A plain stand-in: nothing is sent; each event is written to the log (Debug.Log) with its
// parameters once a session has been built, and fails before that.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FlurrySDK
{
    public class Flurry
    {
        public enum LogLevel { VERBOSE }
        public enum EventRecordStatus { FlurryEventFailed, FlurryEventRecorded }

        static bool sessionStarted;

        public class Builder
        {
            public Builder WithCrashReporting(bool crashReporting) { return this; }
            public Builder WithLogEnabled(bool logEnabled) { return this; }
            public Builder WithLogLevel(LogLevel logLevel) { return this; }

            /// <summary>Starts the session that the events are recorded in.</summary>
            public void Build(string apiKey)
            {
                sessionStarted = true;
                Debug.Log("Flurry: session started for " + apiKey);
            }
        }

        public static string GetAgentVersion() { return "stand-in"; }
        public static string GetReleaseVersion() { return "stand-in"; }
        public static void SetReportLocation(bool reportLocation) { }

        public static EventRecordStatus LogEvent(string eventName)
        {
            return LogEvent(eventName, new Dictionary<string, string>());
        }

        public static EventRecordStatus LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            if (!sessionStarted) return EventRecordStatus.FlurryEventFailed;
            Debug.Log("Flurry: " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
            return EventRecordStatus.FlurryEventRecorded;
        }
    }
}
