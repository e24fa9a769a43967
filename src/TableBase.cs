/// <summary>
/// Base of the text tables: each reads Resources/TextTables/&lt;tableName&gt;.txt in LoadTable.
/// </summary>
public class TableBase
{
    public string tableName;

    public virtual void LoadTable()
    {
    }
}
