using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Base of the text tables: each reads Resources/TextTables/&lt;tableName&gt;.txt in LoadTable.
/// </summary>
public class TableBase
{
    public string tableName;

    public virtual void LoadTable()
    {
    }

    /// <summary>
    /// Loads the tableName text, checks its MD5 and hands readRow each line not starting with "//",
    /// split on tabs. A row that throws is logged as tableName + badRow(line), by default
    /// " has exception line " + line, and the next line is read.
    /// </summary>
    public void ReadRows(Action<string[]> readRow, Func<string, string> badRow = null)
    {
        TextAsset asset = Resources.Load(Const.TextTableConfigPath + tableName, typeof(TextAsset)) as TextAsset;
        string text = asset.text;
        UserDataUpdater.instance.JumpTableMD5Error(tableName, text);
        using (StringReader reader = new StringReader(text))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("//"))
                    continue;
                try
                {
                    readRow(line.Split(new string[] { "\t" }, StringSplitOptions.None));
                }
                catch
                {
                    OutLog.Instance.LogError(tableName + (badRow == null ? " has exception line " + line : badRow(line)));
                }
            }
        }
    }
}
