/*
 * Spins its object about the local x axis at rotateSpeed degrees per second; Curve only holds a
 * linear 0-to-1 curve.
 */
using UnityEngine;


[System.Serializable]
public class Curve{
    public AnimationCurve curve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
}

public class Rotator : MonoBehaviour
{
    private Transform myTrans;
    public int rotateSpeed = 20;

    void Awake()
    {
        myTrans = transform;
    }

    void Update()
    {
        myTrans.Rotate(new Vector3(Time.deltaTime*rotateSpeed, 0, 0));
    }
}
