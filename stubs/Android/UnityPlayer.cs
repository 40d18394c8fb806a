// Stand-in for Unity's Android player class (com.unity3d.player.UnityPlayer) as the game's Java
// plugins see it: the current activity, and UnitySendMessage, which calls the method of the named
// object on the main thread on the next frame.
using UnityEngine;

namespace com.unity3d.player
{
    /// <summary>The game's Android activity; plugins are made with it.</summary>
    public class Activity { }

    public static class UnityPlayer
    {
        public static Activity currentActivity = new Activity();

        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            Engine.Later(0f, () =>
            {
                GameObject target = GameObject.Find(objectName);
                if (target != null) target.SendMessage(methodName, message);
            });
        }
    }
}
