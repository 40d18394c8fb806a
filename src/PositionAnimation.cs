/*
 * While enabled, moves the object from `startPos` to `targetPos` along `curve` over `time`
 * seconds, then jumps back to the start and repeats. Disabling stops the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PositionAnimation : MonoBehaviour
{
    public Transform startPos,targetPos;
    public float time;
    public AnimationCurve curve;

    Coroutine coroutine;
    //---Enable/Disable

    void OnEnable(){
        coroutine = StartCoroutine(StartAnimation());
    }

    void OnDisable(){
        StopCoroutine(coroutine);
    }

    IEnumerator StartAnimation()
    {
        float i;
        float rate = 1/time;
        while(true)
        {
            i = 0f;
            while(i<1)
            {
                i += Time.deltaTime * rate;
                transform.position = Vector3.Lerp(startPos.position, targetPos.position, curve.Evaluate(i));
                yield return 0;
            }
            // This extra frame holds the end pose for one frame before the next cycle restarts
            // near `startPos`.
            yield return 0;
        }   
    }


}
