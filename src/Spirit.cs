/// <summary>
/// A summoned spirit, gone after its LifeTime.
/// </summary>
public class Spirit : Unit {
}
