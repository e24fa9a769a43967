/// <summary>
/// An enemy of the level; monsterId is its type ID.
/// </summary>
public class Creep : AggresiveUnit {
	public int monsterId;
}
