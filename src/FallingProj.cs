/// <summary>
/// A shot that falls on its point.
/// </summary>
public class FallingProj : Projectile {
}
