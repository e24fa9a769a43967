/// <summary>
/// The properties a unit template (and a buff template) can carry; the names are the keys of the
/// unit templates data file.
/// </summary>
public enum UnitProperty {
	Script,
	VisualID,
	Position,
	Rotation,
	Scale,
	Animation,
	HP,
	MP,
	MaxMP,
	MPRegen,
	NavMask,
	CommandSkills,
	SpecialSkills,
	Level,
	MoveSpeed,
	SpawnUnit,
	SkillCost,
	Range,
	LifeTime,
	BuffVfx,
	Duration,
	LogicState,
}
