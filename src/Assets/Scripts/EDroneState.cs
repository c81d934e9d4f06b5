/// <summary>
/// Names seven drone flight states, valued 0 to 6 in order from READY to STOP.
/// </summary>
public enum EDroneState
{
    READY,
    TAKEOFF_S,
    TAKEOFF,
    FLY,
    LANDING_S,
    LANDING,
    STOP
}
