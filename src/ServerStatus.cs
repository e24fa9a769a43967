/// <summary>
/// Where the server stands: not reached yet, running, or down for maintenance.
/// </summary>
public enum ServerStatus
{
    Null,
    Normal,
    Maintenance,
}
