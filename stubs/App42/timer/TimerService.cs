// Stands in for the App42 SDK's TimerService (com.shephertz.app42.paas.sdk.csharp.timer): the
// server clock, which is this machine's UTC clock; answers through the callback on a later frame.
using System;

namespace com.shephertz.app42.paas.sdk.csharp.timer
{
    public class TimerService
    {
        internal TimerService() { }

        /// <summary>Answers a Timer holding this machine's UTC time.</summary>
        public void GetCurrentTime(App42CallBack callBack)
        {
            Timer now = new Timer(DateTime.UtcNow);
            App42Store.Answer(callBack, () => callBack.OnSuccess(now));
        }
    }
}
