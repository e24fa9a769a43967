/// <summary>
/// A hero ability in training: which, for whom, to what level, since when (StartTime), and its
/// flags.
/// </summary>
public class TrainingAbility
{
    public int AbilityID;
    public int heroID;
    public int level;
    public string StartTime;
    public bool isComplated;
    public bool isNotification;
    public bool isUnlock;
    public bool isFUTE;
}
