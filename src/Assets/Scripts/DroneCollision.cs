/*
 * Forwards trigger and collision events of the simulated drone to SimulationManager, choosing the
 * action by the tag of the other object. Most pickups are deactivated and reported, while a black
 * ball is handled here directly by painting the drone black.
 */
using UnityEngine;

public class DroneCollision : MonoBehaviour
{
    public SimulationManager _simulationManager;

    void OnTriggerEnter (Collider other)
    {
        // 타겟 + 알
        if (other.tag == "TargetBall")
        {
            _simulationManager.ContactTarget ();
        }
        // 파인드노말 - 숫자
        else if (other.tag == "GameBall1")
        {
            other.gameObject.SetActive (false);
            _simulationManager.GetBall_1 ();
        }
        else if (other.tag == "GameNum1")
        {
            other.gameObject.SetActive (false);
            _simulationManager.GetNumber (1);
        }
        else if (other.tag == "GameNum2")
        {
            other.gameObject.SetActive (false);
            _simulationManager.GetNumber (2);
        }
        else if (other.tag == "GameNum3")
        {
            other.gameObject.SetActive (false);
            _simulationManager.GetNumber (3);
        }
        else if (other.tag == "GameNum4")
        {
            other.gameObject.SetActive (false);
            _simulationManager.GetNumber (4);
        }
        // 총알 게임
        else if (other.tag == "Bullet")
        {
            other.gameObject.SetActive (false);
            _simulationManager.GetBullet (other.gameObject);
        }
        else if (other.tag == "BlackBall")
        {
            _simulationManager._bIsGame3Over = true;
            _simulationManager._audWet.Play ();
            Destroy (other.gameObject);
            _simulationManager._lblGame3GetBullet.text = "0";
            _simulationManager._Each_SimDrone1._mrDroneBody.material = _simulationManager._Each_SimDrone1._matDroneBlack;
            _simulationManager._Each_SimDrone1._mrDroneCross1.material = _simulationManager._Each_SimDrone1._matDroneBlack;
            _simulationManager._Each_SimDrone1._mrDroneCross2.material = _simulationManager._Each_SimDrone1._matDroneBlack;
            _simulationManager._Each_SimDrone1._mrDroneMotor1.material = _simulationManager._Each_SimDrone1._matDroneBlack;
            _simulationManager._Each_SimDrone1._mrDroneMotor2.material = _simulationManager._Each_SimDrone1._matDroneBlack;
            _simulationManager._Each_SimDrone1._mrDroneMotor3.material = _simulationManager._Each_SimDrone1._matDroneBlack;
            _simulationManager._Each_SimDrone1._mrDroneMotor4.material = _simulationManager._Each_SimDrone1._matDroneBlack;

            if (_simulationManager._eViewMode == EViewMode.DRONE)
            {
                _simulationManager._goViewB_Ink.SetActive (true);
            }
        }
        // 얼려버려
        else if (other.tag == "YellowBall")
        {
            // The manager is notified before the ball is hidden.
            _simulationManager.Get_YellowBall ();
            other.gameObject.SetActive (false);
        }
    }

    void OnCollisionEnter (Collision collision)
    {
        // Only solid colliders tagged "GameObject" count as a crash; triggers are handled above.
        if (collision.transform.tag == "GameObject")
        {
            _simulationManager.CrashObject ();
        }
    }

    /// <summary>
    /// Fires on every physics step while inside the landing zone, so ChangeLandingPoint is called
    /// repeatedly, not once.
    /// </summary>
    void OnTriggerStay (Collider other)
    {
        if (other.tag == "LandingPoint")
        {
            _simulationManager.ChangeLandingPoint ();
        }
    }
}
