/// <summary>
/// Four control modes, which pick how programmed moves map to keys.
/// </summary>
public enum EMode
{
    A,
    B,
    C,
    D
}
