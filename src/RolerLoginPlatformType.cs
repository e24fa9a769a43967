/// <summary>
/// How the account signed in: as a guest (its own id), with Facebook, or with Game Center.
/// </summary>
public enum RolerLoginPlatformType
{
    Guest,
    Facebook,
    GameCenter,
}
