/// <summary>
/// A buff on a unit: its template ID, its effect, the state it puts the unit in and the time it has left.
/// </summary>
public class BuffData {
	public int ID;
	public string BuffVfx = string.Empty;
	public string LogicState = string.Empty;
	public float TimeLeft;
	public int Instigator;
}
