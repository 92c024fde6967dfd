// Stand-in for the game's servers: what the world keeps for the start (the ids it hands out to the families and
// daughters it creates).
public partial class World
{
	int nextId = 1;

	public int NewId() { return nextId++; }
}
