/*
 * Spins the object about its own Z axis at _Speed degrees per second.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    public float _Speed = 0;

    void Update()
    {
        transform.Rotate(0, 0, _Speed * Time.deltaTime, Space.Self);
    }
}
