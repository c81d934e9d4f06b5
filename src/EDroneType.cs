/// <summary>
/// Names three drone types, valued 0 to 2; an unset field holds DRONE_FIGHTER.
/// </summary>
public enum EDroneType
{
    DRONE_FIGHTER,
    CODRONE,
    CODRONE2
}
