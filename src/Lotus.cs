/// <summary>
/// A lotus on the field.
/// </summary>
public class Lotus : Unit {
}
