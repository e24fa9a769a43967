/// <summary>
/// A data record holding an id, a source ID, a volume that defaults to 1, and a time.
/// </summary>
public class AudioAdjustment
{
    public int id = -1;
    public string sourceID;
    public float volume = 1;
    public float time = 0;
}
