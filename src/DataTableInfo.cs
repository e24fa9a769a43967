using System.Collections.Generic;

/// <summary>
/// One saved table's layout, as listed in Resources/dataTableconfig.json.
/// </summary>
public class DataTableInfo
{
    public string tableName;
    /// <summary>Columns in order: key is the name, value the SQL type ("string" for quoted text).</summary>
    public List<DataTableField> fields;
    /// <summary>Key columns, comma separated; empty means the first column.</summary>
    public string primaryKey;
    /// <summary>The column that numbers itself, if any.</summary>
    public string AUTOINCREMENT;
}

/// <summary>
/// A column of a saved table: its name and SQL type.
/// </summary>
public class DataTableField
{
    public string key;
    public string value;
}
