/// <summary>
/// Load progress of a player: not started, loading, or finished.
/// </summary>
public enum PlayerLoadState
{
	None,
	StartLoad,
	LoadComplete,
}
