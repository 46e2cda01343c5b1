using Microsoft.Data.Sqlite;
using Xunit;

// The programs read the settings file's name from one static field, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A database made from the shipped schema, and a settings file naming it for both data stores.</summary>
public sealed class TestDatabase : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public TestDatabase()
    {
        File.WriteAllText(Settings, $"Default={DatabaseFile}\nCouldAPP={DatabaseFile}\n");
        Execute(File.ReadAllText("schema.sql"));
    }

    public string Settings => Path.Combine(folder, "settings.config");

    string DatabaseFile => Path.Combine(folder, "test.db");

    public void Execute(string sql)
    {
        using var connection = new SqliteConnection("Data Source=" + DatabaseFile);
        connection.Open();
        using var command = new SqliteCommand(sql, connection);
        command.ExecuteNonQuery();
    }

    public object[] Row(string sql)
    {
        using var connection = new SqliteConnection("Data Source=" + DatabaseFile);
        connection.Open();
        using var command = new SqliteCommand(sql, connection);
        using var reader = command.ExecuteReader();
        Assert.True(reader.Read());
        var row = new object[reader.FieldCount];
        reader.GetValues(row);
        return row;
    }

    public void Dispose()
    {
        SqliteConnection.ClearAllPools();
        Directory.Delete(folder, true);
    }
}
