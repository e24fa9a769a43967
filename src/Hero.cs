/// <summary>
/// A hero chosen on the map.
/// </summary>
public class Hero : AggresiveUnit {
}
