/*
 * Pops only while alive, so a hidden balloon waiting to respawn ignores hits.
 */
using UnityEngine;

public class BlueBalloonObject : BalloonObject
{
    public override void OnHit()
    {
        if (isAlive)
        {
            DestroyMe();
        }
    }
}
