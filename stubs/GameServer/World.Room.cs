// Stand-in for the game's servers: what the world keeps for the room of an account.
public partial class Account
{
	public bool monthlyStats;	// this month's diet and blood-type changes were told: her abilities go out at the month's end
	public int salaryAge;		// the age her father's yearly salary was last paid at (1 October)
}
