/// <summary>
/// Moves a program cell can hold; SimulationProgramManager makes RESET_YAW a take-off.
/// </summary>
public enum EMove
{
    UP,
    DOWN,
    LEFT,
    RIGHT,
    FORWARD,
    BACKWARD,
    LEFT_TURN,
    RIGHT_TURN,
    RESET_YAW,
    LANDING
}
