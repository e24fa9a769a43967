/// <summary>
/// Row of the entry button table: id, name, sprite atlas and sprite name.
/// </summary>
public class TempleEnter
{
	public int templeEnterID;
	
	public string enterName;
	
	public string spriteAtlas;
	
	public string spriteName;
}
