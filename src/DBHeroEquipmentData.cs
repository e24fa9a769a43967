/// <summary>
/// Plain holder for one hero equipment entry's id, level and star.
/// </summary>
public class DBHeroEquipmentData
{
	public int id;
	public int level;
	public int star;

	public DBHeroEquipmentData ()
	{
	}
}
