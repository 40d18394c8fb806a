using UnityEngine;

/// <summary>The match's camera; the strikers stop its shake on every serve and hit.</summary>
public class MainCamera : MonoBehaviour
{
    public bool isShakeEnable;
}
