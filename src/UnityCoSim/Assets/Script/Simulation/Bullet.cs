/*
 * Flies forward 20 units per physics step by default and is removed outside the same bounds as
 * BlackBall. On entering a trigger tagged BlackBall it scores a point, updates the high score,
 * then destroys both the ball and itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public SimulationManager _SimulationManager;
    public float _fSpeed = 20f;

    void FixedUpdate()
    {
        transform.localPosition += transform.localRotation * Vector3.forward * _fSpeed; // arena units

        if (Mathf.Abs(transform.localPosition.x) > 600 || transform.localPosition.y < -100 || transform.localPosition.y > 1100 ||
            transform.localPosition.z < -100 || transform.localPosition.z > 1100)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "BlackBall")
        {
            _SimulationManager.Game3GetPoint();
            _SimulationManager.Set_HighScore3();
            Destroy(other.gameObject);
            Destroy(gameObject);
        }
    }
}
