/// <summary>
/// Names two target modes: STATE is 0 and the default, MOVE is 1.
/// </summary>
public enum ETargetMode
{
    STATE,
    MOVE
}
