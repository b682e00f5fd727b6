// Stand-in for the database engines behind the site (Jet 4.0 for Access, SQL Server), shared by the
// Jet OLE DB stand-in (stubs/Jet/OleDb.cs) and the SQL Server stand-in (stubs/SqlServer/): each database
// is a SQLite file (Mono.Data.Sqlite), and Translate turns the T-SQL and Access SQL the pages send into
// SQLite SQL. It covers what the code in src/ sends, nothing more.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace AspxOS_Stubs
{
    public static class SqlLite
    {
        /// <summary>Opens an existing SQLite file; like Jet, a missing file is an error.</summary>
        public static SqliteConnection Open(string file)
        {
            if (!File.Exists(file))
                throw new FileNotFoundException("Could not find file '" + file + "'.", file);
            // WAL lets a page write through a second connection while its reader is still open, as the code
            // does; Mono.Data.Sqlite would set every connection back to Delete otherwise.
            DbConnectionStringBuilder csb = new DbConnectionStringBuilder { { "Data Source", file }, { "Journal Mode", "WAL" } };
            SqliteConnection conn = new SqliteConnection(csb.ConnectionString);
            try
            {
                conn.Open();
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    // Concurrent requests wait for each other's locks instead of failing.
                    cmd.CommandText = "PRAGMA busy_timeout=10000";
                    cmd.ExecuteNonQuery();
                }
                return conn;
            }
            catch
            {
                conn.Dispose();
                throw;
            }
        }

        // '..' string literals, and Access #date# literals. Rewrites never see their text.
        static readonly Regex Literal = new Regex(@"'(?:[^']|'')*'|#\d{4}[-/]\d{1,2}[-/]\d{1,2}(?: \d{1,2}:\d{2}(?::\d{2})?)?#");
        static readonly Regex Placeholder = new Regex(@"\x01(\d+)\x01");

        // Applied in order to the text outside literals (literals stand there as \x01n\x01).
        static readonly string[,] Rewrites =
        {
            { @"\bN(?=\x01)", "" },                                                    // N'..'
            { @"\bset\s+identity_insert\s+[^\s;]+\s+(?:on|off)\b", "" },               // explicit ids need no switch
            { @"\)\s*on\s+\[primary\](?:\s+textimage_on\s+\[primary\])?", ")" },
            { @"\[dbo\]\.|\bdbo\.", "" },
            { @"\bcollate\s+chinese_prc_ci_as\b", "COLLATE NOCASE" },
            // [decimal](18, 0) IDENTITY (1, 1) NOT NULL
            { @"(?:\[\w+\]|\b\w+)\s*(?:\(\s*\d+\s*(?:,\s*\d+\s*)?\))?\s*\bidentity\s*\(\s*\d+\s*,\s*\d+\s*\)(?:\s+not\s+null)?",
              "INTEGER PRIMARY KEY AUTOINCREMENT" },
            { @"\[(decimal|int|nvarchar|nchar|varchar|char|text|ntext|datetime)\]\s*(?=\(\s*\d)", "$1" }, // keeps the size
            { @"\[([^\]]*)\]", "\"$1\"" },
            { @"@@identity\b|\bscope_identity\s*\(\s*\)", "last_insert_rowid()" },
            { @"\blen\s*\(", "length(" },
            { @"\bisnull\s*\(", "ifnull(" },
            { @"\b(?:getdate|now)\s*\(\s*\)", "datetime('now','localtime')" },
            { @"\bdate\s*\(\s*\)", "datetime('now','localtime','start of day')" },
        };

        static readonly Regex DateDiffCall = new Regex(@"\bdatediff\s*\(\s*""?(\w+)""?\s*,", RegexOptions.IgnoreCase);
        static readonly Regex Top = new Regex(@"\bselect\s+top\s+(\d+)\s+", RegexOptions.IgnoreCase);

        // How the pages write dates: DateTime.ToString() in zh-CN, and ISO.
        static readonly string[] DateFormats = { "yyyy/M/d H:mm:ss", "yyyy-M-d H:mm:ss", "yyyy/M/d H:mm", "yyyy-M-d H:mm", "yyyy/M/d", "yyyy-M-d" };

        /// <summary>T-SQL / Access SQL -> SQLite SQL. Batches separated by ';' stay batches.</summary>
        public static string Translate(string sql)
        {
            List<string> literals = new List<string>();
            string s = Literal.Replace(sql, m => { literals.Add(m.Value); return "\x01" + (literals.Count - 1) + "\x01"; });

            for (int i = 0; i < Rewrites.GetLength(0); i++)
                s = Regex.Replace(s, Rewrites[i, 0], Rewrites[i, 1], RegexOptions.IgnoreCase);

            for (Match m = DateDiffCall.Match(s); m.Success; m = DateDiffCall.Match(s))
            {
                int a = m.Index + m.Length, comma = ScanTo(s, a, ','), close = ScanTo(s, comma + 1, ')');
                if (comma >= s.Length || s[comma] != ',' || close >= s.Length)
                    throw new ArgumentException("DateDiff needs three arguments: " + sql);
                s = s.Substring(0, m.Index) + DateDiff(m.Groups[1].Value, s.Substring(a, comma - a), s.Substring(comma + 1, close - comma - 1)) + s.Substring(close + 1);
            }

            // select top n ... -> select ... limit n, at the end of that select (right to left, so inner ones first).
            MatchCollection tops = Top.Matches(s);
            for (int i = tops.Count - 1; i >= 0; i--)
            {
                Match m = tops[i];
                int body = m.Index + m.Length, end = ScanTo(s, body, ';');
                s = s.Substring(0, m.Index) + "select " + s.Substring(body, end - body) + " limit " + m.Groups[1].Value + s.Substring(end);
            }

            return Placeholder.Replace(s, m => DateLiteral(literals[int.Parse(m.Groups[1].Value)]));
        }

        // Index of the first `stop` outside parentheses from i on; a ')' closing the enclosing group also ends the scan.
        static int ScanTo(string s, int i, char stop)
        {
            for (int depth = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (depth == 0 && (c == stop || c == ')')) break;
                if (c == '(') depth++;
                else if (c == ')') depth--;
            }
            return i;
        }

        // Like Access and SQL Server: the number of interval boundaries crossed from a to b.
        static string DateDiff(string interval, string a, string b)
        {
            string format;
            int perDay;
            switch (interval.ToLowerInvariant())
            {
                case "d": case "dd": case "day": format = "%Y-%m-%d"; perDay = 1; break;
                case "h": case "hh": case "hour": format = "%Y-%m-%d %H:00"; perDay = 24; break;
                case "n": case "mi": case "minute": format = "%Y-%m-%d %H:%M"; perDay = 1440; break;
                case "s": case "ss": case "second": format = "%Y-%m-%d %H:%M:%S"; perDay = 86400; break;
                default: throw new NotSupportedException("DateDiff interval " + interval);
            }
            return string.Format("cast(round((julianday(strftime('{0}',{2}))-julianday(strftime('{0}',{1})))*{3}) as integer)",
                format, a.Trim(), b.Trim(), perDay);
        }

        // A literal holding a date becomes ISO text, so stored dates compare and sort as dates.
        static string DateLiteral(string literal)
        {
            string text = literal.Substring(1, literal.Length - 2);
            DateTime d;
            if (!DateTime.TryParseExact(text, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return literal;
            return "'" + d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
        }
    }
}
