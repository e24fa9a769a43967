/// <summary>
/// The Monkey King, hero 10100.
/// </summary>
public class Wukong : Hero {
}
