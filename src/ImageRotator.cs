/*
 * Spins its object about the z axis at speed degrees per second.
 */
using UnityEngine;

public class ImageRotator : MonoBehaviour
{
    public int speed;
    void Update()
    {
        transform.Rotate(0, 0, Time.deltaTime * speed);

    }
}
