/// <summary>
/// The player's energy (tries): how much is left and when it last changed.
/// </summary>
public class Energy
{
    public int own;
    public string timestamp;
}
