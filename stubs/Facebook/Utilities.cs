// Stands in for the Facebook SDK for Unity's helper Facebook.Unity.Utilities (only TotalSeconds).
using System;

namespace Facebook.Unity
{
    public static class Utilities
    {
        private static readonly long EpochTicks = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks;

        /// <summary>Whole seconds since the Unix epoch, reading the DateTime as UTC whatever its Kind.</summary>
        public static long TotalSeconds(DateTime dateTime)
        {
            return (dateTime.Ticks - EpochTicks) / TimeSpan.TicksPerSecond;
        }
    }
}
