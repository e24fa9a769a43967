/// <summary>
/// The sounds a unit has; a unit's sound row holds one sound per type in this order.
/// </summary>
public enum UnitAudioType {
	Spawn,
	Attack,
	Die,
}
