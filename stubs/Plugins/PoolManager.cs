// Stand-in for PoolManager (PathologicalGames): the pools of the scene by name; a SpawnPool registers itself on Awake.
using System.Collections.Generic;

public static class PoolManager
{
	public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}
