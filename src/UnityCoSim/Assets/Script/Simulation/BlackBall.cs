/*
 * Moves forward along its own facing by _fSpeed units every physics step. It destroys itself once
 * outside x ±600 or y and z from -100 to 1100.
 */
using UnityEngine;

public class BlackBall : MonoBehaviour
{
    public SimulationManager _SimulationManager;
    public float _fSpeed;

    void FixedUpdate()
    {
        transform.localPosition += transform.localRotation * Vector3.forward * _fSpeed; // arena units

        if (Mathf.Abs(transform.localPosition.x) > 600 || transform.localPosition.y < -100 || transform.localPosition.y > 1100 ||
            transform.localPosition.z < -100 || transform.localPosition.z > 1100)
        {
            Destroy(gameObject);
        }
    }
}
