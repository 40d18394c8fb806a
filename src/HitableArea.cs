/*
 * Marks a rectangular area in the world XZ plane. Init and SetWidth size a child rect transform,
 * IsContainPoint tests points against the same width and length, and PlayHitAnimation pulses the
 * area's scale and sprite alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class HitableArea : MonoBehaviour
{
    public Transform transformRect;
    public float width;
    public float length;

    public AnimationCurve scaleCurve;

    public SpriteRenderer sr;
    /// <summary>
    /// Width goes to the rect's local X and length to its local Y.
    /// </summary>
    public void Init(float w, float l)
    {
        width = w;
        length = l;
        transformRect.localScale = new Vector3(width, length, 1);
    }
    public void Init(float w, float l, Color c)
    {
        Init(w, l);
        sr.color = c;
    }

    public void SetWidth(float w)
    {
        width = w;
        Vector3 t = transformRect.localScale;
        t.x = width;
        transformRect.localScale = t;
    }

    public void SetPositionX(float x)
    {
        Vector3 t = transform.position;
        t.x = x;
        transform.position = t;
    }

    /// <summary>
    /// Axis-aligned test around transform.position that ignores Y and rotation. Bounds are
    /// exclusive, so with x at 0 and width 2 only x strictly between -1 and 1 counts.
    /// </summary>
    public bool IsContainPoint(Vector3 point)
    {
        float x1 = transform.position.x - width * 0.5f;
        float x2 = transform.position.x + width * 0.5f;
        float z1 = transform.position.z - length * 0.5f;
        float z2 = transform.position.z + length * 0.5f;
        if (point.x > x1 && point.x < x2 && point.z > z1 && point.z < z2)
        {
            return true;
        }
        return false;
    }

    bool isPulsing;
    float originalAlpha;

    public void PlayHitAnimation()
    {
        // The string overloads are used together so a running pulse can be stopped by name before
        // a new one starts.
        StopCoroutine("DoPlayHitAnimation");
        StartCoroutine("DoPlayHitAnimation");
    }
    private IEnumerator DoPlayHitAnimation()
    {
        Color c = sr.color;
        // A pulse cut short by this one left the sprite opaque, so its recorded alpha is kept.
        if (!isPulsing)
            originalAlpha = c.a;
        isPulsing = true;
        c.a = 1;
        sr.color = c;

        float lerpPercent = 0;
        // Rate 4 runs the curve from 0 to 1 in about a quarter second; the whole object is scaled,
        // not only the rect.
        float lerpRate = 4;
        while (lerpPercent < 1)
        {
            lerpPercent += Time.deltaTime * lerpRate;
            transform.localScale = Vector3.one * scaleCurve.Evaluate(lerpPercent);
            yield return null;
        }
        c.a = originalAlpha;
        sr.color = c;
        isPulsing = false;
    }
}
