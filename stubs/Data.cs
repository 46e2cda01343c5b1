// Stand-in for the runtime's data layer that the generated programs in src/ call, written from
// those callers alone. SQL Server can't be had here: each data store is a SQLite database file,
// run in process by Microsoft.Data.Sqlite, and the given statements run on it as written but for
// what SQLite lacks.
using System.Globalization;
using System.Text.RegularExpressions;
using GeneXus.Application;
using GeneXus.Configuration;
using GeneXus.Data;
using GeneXus.Data.ADO;
using GeneXus.Data.NTier.ADO;
using Microsoft.Data.Sqlite;

namespace GeneXus.Data
{
    public interface IGxDataStore
    {
        GxSmartCacheProvider SmartCacheProvider { get; }
    }

    public class GxSmartCacheProvider
    {
        /// <summary>The stand-in keeps no query results (every cursor is GxCacheFrequency.OFF): nothing goes stale.</summary>
        public void SetUpdated(string table) { }
    }
}

namespace GeneXus.Data.ADO
{
    /// <summary>
    /// A data store: one SQLite connection to its database file, opened on first use, in a
    /// transaction that CommitDataStores commits and CloseConnections ends.
    /// </summary>
    public class GxDataStore : IGxDataStore
    {
        static readonly Regex Top = new(@"^\s*SELECT\s+TOP\s+(\d+)\s", RegexOptions.IgnoreCase);
        static readonly Regex TableHint = new(@"\s*WITH\s*\(\s*(NOLOCK|UPDLOCK)\s*\)", RegexOptions.IgnoreCase);

        readonly string databaseFile;
        SqliteConnection connection;
        SqliteTransaction transaction;

        public GxDataStore(string databaseFile) => this.databaseFile = databaseFile;

        public GxSmartCacheProvider SmartCacheProvider { get; } = new();

        internal SqliteCommand CreateCommand(string sql)
        {
            if (connection == null)
            {
                connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = databaseFile }.ToString());
                connection.Open();
            }
            // BEGIN IMMEDIATE: the database's write lock is taken at once and held to the commit,
            // which keeps what UPDLOCK promises.
            transaction ??= connection.BeginTransaction();
            SqliteCommand command = connection.CreateCommand();
            command.Transaction = transaction;
            command.CommandText = ToSqlite(sql);
            return command;
        }

        /// <summary>SQL Server's "SELECT TOP n ..." becomes "SELECT ... LIMIT n", and NOLOCK and UPDLOCK hints go.</summary>
        internal static string ToSqlite(string sql)
        {
            sql = TableHint.Replace(sql, "");
            Match top = Top.Match(sql);
            return top.Success ? "SELECT " + sql[top.Length..] + " LIMIT " + top.Groups[1].Value : sql;
        }

        internal void Commit()
        {
            transaction?.Commit();
            transaction?.Dispose();
            transaction = null;
        }

        internal void Close()
        {
            transaction?.Dispose();
            transaction = null;
            connection?.Dispose();
            connection = null;
        }
    }
}

namespace GeneXus.Data.NTier
{
    public enum GXType { Int16, Int32, Int64, Date, DateTime, NChar, NVarChar }

    [Flags]
    public enum GxErrorMask { GX_NOMASK = 0, GX_MASKLOOPLOCK = 1 }

    public enum GxCacheFrequency { OFF }

    public static class DataStoreUtil
    {
        /// <summary>Gives the context a data store for each setting: its name, and its SQLite database file.</summary>
        public static void LoadDataStores(IGxContext context)
        {
            foreach ((string name, string databaseFile) in Config.Settings())
                ((GxContext)context).DataStores[name] = new GxDataStore(databaseFile);
        }
    }

    /// <summary>A parameter definition; SQLite needs only its name.</summary>
    public class ParDef
    {
        public ParDef(string name, GXType type, int length, int decimals) => Name = name;

        internal string Name { get; }
    }

    public class CursorDef
    {
        static readonly Regex Parameter = new(@"@\w+");

        /// <summary>
        /// A statement with its parameter definitions, each a ParDef or an Object[] whose first
        /// entry is the name. The flags, the row count and the cache setting change nothing here.
        /// </summary>
        public CursorDef(string name, string sql, bool flag1, GxErrorMask errorMask, bool flag2, IDataStoreHelper helper,
            object[] parameters, int rows, GxCacheFrequency cacheFrequency, bool flag3, bool flag4)
        {
            Sql = sql;
            ParameterNames = parameters.Select(p => p is ParDef definition ? definition.Name : (string)((object[])p)[0]).ToArray();
        }

        /// <summary>A statement without parameter definitions: its parameters are its @names, in the order they first stand.</summary>
        public CursorDef(string name, string sql, GxErrorMask errorMask)
        {
            Sql = sql;
            ParameterNames = Parameter.Matches(sql).Select(m => m.Value).Distinct().ToArray();
        }

        internal string Sql { get; }

        internal string[] ParameterNames { get; }
    }

    public interface ICursor { }

    public abstract class Cursor : ICursor
    {
        protected Cursor(CursorDef definition) => Definition = definition;

        internal CursorDef Definition { get; }

