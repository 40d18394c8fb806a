/*
 * Plain data holders for network play: one carries shot velocity, hit, swipe, direction and spin
 * fields, the other a user name and a position array.
 */
using UnityEngine;

public class NetworkData
{
    public bool isVelocitySend;
    public float[] velocity;

    public bool isUserHitSend;
    public bool isDoubleTapOn;
    public float swipeSpeed;
    public float[] direction;
    public float spinDepth;
}

public class PlayerData
{
    public string userName = string.Empty;
    public float[] pos;
}
