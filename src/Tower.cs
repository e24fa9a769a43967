/// <summary>
/// A tower: its type ID and its Level, which picks its special skill.
/// </summary>
public class Tower : AggresiveUnit {
	public int towerId;
	public int level;

	public override void Init() {
		base.Init();
		level = props.GetProp<int>(UnitProperty.Level, false);
	}
}
