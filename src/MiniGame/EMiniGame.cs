/// <summary>
/// Names three mini-games, valued 0 to 2; an unset field holds BALL.
/// </summary>
public enum EMiniGame
{
    BALL,
    WALL,
    CAR
}
