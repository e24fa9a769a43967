/// <summary>
/// Pigsy, hero 10200.
/// </summary>
public class Pigsy : Hero {
}
