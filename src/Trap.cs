/// <summary>
/// A trap laid on the field.
/// </summary>
public class Trap : Unit {
}
