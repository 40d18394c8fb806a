using UnityEngine;

/// <summary>A camera placement: position, rotation and field of view.</summary>
public class CameraFixtures
{
    public Vector3 camPosition;
    public Vector3 camRotation;
    public float fov;
}
