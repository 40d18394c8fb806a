// Stand-in for UnityEngine.Events: UnityEvent.
using System;

namespace UnityEngine.Events
{
    /// <summary>The scene gives no persistent calls and src adds no listeners, so Invoke has none to call.</summary>
    [Serializable]
    public class UnityEvent
    {
        public void Invoke() { }
    }
}
