/// <summary>
/// How a level is played: the story (NormalMode0), then the hero challenge (opened by stars in
/// the story), then the ally mode (opened by stars in the hero challenge). Saved as its number.
/// </summary>
public enum LevelModelType
{
    AllyMode = 0,
    HeroMode = 1,
    NormalMode0 = 2,
}
