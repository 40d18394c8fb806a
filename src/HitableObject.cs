/*
 * Base for objects the ball can hit; OnHit does nothing unless overridden.
 */
using UnityEngine;
using UnityEngine.Events;

public class HitableObject : MonoBehaviour
{
    public virtual void OnHit()
    {
    }
}
