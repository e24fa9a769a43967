/// <summary>
/// Symbol row: id, title, description, icon, atlas and a display flag.
/// </summary>
public class Symbols
{
	public int SID;
	public string Title;
	public string Desc;
	public string IconName;
	public string Atlas;
	public bool isDisplay;
}
