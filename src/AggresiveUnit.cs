/// <summary>
/// A unit that fights (heroes, towers, creeps).
/// </summary>
public class AggresiveUnit : Unit {
}
