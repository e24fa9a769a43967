/// <summary>
/// Row of the skill resource table: id, command type, sprite and atlas names.
/// </summary>
public class SkillAndResource
{
	public int id;
	public int cmdType;
	public string spriteName;
	public string atlasName;
}
