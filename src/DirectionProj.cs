/// <summary>
/// A shot that flies in one direction.
/// </summary>
public class DirectionProj : Projectile {
}
