/// <summary>
/// A result byte and the tutorial step index it concerns.
/// </summary>
public class revPck_TutorialStepResult
{
	public byte byResult;
	public byte byIndex;
}
