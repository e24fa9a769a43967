/// <summary>
/// Tip record: numeric id and its text content.
/// </summary>
public class Tip
{
    public int tipID;

    public string tipContent;
}
