/// <summary>
/// A resource the player can run short of, for the not-enough dialog.
/// </summary>
public enum ResourceType
{
    Gem,
}
