/// <summary>
/// Wukong, hero 10100.
/// </summary>
public class Wukong : Hero {
}
