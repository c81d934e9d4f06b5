/// <summary>
/// Names two interface languages: ENGLISH is 0 and the default, CHINESE is 1.
/// </summary>
public enum ELanguage
{
    ENGLISH,
    CHINESE
}
