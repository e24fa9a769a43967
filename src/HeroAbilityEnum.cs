/// <summary>
/// A hero's trainable ability. Abilities are known by their numeric ids (table rows and the saved
/// game store them as ints), so the data holders' fields carry the id as this type.
/// </summary>
public enum HeroAbilityEnum
{
}
