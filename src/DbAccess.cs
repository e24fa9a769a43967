using System.Collections.Generic;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

/// <summary>
/// One open SQLite connection and the statements run on it. Readers stay open until the
/// connection closes, so a caller may go on reading one while it runs other statements. Each
/// statement that changes a table raises delg with the table's name and one bit for the change.
/// </summary>
public class DbAccess
{
    public delegate bool tabUpDel(string table, int type);

    /// <summary>Raised after a statement changes a table: 1 insert, 2 update, 4 delete, 8 create, 16 drop.</summary>
    public static tabUpDel delg;

    private static readonly Regex changeStatement = new Regex(
        @"^\s*(INSERT(?:\s+OR\s+\w+)?\s+INTO|UPDATE|DELETE\s+FROM|CREATE\s+TABLE(?:\s+IF\s+NOT\s+EXISTS)?|DROP\s+TABLE(?:\s+IF\s+EXISTS)?)\s+(\w+)",
        RegexOptions.IgnoreCase);

    private SqliteConnection dbConnection;
    private List<SqliteDataReader> readers = new List<SqliteDataReader>();

    public DbAccess(string connString, string password)
    {
        dbConnection = new SqliteConnection(connString);
        if (!string.IsNullOrEmpty(password))
        {
            dbConnection.SetPassword(password);
        }
        dbConnection.Open();
    }

    public void CloseSqlConnection()
    {
        CloseReaders();
        if (dbConnection != null)
        {
            dbConnection.Close();
            dbConnection.Dispose();
        }
        dbConnection = null;
    }

    /// <summary>Runs any statement; values, if given, fill the parameters @0, @1...</summary>
    public SqliteDataReader ExecuteQuery(string sqlQuery, params object[] values)
    {
        SqliteCommand dbCommand = dbConnection.CreateCommand();
        dbCommand.CommandText = sqlQuery;
        for (int i = 0; i < values.Length; i++)
        {
            dbCommand.Parameters.Add(new SqliteParameter("@" + i, values[i]));
        }
        SqliteDataReader reader = dbCommand.ExecuteReader();
        readers.Add(reader);

        Match change = changeStatement.Match(sqlQuery);
        if (change.Success && delg != null)
        {
            string verb = change.Groups[1].Value.ToUpperInvariant();
            int type = verb.StartsWith("INSERT") ? 1 : verb.StartsWith("UPDATE") ? 2 : verb.StartsWith("DELETE") ? 4 : verb.StartsWith("CREATE") ? 8 : 16;
            delg(change.Groups[2].Value, type);
        }
        return reader;
    }

    public bool IsExistTable(string tableName)
    {
        using (SqliteCommand dbCommand = dbConnection.CreateCommand())
        {
            dbCommand.CommandText = "SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = @name";
            dbCommand.Parameters.Add(new SqliteParameter("@name", tableName));
            return System.Convert.ToInt32(dbCommand.ExecuteScalar()) > 0;
        }
    }

    public SqliteDataReader DeleteContents(string tableName)
    {
        return ExecuteQuery("DELETE FROM " + tableName);
    }

    /// <summary>
    /// SQLite refuses to drop a table while a statement is still reading, so open readers are
    /// closed first.
    /// </summary>
    public SqliteDataReader DeleteTable(string tableName)
    {
        CloseReaders();
        return ExecuteQuery("DROP TABLE " + tableName);
    }

    private void CloseReaders()
    {
        foreach (SqliteDataReader reader in readers)
        {
            if (!reader.IsClosed)
            {
                reader.Close();
            }
        }
        readers.Clear();
    }
}
