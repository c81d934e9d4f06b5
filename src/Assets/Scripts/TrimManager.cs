/*
 * Set_ChangeTrims sends the connector's own roll, pitch, yaw and throttle trim settings back
 * through its SetTrim.
 */
using UnityEngine;

public class TrimManager : MonoBehaviour
{
    public RobotConnector _RobotConnector;

    public void Set_ChangeTrims()
    {
        _RobotConnector.SetTrim(_RobotConnector.TrimRollSet, _RobotConnector.TrimPitchSet, _RobotConnector.TrimYawSet, _RobotConnector.TrimThrottleSet);
    }
}
