// Stands in for the App42 SDK's timer answer (com.shephertz.app42.paas.sdk.csharp.timer.Timer):
// the server time a TimerService call answers with.
using System;

namespace com.shephertz.app42.paas.sdk.csharp.timer
{
    public class Timer
    {
        private readonly DateTime currentTime;

        internal Timer(DateTime currentTime)
        {
            this.currentTime = currentTime;
        }

        /// <summary>The server time, UTC (DateTimeKind.Utc).</summary>
        public DateTime GetCurrentTime()
        {
            return currentTime;
        }
    }
}
