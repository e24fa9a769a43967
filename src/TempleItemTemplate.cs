/// <summary>
/// Item row: id, name, enter id used for grouping, and prefab name.
/// </summary>
public class TempleItemTemplate
{
	public int itemID;
	
	public string itemName;
	
	public int enterID;
	
	public string ProfabName;
}