        /// <summary>Runs the bound statement, hands a row it reads to results, and answers the cursor's status.</summary>
        internal abstract int Run(SqliteCommand command, Action<IFieldGetter> results);
    }

    public class ForEachCursor : Cursor
    {
        public ForEachCursor(CursorDef definition) : base(definition) { }

        /// <summary>The row is read and the reader closed before it is handed on, so no commit meets an open reader.</summary>
        internal override int Run(SqliteCommand command, Action<IFieldGetter> results)
        {
            object[] row;
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                if (!reader.Read())
                    return 101;
                row = new object[reader.FieldCount];
                reader.GetValues(row);
            }
            results(new FieldGetter(row));
            return 0;
        }
    }

    public class UpdateCursor : Cursor
    {
        public UpdateCursor(CursorDef definition) : base(definition) { }

        internal override int Run(SqliteCommand command, Action<IFieldGetter> results)
        {
            command.ExecuteNonQuery();
            return 0;
        }
    }

    public interface IDataStoreHelper
    {
        ICursor[] getCursors();
        void getResults(int cursor, IFieldGetter rslt, object[] buf);
        void setParameters(int cursor, IFieldSetter stmt, object[] parms);
    }

    /// <summary>Base of the generated __default helpers, which hold all that they do.</summary>
    public abstract class DataStoreHelperBase { }

    public interface IDataStoreProvider
    {
        void execute(int cursor, object[] parms);
        int getStatus(int cursor);
        void close(int cursor);
    }

    /// <summary>Runs a helper's cursors on the Default data store, the one the helpers' statements are for.</summary>
    public class DataStoreProvider : IDataStoreProvider
    {
        readonly GxDataStore dataStore;
        readonly IDataStoreHelper helper;
        readonly ICursor[] cursors;
        readonly object[][] buffers;
        readonly int[] status;

        public DataStoreProvider(IGxContext context, IDataStoreHelper helper, object[][] buffers)
        {
            dataStore = (GxDataStore)context.GetDataStore("Default");
            this.helper = helper;
            this.buffers = buffers;
            cursors = helper.getCursors();
            status = new int[cursors.Length];
        }

        public void execute(int cursor, object[] parms)
        {
            Cursor current = (Cursor)cursors[cursor];
            using SqliteCommand command = dataStore.CreateCommand(current.Definition.Sql);
            helper.setParameters(cursor, new FieldSetter(command, current.Definition.ParameterNames), parms);
            status[cursor] = current.Run(command, row => helper.getResults(cursor, row, buffers[cursor]));
        }

        /// <summary>101 when the cursor has no row.</summary>
        public int getStatus(int cursor) => status[cursor];

        public void close(int cursor) => status[cursor] = 101;
    }

    public interface IFieldGetter
    {
        short getShort(int column);
        int getInt(int column);
        long getLong(int column);
        string getString(int column, int length);
        string getVarchar(int column);
        DateTime getGXDate(int column);
        DateTime getGXDateTime(int column);
        bool wasNull(int column);
    }

    public interface IFieldSetter
    {
        void SetParameter(int index, long value);
        void SetParameter(int index, string value);
        void SetParameterDatetime(int index, DateTime value);
        void SetParameterNull(int index);
    }
}

namespace GeneXus.Data.NTier.ADO
{
    /// <summary>A row that a cursor read; columns count from 1, and NULL reads as the type's empty value.</summary>
    public class FieldGetter : IFieldGetter
    {
        readonly object[] row;

        public FieldGetter(object[] row) => this.row = row;

        public bool wasNull(int column) => row[column - 1] is DBNull;

        public short getShort(int column) => (short)getLong(column);

        public int getInt(int column) => (int)getLong(column);

        public long getLong(int column) => wasNull(column) ? 0 : Convert.ToInt64(row[column - 1], CultureInfo.InvariantCulture);

        public string getVarchar(int column) => wasNull(column) ? "" : Convert.ToString(row[column - 1], CultureInfo.InvariantCulture);

        /// <summary>An NChar column, padded with blanks to its length as SQL Server gives it.</summary>
        public string getString(int column, int length) => getVarchar(column).PadRight(length);

        public DateTime getGXDateTime(int column) =>
            wasNull(column) ? DateTime.MinValue : DateTime.Parse(getVarchar(column), CultureInfo.InvariantCulture);

        public DateTime getGXDate(int column) => getGXDateTime(column).Date;
    }

    /// <summary>Binds a statement's parameters by position, under the names of its cursor's definitions.</summary>
    public class FieldSetter : IFieldSetter
    {
        readonly SqliteCommand command;
        readonly string[] names;

        public FieldSetter(SqliteCommand command, string[] names)
        {
            this.command = command;
            this.names = names;
        }

        void Set(int index, object value) => command.Parameters.AddWithValue(names[index - 1], value);

        public void SetParameter(int index, long value) => Set(index, value);

        public void SetParameter(int index, string value) => Set(index, value);

        /// <summary>
        /// Dates and datetimes are stored as text in one form, in which a date equals a datetime at
        /// midnight as on SQL Server: "yyyy-MM-dd" at midnight, else "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        public void SetParameterDatetime(int index, DateTime value) =>
            Set(index, value.ToString(value.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));

        public void SetParameterNull(int index) => Set(index, DBNull.Value);
    }
}
