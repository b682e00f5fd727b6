// Stand-in for the Jet OLE DB provider (System.Data.OleDb), which Mono does not implement: the members the
// pages call, compiled into the site assembly (the compiler takes these over Mono's, warning CS0436).
// The connection string is Jet's (Provider=Microsoft.Jet.OLEDB.4.0;Data Source=<file.mdb>); the .mdb file
// is a SQLite file, opened by SqlLite.Open, and every command runs through SqlLite.Translate.
using System;
using System.Collections.Generic;
using System.Data.Common;
using AspxOS_Stubs;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnectionStringBuilder : DbConnectionStringBuilder
    {
        public OleDbConnectionStringBuilder() { }

        public OleDbConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string Provider
        {
            get { return Get("Provider"); }
            set { this["Provider"] = value; }
        }

        public string DataSource
        {
            get { return Get("Data Source"); }
            set { this["Data Source"] = value; }
        }

        string Get(string keyword)
        {
            object value;
            return TryGetValue(keyword, out value) ? value.ToString() : "";
        }
    }

    public sealed class OleDbConnection : IDisposable
    {
        readonly string connectionString;
        internal readonly List<OleDbDataReader> Readers = new List<OleDbDataReader>();
        internal SqliteConnection Sqlite;

        public OleDbConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public void Open()
        {
            if (Sqlite != null)
                throw new InvalidOperationException("The connection is already open.");
            Sqlite = SqlLite.Open(new OleDbConnectionStringBuilder(connectionString).DataSource);
        }

        // Closing the connection closes its readers, as in ADO.NET; the pages close connections with readers
        // still open, and a SQLite connection with live statements would stay open.
        public void Close()
        {
            if (Sqlite == null)
                return;
            foreach (OleDbDataReader reader in Readers)
                reader.Close();
            Readers.Clear();
            Sqlite.Dispose();
            Sqlite = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public sealed class OleDbParameterCollection
    {
        internal readonly List<KeyValuePair<string, object>> Items = new List<KeyValuePair<string, object>>();

        public void AddWithValue(string parameterName, object value)
        {
            Items.Add(new KeyValuePair<string, object>(parameterName, value));
        }
    }

    public sealed class OleDbCommand
    {
        readonly string commandText;
        readonly OleDbConnection connection;
        public readonly OleDbParameterCollection Parameters = new OleDbParameterCollection();

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            commandText = cmdText;
            this.connection = connection;
        }

        public OleDbDataReader ExecuteReader()
        {
            SqliteCommand cmd = Prepare();
            try
            {
                OleDbDataReader reader = new OleDbDataReader(cmd, cmd.ExecuteReader());
                connection.Readers.Add(reader);
                return reader;
            }
            catch
            {
                cmd.Dispose();
                throw;
            }
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = Prepare())
            {
                // set identity_insert translates to nothing, which SQLite will not run.
                return cmd.CommandText.Trim().Length == 0 ? 0 : cmd.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar()
        {
            using (OleDbDataReader reader = ExecuteReader())
                return reader.Read() ? reader.GetValue(0) : null;
        }

        SqliteCommand Prepare()
        {
            if (connection == null || connection.Sqlite == null)
                throw new InvalidOperationException("The command needs an open connection.");
            SqliteCommand cmd = connection.Sqlite.CreateCommand();
            cmd.CommandText = SqlLite.Translate(commandText);
            foreach (KeyValuePair<string, object> p in Parameters.Items)
                cmd.Parameters.AddWithValue(p.Key, p.Value is DateTime ? ((DateTime)p.Value).ToString("yyyy-MM-dd HH:mm:ss") : p.Value);
            return cmd;
        }
    }

    public sealed class OleDbDataReader : IDisposable
    {
        readonly SqliteCommand command;
        readonly SqliteDataReader reader;

        internal OleDbDataReader(SqliteCommand command, SqliteDataReader reader)
        {
            this.command = command;
            this.reader = reader;
        }

        public bool Read()
        {
            return reader.Read();
        }

        /// <summary>The column's value: DBNull.Value for NULL, DateTime for a datetime column.</summary>
        public object this[string name]
        {
            get
            {
                int i = reader.GetOrdinal(name);
                if (i < 0)
                    throw new IndexOutOfRangeException(name);
                return GetValue(i);
            }
        }

        public int FieldCount { get { return reader.FieldCount; } }

        public string GetName(int i) { return reader.GetName(i); }

        public object GetValue(int i)
        {
            try
            {
                return reader.GetValue(i);
            }
            catch (FormatException)
            {
                return reader.GetString(i); // a datetime column holding text that is no date
            }
        }

        public void Close()
        {
            reader.Dispose();
            command.Dispose();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
