/// <summary>
/// Time intervals in seconds (and hours a day), used to format durations.
/// </summary>
public class Constant
{
    public const int TIMEINTERVAL_MINUTE = 60;
    public const int TIMEINTERVAL_HOUR = 3600;
    public const int TIMEINTERVAL_DAY = 86400;
    public const int TIMEINTERVAL_DAYTOHOUR = 24;
}
