/// <summary>
/// The monk, hero 10500, always in the level; his MP is the lotuses shown above him.
/// </summary>
public class TangSeng : Hero {
}
