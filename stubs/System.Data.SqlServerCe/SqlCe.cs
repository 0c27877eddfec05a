// Stand-in for System.Data.SqlServerCe (SQL Server Compact has no Linux build): the ADO.NET
// classes that the program calls, handing on to Mono.Data.Sqlite. The .sdf file is a SQLite
// file, '\' in a data source is a folder separator, and the T-SQL forms that the program's SQL
// uses (TOP, OFFSET/FETCH, IDENTITY, @@IDENTITY) are turned into SQLite's.
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            DataSource = Convert.ToString(builder["Data Source"]).Replace('\\', '/');
            Inner = new SqliteConnection("Data Source=" + DataSource + ";Version=3;FailIfMissing=True");
        }

        public string ConnectionString { get; private set; }

        public string DataSource { get; private set; }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }

        public SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(null, this);
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string _dataSource;

        public SqlCeEngine(string connectionString)
        {
            _dataSource = new SqlCeConnection(connectionString).DataSource;
        }

        /// <summary>
        /// Creates the empty database file; fails when the file is already there.
        /// </summary>
        public void CreateDatabase()
        {
            if (File.Exists(_dataSource))
            {
                // The real SqlCeEngine reports an existing file with a SqlCeException; this stub
                // throws an IOException instead.
                throw new IOException("The database file already exists: " + _dataSource);
            }
            SqliteConnection.CreateFile(_dataSource);
        }

        public void Dispose()
        {
        }
    }

    public sealed class SqlCeParameter
    {
        internal readonly SqliteParameter Inner;

        internal SqlCeParameter(SqliteParameter inner)
        {
            Inner = inner;
        }

        public object Value
        {
            get { return Inner.Value; }
            set { Inner.Value = value ?? DBNull.Value; }
        }
    }

    public sealed class SqlCeParameterCollection
    {
        private readonly SqliteCommand _command;

        internal SqlCeParameterCollection(SqliteCommand command)
        {
            _command = command;
        }

        public SqlCeParameter Add(string parameterName, SqlDbType type)
        {
            var parameter = _command.CreateParameter();
            parameter.ParameterName = parameterName;
            parameter.DbType = ToDbType(type);
            _command.Parameters.Add(parameter);
            return new SqlCeParameter(parameter);
        }

        public SqlCeParameter Add(string parameterName, SqlDbType type, int size)
        {
            var parameter = Add(parameterName, type);
            parameter.Inner.Size = size;
            return parameter;
        }

        public SqlCeParameter Add(string parameterName, object value)
        {
            var parameter = new SqlCeParameter(_command.Parameters.AddWithValue(parameterName, value ?? DBNull.Value));
            return parameter;
        }

        public void Clear()
        {
            _command.Parameters.Clear();
        }

        private static DbType ToDbType(SqlDbType type)
        {
            switch (type)
            {
                case SqlDbType.BigInt: return DbType.Int64;
                case SqlDbType.Int: return DbType.Int32;
                case SqlDbType.Bit: return DbType.Boolean;
                case SqlDbType.DateTime: return DbType.DateTime;
                // Only these four types are mapped; any other SqlDbType is sent as a string here,
                // whereas the real provider keeps types such as Float or Decimal.
                default: return DbType.String;
            }
        }
    }

    public sealed class SqlCeCommand : IDisposable
    {
        private static readonly Regex Top = new Regex(@"\bSELECT\s+TOP\s*\(?\s*(\d+|@\w+)\s*\)?(?<rest>.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex OffsetFetch = new Regex(@"\bOFFSET\s+(\S+)\s+ROWS\s+FETCH\s+NEXT\s+(\S+)\s+ROWS\s+ONLY\b", RegexOptions.IgnoreCase);
        private static readonly Regex Identity = new Regex(@"\b\w+\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+NOT\s+NULL)?(\s+PRIMARY\s+KEY)?", RegexOptions.IgnoreCase);

        internal readonly SqliteCommand Inner = new SqliteCommand();

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            Parameters = new SqlCeParameterCollection(Inner);
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }

        public SqlCeConnection Connection { get; set; }

        public SqlCeParameterCollection Parameters { get; private set; }

        /// <summary>
        /// The command text in SQLite's dialect.
        /// </summary>
        internal SqliteCommand Prepare()
        {
            var text = CommandText ?? string.Empty;
            var top = Top.Match(text);
            if (top.Success)
            {
                // For example, "SELECT TOP (1) Version FROM Info ORDER BY Version DESC;" becomes
                // "SELECT Version FROM Info ORDER BY Version DESC LIMIT 1"; the real engine runs
                // TOP as it stands.
                text = text.Substring(0, top.Index) + "SELECT" + top.Groups["rest"].Value.TrimEnd(' ', ';', '\r', '\n') + " LIMIT " + top.Groups[1].Value;
            }
            text = OffsetFetch.Replace(text, "LIMIT $2 OFFSET $1");
            text = Identity.Replace(text, "INTEGER PRIMARY KEY AUTOINCREMENT");
            Inner.CommandText = text.Replace("@@IDENTITY", "last_insert_rowid()");
            Inner.Connection = Connection.Inner;
            return Inner;
        }

        public int ExecuteNonQuery()
        {
            return Prepare().ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            return Prepare().ExecuteScalar();
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(Prepare().ExecuteReader());
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public sealed class SqlCeDataReader : IDisposable
    {
        private readonly SqliteDataReader _inner;

        internal SqlCeDataReader(SqliteDataReader inner)
        {
            _inner = inner;
        }

        public bool Read()
        {
            return _inner.Read();
        }

        public bool IsDBNull(int ordinal)
        {
            return _inner.IsDBNull(ordinal);
        }

        public string GetString(int ordinal)
        {
            // Unlike the real reader, which throws on a non-string or null column, this one
            // converts any value, and a null column gives an empty string.
            return Convert.ToString(_inner.GetValue(ordinal));
        }

        public DateTime GetDateTime(int ordinal)
        {
            return _inner.GetDateTime(ordinal);
        }

        public void Dispose()
        {
            _inner.Dispose();
        }
    }

    public sealed class SqlCeDataAdapter
    {
        private readonly SqlCeCommand _selectCommand;

        public SqlCeDataAdapter(SqlCeCommand selectCommand)
        {
            _selectCommand = selectCommand;
        }

        public int Fill(DataTable dataTable)
        {
            using (var adapter = new SqliteDataAdapter(_selectCommand.Prepare()))
            {
                return adapter.Fill(dataTable);
            }
        }
    }
}
