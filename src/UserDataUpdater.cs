using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// Signs the saved rows and checks them, and checks the text tables against their MD5 list; a
/// mismatch sends the player to the signature-error scene.
/// </summary>
public class UserDataUpdater
{
    public const string SigErrorSceneName = "SigError";
    private const string TableMD5ListName = "TableMD5";

    private static UserDataUpdater mInstance;
    public static UserDataUpdater instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new UserDataUpdater();
            return mInstance;
        }
    }

    public bool initDBComplete = false;

    private Dictionary<string, string> tableMD5Dic;

    /// <summary>
    /// Reads the reader's next row and gives its signature: every column but the signature one, in
    /// order, with the install id. Null when there is no row.
    /// </summary>
    public string CalcSigString(SqliteDataReader reader, string uuid)
    {
        return reader.Read() ? RowSig(reader, uuid) : null;
    }

    private string RowSig(SqliteDataReader reader, string uuid)
    {
        StringBuilder content = new StringBuilder();
        for (int i = 0; i < reader.FieldCount; i++)
        {
            if (reader.GetName(i) == Const.SigFieldName)
                continue;
            content.Append(reader.GetName(i)).Append('=').Append(reader.IsDBNull(i) ? "" : Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture)).Append(';');
        }
        content.Append(uuid);
        return SHA1CALC.GetSha1(content.ToString());
    }

    /// <summary>
    /// Whether the row the reader is on carries the signature of its own values.
    /// </summary>
    public bool CheckRowSig(SqliteDataReader reader, string uuid)
    {
        int sigIndex = reader.GetOrdinal(Const.SigFieldName);
        string sig = reader.IsDBNull(sigIndex) ? null : reader.GetValue(sigIndex).ToString();
        return sig != null && sig == RowSig(reader, uuid);
    }

    public void JumpToSigErrorScene(string reason)
    {
        OutLog.Instance.LogError("Signature check failed: " + reason);
        Application.LoadLevel(SigErrorSceneName);
    }

    /// <summary>
    /// Checks a table's text against the MD5 list shipped with the tables.
    /// </summary>
    public void JumpTableMD5Error(string table, string text)
    {
        if (tableMD5Dic == null)
        {
            tableMD5Dic = new Dictionary<string, string>();
            TextAsset list = Resources.Load(Const.TextTableConfigPath + TableMD5ListName, typeof(TextAsset)) as TextAsset;
            if (list != null)
            {
                using (StringReader reader = new StringReader(list.text))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string[] param = line.Split('\t');
                        if (param.Length == 2)
                            tableMD5Dic[param[0]] = param[1].Trim();
                    }
                }
            }
        }

        string md5;
        if (!tableMD5Dic.TryGetValue(table, out md5) || md5 != GetMD5(text))
            JumpToSigErrorScene(table);
    }

    private static string GetMD5(string text)
    {
        using (MD5 md5 = MD5.Create())
        {
            return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLower();
        }
    }
}
