// Stand-in for Microsoft SQL Server: a small TDS 7.4 server on 127.0.0.1 that Mono's own
// System.Data.SqlClient (SqlConnection, SqlCommand, SqlDataReader) talks to, without encryption.
// It answers PRELOGIN and LOGIN7 (any user and password), SQL batches (several statements, separated by ';'
// or by a new line that starts a new statement) and RPC sp_executesql with parameters. Each database named at
// login is a SQLite file <datafolder>/<database>.db (created empty when first used); the SQL goes through the
// translation the Jet stand-in uses (../Jet/SqlLite.cs). Result columns carry the types the tables declare,
// SQL errors go back as TDS errors (SqlException), and a failing statement leaves the connection usable.
//
//   mono SqlServer.exe <port> <datafolder>
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace AspxOS_Stubs
{
    public static class SqlServer
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length != 2 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: mono SqlServer.exe <port> <datafolder>");
                return 2;
            }
            string folder = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(folder);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in on 127.0.0.1:" + port + ", databases in " + folder);
            for (int spid = 51; ; spid++)
            {
                TcpClient client = listener.AcceptTcpClient();
                Session session = new Session(client, folder, spid);
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }
    }

    /// <summary>One client connection; its state (database, SET NOCOUNT, last identity) lives here.</summary>
    sealed class Session
    {
        readonly TcpClient client;
        readonly Stream net;
        readonly string folder;
        readonly int spid;
        int packetSize = 4096;
        SqliteConnection db;
        bool noCount;

        public Session(TcpClient client, string folder, int spid)
        {
            this.client = client;
            this.folder = folder;
            this.spid = spid;
            net = client.GetStream();
        }

        public void Run()
        {
            try
            {
                byte type, status;
                for (byte[] m = Receive(out type, out status); m != null; m = Receive(out type, out status))
                {
                    if ((status & 0x08) != 0) noCount = false;                 // a pooled connection is reused
                    switch (type)
                    {
                        case 0x12: Send(Prelogin()); break;
                        case 0x10: if (!Login(new TdsReader(m))) return; break;
                        case 0x01: Send(Batch(m)); break;
                        case 0x03: Send(Rpc(m)); break;
                        case 0x06: { TdsWriter w = new TdsWriter(); w.Done(TdsWriter.DoneToken, TdsWriter.Attention, 0, 0); Send(w); break; }
                        default: Send(Failure(TdsWriter.DoneToken, 40000, "TDS message type 0x" + type.ToString("X2") + " is not supported.")); break;
                    }
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            catch (Exception e) { Console.Error.WriteLine("session " + spid + ": " + e); }
            finally
            {
                if (db != null) db.Dispose();
                client.Close();
            }
        }

        // One client message: the payloads of its packets up to the one marked end-of-message.
        byte[] Receive(out byte type, out byte status)
        {
            MemoryStream m = new MemoryStream();
            type = status = 0;
            for (bool first = true; ; first = false)
            {
                byte[] header = ReadExact(8);
                if (header == null) return null;
                if (first) { type = header[0]; status = header[1]; }
                byte[] body = ReadExact(((header[2] << 8) | header[3]) - 8);
                if (body == null) return null;
                m.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return m.ToArray();
            }
        }

        byte[] ReadExact(int n)
        {
            byte[] b = new byte[n];
            for (int at = 0; at < n; )
            {
                int got = net.Read(b, at, n - at);
                if (got <= 0) return null;
                at += got;
            }
            return b;
        }

        void Send(TdsWriter w) { Tds.Send(net, 0x04, w.ToArray(), packetSize, spid); }

        // VERSION 11.0.2100, ENCRYPTION not supported (so the client sends everything in the clear),
        // INSTOPT (no instance name), MARS off.
        TdsWriter Prelogin()
        {
            byte[][] options = { new byte[] { 11, 0, 0x08, 0x34, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
            byte[] tokens = { 0, 1, 2, 4 };
            TdsWriter w = new TdsWriter();
            int offset = tokens.Length * 5 + 1;
            for (int i = 0; i < tokens.Length; i++)
            {
                w.B(tokens[i]); w.B(offset >> 8); w.B(offset); w.B(0); w.B(options[i].Length);
                offset += options[i].Length;
            }
            w.B(0xFF);
            foreach (byte[] o in options) w.Raw(o);
            return w;
        }

        bool Login(TdsReader m)
        {
            string name = m.LoginString(68);                           // database: Initial Catalog
            if (name == "") name = "master";
            int size = m.IntAt(8);                                      // packet size the client asks for
            TdsWriter w = new TdsWriter();
            try
            {
                if (name.IndexOfAny(new[] { '/', '\\', ':' }) >= 0 || name.StartsWith(".")) throw new ArgumentException("bad name");
                string file = Path.Combine(folder, name + ".db");
                // empty file = empty database; an existing file is not opened here, since closing a descriptor
                // would drop the POSIX locks SQLite holds on it for the other sessions of this process
                if (!File.Exists(file)) using (new FileStream(file, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite)) { }
                db = SqlLite.Open(file);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("session " + spid + ": cannot open database " + name + ": " + e.Message);
                w.ErrorToken(4060, 11, "Cannot open database \"" + name + "\" requested by the login. The login failed.");
                w.Done(TdsWriter.DoneToken, TdsWriter.Error, 0, 0);
                Send(w);
                return false;
            }
            if (size >= 512 && size <= 32767) packetSize = size;
            w.EnvChange(1, name, "master");
            w.EnvCollation();
            w.EnvChange(2, "us_english", "");
            w.LoginAck();
            w.EnvChange(4, packetSize.ToString(), "4096");
            w.Done(TdsWriter.DoneToken, 0, 0, 0);
            Send(w);
            return true;
        }

        TdsWriter Batch(byte[] m)
        {
            TdsReader r = new TdsReader(m);
            r.SkipAllHeaders();
            TdsWriter w = new TdsWriter();
            Run(w, r.Rest(), new Dictionary<string, object>(), false);
            return w;
        }

        // sp_executesql: @stmt, @params (the declarations), then the values by name.
        TdsWriter Rpc(byte[] m)
        {
            TdsReader r = new TdsReader(m);
            string proc;
            List<KeyValuePair<string, object>> args = new List<KeyValuePair<string, object>>();
            try
            {
                r.SkipAllHeaders();
                int n = r.UShort(), id = n == 0xFFFF ? r.UShort() : 0;  // a name, or a well-known procedure id
                proc = n != 0xFFFF ? r.Chars(n) : id == 10 ? "sp_executesql" : "procedure #" + id;
                r.UShort();                                            // option flags
                while (r.More)
                {
                    string name = r.Chars(r.Byte());
                    r.Byte();                                          // status flags
                    args.Add(new KeyValuePair<string, object>(name, r.Value()));
                }
            }
            catch (Exception e)
            {
                return Failure(TdsWriter.DoneProc, 8009, "The RPC request could not be read: " + e.Message);
            }
            if (!Regex.IsMatch(proc, @"^(?:(?:\[?sys\]?|\[?dbo\]?)\.)?\[?sp_executesql\]?$", RegexOptions.IgnoreCase))
                return Failure(TdsWriter.DoneProc, 2812, "Could not find stored procedure '" + proc + "'.");
            if (args.Count == 0 || !(args[0].Value is string))
                return Failure(TdsWriter.DoneProc, 201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.");
            Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 2; i < args.Count; i++)
                values[args[i].Key.StartsWith("@") ? args[i].Key : "@" + args[i].Key] = args[i].Value;
            TdsWriter w = new TdsWriter();
            bool ok = Run(w, (string)args[0].Value, values, true);
            w.ReturnStatus(ok ? 0 : 1);
            w.Done(TdsWriter.DoneProc, ok ? (ushort)0 : TdsWriter.Error, 0, 0);
            return w;
        }

        TdsWriter Failure(byte token, int number, string message)
        {
            TdsWriter w = new TdsWriter();
            w.ErrorToken(number, 16, message);
            w.Done(token, TdsWriter.Error, 0, 0);
            return w;
        }

        // Runs the statements of a batch in order, a DONE (DONEINPROC inside sp_executesql) after each; the
        // first error ends the batch. Returns false when a statement failed.
        bool Run(TdsWriter w, string sql, Dictionary<string, object> args, bool inProc)
        {
            byte done = inProc ? TdsWriter.DoneInProc : TdsWriter.DoneToken;
            List<string> statements = Statements(sql);
            if (statements.Count == 0) { w.Done(done, inProc ? TdsWriter.More : (ushort)0, 0, 0); return true; }
            for (int i = 0; i < statements.Count; i++)
            {
                ushort more = inProc || i < statements.Count - 1 ? TdsWriter.More : (ushort)0;
                long mark = w.Length;
                try
                {
                    Execute(w, statements[i], args, done, more);
                }
                catch (Exception e)
                {
                    w.Length = mark;                                   // nothing half-written goes out
                    int number;
                    string message = Message(e, out number);
                    Console.Error.WriteLine("session " + spid + ": error " + number + ": " + message + "\n    in: " + statements[i]);
                    w.ErrorToken(number, 16, message);
                    w.Done(done, (ushort)(TdsWriter.Error | (inProc ? TdsWriter.More : 0)), 0, 0);
                    return false;
                }
            }
            return true;
        }

        void Execute(TdsWriter w, string statement, Dictionary<string, object> args, byte done, ushort more)
        {
            string verb = Regex.Match(statement, @"^[\s(]*(\w*)").Groups[1].Value.ToLowerInvariant();
            if (verb == "set")
            {
                Set(statement);
                w.Done(done, more, 0, 0);
                return;
            }
            string sql = SqlLite.Translate(statement);
            ushort command = verb == "select" ? TdsWriter.CmdSelect : verb == "insert" ? TdsWriter.CmdInsert
                : verb == "update" ? TdsWriter.CmdUpdate : verb == "delete" ? TdsWriter.CmdDelete : (ushort)0;
            if (sql.Trim() == "") { w.Done(done, more, 0, 0); return; }
            List<KeyValuePair<List<Column>, List<object[]>>> results = new List<KeyValuePair<List<Column>, List<object[]>>>();
            int affected;
            using (SqliteCommand cmd = new SqliteCommand(sql, db))
            {
                foreach (KeyValuePair<string, object> a in args)
                    if (Regex.IsMatch(sql, Regex.Escape(a.Key) + @"\b", RegexOptions.IgnoreCase))
                        cmd.Parameters.AddWithValue(a.Key, Bindable(a.Value));
                using (SqliteDataReader r = cmd.ExecuteReader())
                {
                    do
                    {
                        if (r.FieldCount > 0) results.Add(Result(r));
                    } while (r.NextResult());
                    affected = r.RecordsAffected;
                }
            }
            for (int k = 0; k < results.Count; k++)
            {
                w.ColMetadata(results[k].Key);
                foreach (object[] row in results[k].Value) w.Row(results[k].Key, row);
                ushort next = k < results.Count - 1 ? TdsWriter.More : more;
                w.Done(done, (ushort)(TdsWriter.Count | next), TdsWriter.CmdSelect, results[k].Value.Count);
            }
            if (results.Count > 0) return;
            if (command != 0 && !noCount)
                w.Done(done, (ushort)(TdsWriter.Count | more), command, Math.Max(affected, 0));
            else
                w.Done(done, more, command, 0);
        }

        // SET options. IDENTITY_INSERT needs no switch (SQLite takes explicit ids), but the table must exist.
        void Set(string statement)
        {
            Match m = Regex.Match(statement, @"^\s*set\s+(\w+|@\w*)\s*(.*?)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            string option = m.Groups[1].Value.ToLowerInvariant();
            if (option.StartsWith("@")) throw new NotSupportedException("Variables are not supported: " + statement);
            if (option == "nocount") noCount = m.Groups[2].Value.ToLowerInvariant() == "on";
            if (option == "identity_insert")
            {
                Match t = Regex.Match(m.Groups[2].Value, @"^(?:\[?dbo\]?\.)?\[?([^\]\s]+)\]?\s+(on|off)$", RegexOptions.IgnoreCase);
                if (!t.Success) throw new FormatException("near \"" + m.Groups[2].Value + "\": syntax error");
                using (SqliteCommand cmd = new SqliteCommand("select count(*) from sqlite_master where type='table' and name=@t collate nocase", db))
                {
                    cmd.Parameters.AddWithValue("@t", t.Groups[1].Value);
                    if (Convert.ToInt64(cmd.ExecuteScalar()) == 0)
                        throw new MissingObject("Cannot find the object \"" + t.Groups[1].Value + "\" because it does not exist or you do not have permissions.");
                }
            }
        }

        sealed class MissingObject : Exception { public MissingObject(string m) : base(m) { } }

        // Parameter values as SQLite keeps them: dates as 'yyyy-MM-dd HH:mm:ss' text, whole decimals as integers.
        static object Bindable(object v)
        {
            if (v is DateTime) return Tds.Text(v);
            if (v is decimal) { decimal d = (decimal)v; return d == decimal.Truncate(d) && Math.Abs(d) < long.MaxValue ? (object)(long)d : (double)d; }
            if (v is bool) return (bool)v ? 1L : 0L;
            if (v is Guid) return v.ToString();
            return v;
        }

        // One result set, read whole, with the column types chosen from the declared types (or the values).
        static KeyValuePair<List<Column>, List<object[]>> Result(SqliteDataReader r)
        {
            int n = r.FieldCount;
            string[] declared = new string[n];
            bool anyInteger = false;
            for (int i = 0; i < n; i++)
            {
                declared[i] = (r.GetDataTypeName(i) ?? "").Trim().ToLowerInvariant();
                anyInteger |= declared[i] == "integer";
            }
            // IDENTITY columns are INTEGER PRIMARY KEY AUTOINCREMENT in SQLite; SQL Server's are decimal(18, 0).
            bool[] identity = new bool[n];
            if (anyInteger)
            {
                try
                {
                    DataTable schema = r.GetSchemaTable();
                    for (int i = 0; i < n && i < schema.Rows.Count; i++)
                        identity[i] = schema.Rows[i]["IsAutoIncrement"] is bool && (bool)schema.Rows[i]["IsAutoIncrement"];
                }
                catch (Exception) { }
            }
            List<object[]> rows = new List<object[]>();
            while (r.Read())
            {
                object[] row = new object[n];
                for (int i = 0; i < n; i++)
                {
                    try { row[i] = r.GetValue(i); }
                    catch (Exception) { try { row[i] = r.GetString(i); } catch (Exception) { row[i] = DBNull.Value; } }
                }
                rows.Add(row);
            }
            List<Column> cols = new List<Column>();
            for (int i = 0; i < n; i++)
                cols.Add(ColumnType(r.GetName(i) ?? "", identity[i] ? "decimal(18,0)" : declared[i], rows, i));
            return new KeyValuePair<List<Column>, List<object[]>>(cols, rows);
        }

        static Column ColumnType(string name, string declared, List<object[]> rows, int i)
        {
            Column c = new Column { Name = name, Size = 4 };
            Match m = Regex.Match(declared, @"^[\[""]?([a-z ]*?)[\]""]?\s*(?:\(\s*(\d+|max)\s*(?:,\s*(\d+)\s*)?\))?\s*$");
            string type = m.Success ? m.Groups[1].Value.Trim() : "";
            int size = m.Groups[2].Value == "" || m.Groups[2].Value == "max" ? -1 : int.Parse(m.Groups[2].Value);
            switch (type)
            {
                case "int": case "integer": case "mediumint": break;
                case "bigint": c.Size = 8; break;
                case "smallint": c.Size = 2; break;
                case "tinyint": c.Size = 1; break;
                case "bit": case "boolean": c.Kind = Kind.Bit; break;
                case "float": case "real": case "double": case "double precision": c.Kind = Kind.Float; break;
                case "decimal": case "numeric":
                    c.Kind = Kind.Decimal;
                    c.Precision = (byte)(size > 0 && size <= 38 ? size : 18);
                    c.Scale = (byte)(m.Groups[3].Value == "" ? 0 : Math.Min(int.Parse(m.Groups[3].Value), c.Precision));
                    break;
                case "money": c.Kind = Kind.Decimal; c.Precision = 19; c.Scale = 4; break;
                case "smallmoney": c.Kind = Kind.Decimal; c.Precision = 10; c.Scale = 4; break;
                case "datetime": case "smalldatetime": case "date": case "datetime2": c.Kind = Kind.DateTime; break;
                case "char": case "nchar": case "varchar": case "nvarchar":
                    c.Kind = m.Groups[2].Value == "max" ? Kind.NText : Kind.NVarChar; c.Size = Math.Max(size, 1); break;
                case "text": case "ntext": case "memo": case "longtext": c.Kind = Kind.NText; break;
                case "image": case "blob": case "binary": case "varbinary": c.Kind = Kind.Image; break;
                default: return Inferred(name, rows, i);
            }
            if (c.Kind == Kind.NVarChar) Widen(c, rows, i);
            return c;
        }

        // A column without a declared type (an expression): typed by the values it holds. Text that is all
        // stored dates (max(B6_1) ...) is a datetime.
        static readonly Regex StoredDate = new Regex(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}$");

        static Column Inferred(string name, List<object[]> rows, int i)
        {
            bool text = false, real = false, blob = false, big = false, date = false, number = false;
            foreach (object[] row in rows)
            {
                object v = row[i];
                if (v is string && StoredDate.IsMatch((string)v)) date = true;
                else if (v is string) text = true;
                else if (v is byte[]) blob = true;
                else if (v is double || v is float || v is decimal) real = number = true;
                else if (v is long || v is int) { number = true; big |= Convert.ToInt64(v) > int.MaxValue || Convert.ToInt64(v) < int.MinValue; }
                else if (v is DateTime) date = true;
            }
            Column c = new Column { Name = name, Size = big ? 8 : 4 };
            if (blob) c.Kind = Kind.Image;
            else if (text || (date && number)) { c.Kind = Kind.NVarChar; c.Size = 1; Widen(c, rows, i); }
            else if (date) c.Kind = Kind.DateTime;
            else if (real) c.Kind = Kind.Float;
            return c;
        }

        // SQLite does not enforce a declared length; the column is sent wide enough for what it holds.
        static void Widen(Column c, List<object[]> rows, int i)
        {
            foreach (object[] row in rows)
                if (row[i] != null && !(row[i] is DBNull)) c.Size = Math.Max(c.Size, Tds.Text(row[i]).Length);
            if (c.Size > 4000) c.Kind = Kind.NText;
        }

        // SQLite's error as SQL Server reports it, with its error number.
        static string Message(Exception e, out int number)
        {
            string text = e.Message;
            if (e is SqliteException)
            {
                string[] lines = text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                text = lines.Length > 0 ? lines[lines.Length - 1].Trim() : text;
            }
            Match m;
            number = 50000;
            if (e is MissingObject) number = 1088;
            else if ((m = Regex.Match(text, @"no such table: (?:\w+\.)?(\S+)")).Success) { number = 208; text = "Invalid object name '" + m.Groups[1].Value + "'."; }
            else if ((m = Regex.Match(text, @"no such column: (\S+)")).Success) { number = 207; text = "Invalid column name '" + m.Groups[1].Value + "'."; }
            else if ((m = Regex.Match(text, @"table (\S+) already exists")).Success) { number = 2714; text = "There is already an object named '" + m.Groups[1].Value.Trim('"') + "' in the database."; }
            else if ((m = Regex.Match(text, @"(?:UNIQUE|PRIMARY KEY) constraint failed: (\S+)")).Success) { number = 2627; text = "Violation of PRIMARY KEY or UNIQUE constraint. Cannot insert duplicate key (" + m.Groups[1].Value + ")."; }
            else if ((m = Regex.Match(text, @"NOT NULL constraint failed: (\w+)\.(\w+)")).Success) { number = 515; text = "Cannot insert the value NULL into column '" + m.Groups[2].Value + "', table '" + m.Groups[1].Value + "'; column does not allow nulls."; }
            else if ((m = Regex.Match(text, @"near ""([^""]*)"": syntax error")).Success) { number = 102; text = "Incorrect syntax near '" + m.Groups[1].Value + "'."; }
            else if (text.Contains("syntax error")) number = 102;
            return text;
        }

        // Splits a batch into statements at ';' and at a line break that begins a new statement, outside quotes,
        // brackets, parentheses and comments (comments are dropped).
        static readonly Regex Starts = new Regex(@"^\s*(insert|update|delete|create|drop|alter|truncate|declare|exec|execute|set|select|use|print|begin|commit|rollback)\b", RegexOptions.IgnoreCase);
        static readonly Regex Continues = new Regex(@"\b(union|all|except|intersect|as|exists|in|not|and|or)\s*$", RegexOptions.IgnoreCase);

        static List<string> Statements(string sql)
        {
            List<string> list = new List<string>();
            StringBuilder cur = new StringBuilder();
            int depth = 0;
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'' || c == '"' || c == '[')
                {
                    char close = c == '[' ? ']' : c;
                    int j = i + 1;
                    while (j < sql.Length && (sql[j] != close || (j + 1 < sql.Length && sql[j + 1] == close && ++j > 0))) j++;
                    j = Math.Min(j, sql.Length - 1);
                    cur.Append(sql, i, j - i + 1);
                    i = j;
                    continue;
                }
                if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i + 1 < sql.Length && sql[i + 1] != '\n') i++;
                    continue;
                }
                if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? sql.Length : end + 1;
                    cur.Append(' ');
                    continue;
                }
                if (c == '(') depth++;
                else if (c == ')') depth--;
                if (depth <= 0 && (c == ';' || (c == '\n' && NewStatement(cur.ToString(), sql.Substring(i + 1)))))
                {
                    if (cur.ToString().Trim() != "") list.Add(cur.ToString().Trim());
                    cur.Length = 0;
                    depth = 0;
                    continue;
                }
                cur.Append(c);
            }
            if (cur.ToString().Trim() != "") list.Add(cur.ToString().Trim());
            return list;
        }

        static bool NewStatement(string before, string after)
        {
            Match next = Starts.Match(after);
            string first = Regex.Match(before, @"^\s*(\w*)").Groups[1].Value.ToLowerInvariant();
            if (!next.Success || first == "") return false;
            switch (next.Groups[1].Value.ToLowerInvariant())
            {
                case "set":      // update t \n set a=1
                    return first != "update" || Regex.IsMatch(before, @"\bset\b", RegexOptions.IgnoreCase);
                case "select":   // insert into t(a) \n select ...; ... union \n select ...; with x as (...) \n select
                    if (first == "insert" && !Regex.IsMatch(before, @"\b(?:values|select)\b", RegexOptions.IgnoreCase)) return false;
                    return first != "with" && !Continues.IsMatch(before);
                default:
                    return true;
            }
        }
    }
}
