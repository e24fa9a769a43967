/// <summary>
/// A shot spawned by a skill; its Range is the reach shown for the tower that fires it.
/// </summary>
public class Projectile : Unit {
}
