/// <summary>
/// Only a type byte; revPck_Salary carries back an int amount.
/// </summary>
public class sendPck_ScheduleSalary
{
	public byte byType;
}
