

/// <summary>
/// Empty plain class with no members and no base type beyond object.
/// </summary>
public class UIHighScores
{
}
