using UnityEngine;

public class RotationAnimation : MonoBehaviour
{
    public Vector3 normalizeRotation;
    public float speed;

    private void Update()
    {
        // Rotates at speed per second around normalizeRotation, independent of frame rate.
        transform.eulerAngles += normalizeRotation * speed * Time.deltaTime;
    }
}
