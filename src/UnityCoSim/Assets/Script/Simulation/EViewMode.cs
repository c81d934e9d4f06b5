/// <summary>
/// Names two view modes: NORMAL, valued 0, is what an unset field holds.
/// </summary>
public enum EViewMode
{
    NORMAL,
    DRONE
}
