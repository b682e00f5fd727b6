// Stand-in for Microsoft SQL Server: the TDS 7.4 wire format the stand-in speaks (see SqlServer.cs) -
// packets, the tokens it sends (ENVCHANGE, LOGINACK, COLMETADATA, ROW, DONE, ERROR) and the typed values
// Mono's System.Data.SqlClient sends as sp_executesql parameters. Only what that client uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace AspxOS_Stubs
{
    /// <summary>The SQL Server types a result column is sent as.</summary>
    enum Kind { Int, Bit, Float, Decimal, DateTime, NVarChar, NText, Image }

    sealed class Column
    {
        public string Name;
        public Kind Kind;
        public int Size;            // Int: 1/2/4/8 bytes; NVarChar: characters
        public byte Precision, Scale;
    }

    /// <summary>Reads a client message: LOGIN7 fields, SQL batch text, RPC parameters.</summary>
    sealed class TdsReader
    {
        readonly byte[] b;
        int p;
        public TdsReader(byte[] message) { b = message; }

        public bool More { get { return p < b.Length; } }
        public byte Byte() { return b[p++]; }
        public ushort UShort() { p += 2; return BitConverter.ToUInt16(b, p - 2); }
        public int Int() { p += 4; return BitConverter.ToInt32(b, p - 4); }
        public uint UInt() { p += 4; return BitConverter.ToUInt32(b, p - 4); }
        public ulong ULong() { p += 8; return BitConverter.ToUInt64(b, p - 8); }
        public byte[] Bytes(int n) { byte[] r = new byte[n]; Buffer.BlockCopy(b, p, r, 0, n); p += n; return r; }
        public string Chars(int n) { p += 2 * n; return Encoding.Unicode.GetString(b, p - 2 * n, 2 * n); }
        public string Rest() { string s = Encoding.Unicode.GetString(b, p, b.Length - p); p = b.Length; return s; }

        public int IntAt(int at) { return BitConverter.ToInt32(b, at); }

        /// <summary>LOGIN7: the string whose offset/length pair sits at `at`.</summary>
        public string LoginString(int at)
        {
            return Encoding.Unicode.GetString(b, BitConverter.ToUInt16(b, at), 2 * BitConverter.ToUInt16(b, at + 2));
        }

        /// <summary>TDS 7.2+ batches and RPCs start with ALL_HEADERS (transaction descriptor): skipped.</summary>
        public void SkipAllHeaders()
        {
            if (b.Length >= 4) { int total = BitConverter.ToInt32(b, 0); if (total >= 4 && total <= b.Length) p = total; }
        }

        /// <summary>An RPC parameter value: TYPE_INFO followed by the value (DBNull for NULL).</summary>
        public object Value()
        {
            byte t = Byte();
            switch (t)
            {
                case 0x1F: return DBNull.Value;                                          // NULLTYPE
                case 0x30: return Scalar(0x26, 1); case 0x34: return Scalar(0x26, 2);  // fixed-length types
                case 0x38: return Scalar(0x26, 4); case 0x7F: return Scalar(0x26, 8);
                case 0x32: return Scalar(0x68, 1); case 0x3B: return Scalar(0x6D, 4);
                case 0x3E: return Scalar(0x6D, 8); case 0x3A: return Scalar(0x6F, 4);
                case 0x3D: return Scalar(0x6F, 8); case 0x7A: return Scalar(0x6E, 4);
                case 0x3C: return Scalar(0x6E, 8);
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:       // INTN BITN FLTN MONEYN DATETIMN GUID
                    {
                        Byte();
                        int n = Byte();
                        return n == 0 ? DBNull.Value : Scalar(t, n);
                    }
                case 0x6A: case 0x6C:                                                    // DECIMALN NUMERICN
                    {
                        Byte(); Byte();
                        byte scale = Byte();
                        int n = Byte();
                        if (n == 0) return DBNull.Value;
                        bool positive = Byte() == 1;
                        byte[] m = new byte[16];
                        Buffer.BlockCopy(b, p, m, 0, n - 1); p += n - 1;
                        // SQL Server decimals carry up to 128 bits of magnitude (38 digits), but
                        // any parameter using the top 32 bits throws OverflowException here
                        // because System.Decimal holds only 96.
                        if (BitConverter.ToInt32(m, 12) != 0) throw new OverflowException("decimal parameter too large");
                        return new decimal(BitConverter.ToInt32(m, 0), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), !positive, scale);
                    }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:         // (N)VARCHAR (N)CHAR VARBINARY BINARY
                    {
                        int max = UShort();
                        bool binary = t == 0xA5 || t == 0xAD;
                        if (!binary) p += 5;                                             // collation
                        byte[] data;
                        if (max == 0xFFFF) data = Plp();
                        else { int n = UShort(); data = n == 0xFFFF ? null : Bytes(n); }
                        if (data == null) return DBNull.Value;
                        if (binary) return data;
                        return (t == 0xE7 || t == 0xEF ? Encoding.Unicode : Encoding.GetEncoding(28591)).GetString(data);
                    }
                case 0x63: case 0x23: case 0x22:                                         // NTEXT TEXT IMAGE
                    {
                        Int();
                        if (t != 0x22) p += 5;
                        int n = Int();
                        if (n == -1) return DBNull.Value;
                        byte[] data = Bytes(n);
                        return t == 0x22 ? (object)data : (t == 0x63 ? Encoding.Unicode : Encoding.GetEncoding(28591)).GetString(data);
                    }
                default:
                    // SQL Server also accepts other parameter types, such as datetime2, date,
                    // time, datetimeoffset and xml, but this stub throws NotSupportedException for
                    // every type code not listed above.
                    throw new NotSupportedException("parameter type 0x" + t.ToString("X2") + " is not supported");
            }
        }

        object Scalar(byte t, int n)
        {
            switch (t)
            {
                case 0x26: return n == 1 ? (object)b[p++] : n == 2 ? (short)UShort() : n == 4 ? (object)Int() : (long)ULong();
                case 0x68: return Byte() != 0;
                case 0x6D: return n == 4 ? (double)BitConverter.ToSingle(Bytes(4), 0) : BitConverter.ToDouble(Bytes(8), 0);
                case 0x6E:
                    if (n == 4) return Int() / 10000m;
                    long hi = Int(); return ((hi << 32) | UInt()) / 10000m;
                case 0x6F:
                    if (n == 4) { int days = UShort(); return Tds.Epoch.AddDays(days).AddMinutes(UShort()); }
                    int d = Int(); return Tds.Epoch.AddDays(d).AddMilliseconds(Math.Round(UInt() / 0.3));
                default: return new Guid(Bytes(16));
            }
        }

        // PARTLENTYPE (nvarchar(max) ...): total length, then chunks, ending with a zero-length chunk.
        byte[] Plp()
        {
            if (ULong() == ulong.MaxValue) return null;
            MemoryStream m = new MemoryStream();
            for (int n = Int(); n > 0; n = Int()) { m.Write(b, p, n); p += n; }
            return m.ToArray();
        }
    }

    /// <summary>Builds the tokens of one server reply.</summary>
    sealed class TdsWriter
    {
        public const ushort More = 0x01, Error = 0x02, Count = 0x10, Attention = 0x20;
        public const byte DoneToken = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
        public const ushort CmdSelect = 0xC1, CmdInsert = 0xC3, CmdDelete = 0xC4, CmdUpdate = 0xC5;
        // SQL_Latin1_General_CP1_CI_AS. Every character column is sent as Unicode (nvarchar/ntext).
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        readonly MemoryStream s = new MemoryStream();
        public long Length { get { return s.Length; } set { s.SetLength(value); s.Position = value; } }
        public byte[] ToArray() { return s.ToArray(); }

        public void B(int v) { s.WriteByte((byte)v); }
        public void Raw(byte[] v) { s.Write(v, 0, v.Length); }
        public void US(int v) { Raw(BitConverter.GetBytes((ushort)v)); }
        public void I(int v) { Raw(BitConverter.GetBytes(v)); }
        public void L(long v) { Raw(BitConverter.GetBytes(v)); }
        public void Str(string v) { Raw(Encoding.Unicode.GetBytes(v)); }
        public void BVarChar(string v) { if (v.Length > 255) v = v.Substring(0, 255); B(v.Length); Str(v); }
        public void USVarChar(string v) { US(v.Length); Str(v); }

        // A token whose body is preceded by its length in bytes.
        void Sized(int token, Action<TdsWriter> body)
        {
            TdsWriter w = new TdsWriter();
            body(w);
            B(token); US((int)w.s.Length); Raw(w.ToArray());
        }

        public void EnvChange(int type, string now, string before)
        {
            Sized(0xE3, w => { w.B(type); w.BVarChar(now); w.BVarChar(before); });
        }
        public void EnvCollation()
        {
            Sized(0xE3, w => { w.B(7); w.B(Collation.Length); w.Raw(Collation); w.B(0); });
        }
        public void LoginAck()
        {
            // TDS 7.4 (bytes in wire order), server "Microsoft SQL Server" 11.0.2100.
            Sized(0xAD, w => { w.B(1); w.Raw(new byte[] { 0x74, 0, 0, 4 }); w.BVarChar("Microsoft SQL Server"); w.Raw(new byte[] { 11, 0, 0x08, 0x34 }); });
        }
        public void ErrorToken(int number, int severity, string message)
        {
            Sized(0xAA, w => { w.I(number); w.B(1); w.B(severity); w.USVarChar(message); w.BVarChar("AspxOS"); w.BVarChar(""); w.I(1); });
        }
        public void Done(byte token, ushort status, ushort command, long rows)
        {
            B(token); US(status); US(command); L(rows);
        }
        public void ReturnStatus(int v) { B(0x79); I(v); }

        public void ColMetadata(List<Column> cols)
        {
            B(0x81); US(cols.Count);
            foreach (Column c in cols)
            {
                // SQL Server sets the nullable flag and user type from each column's definition,
                // but this stub marks every column nullable with user type 0.
                I(0); US(0x0001);                                  // user type, flags: nullable
                switch (c.Kind)
                {
                    case Kind.Int: B(0x26); B(c.Size); break;
                    case Kind.Bit: B(0x68); B(1); break;
                    case Kind.Float: B(0x6D); B(8); break;
                    case Kind.Decimal: B(0x6A); B(17); B(c.Precision); B(c.Scale); break;
                    case Kind.DateTime: B(0x6F); B(8); break;
                    case Kind.NVarChar: B(0xE7); US(2 * c.Size); Raw(Collation); break;
                    // SQL Server sends the real table name for a text or image column, but this
                    // stub always sends the one-part name "t".
                    case Kind.NText: B(0x63); I(0x7FFFFFFE); Raw(Collation); B(1); USVarChar("t"); break;
                    case Kind.Image: B(0x22); I(0x7FFFFFFF); B(1); USVarChar("t"); break;
                }
                BVarChar(c.Name);
            }
        }

        public void Row(List<Column> cols, object[] values)
        {
            B(0xD1);
            for (int i = 0; i < cols.Count; i++)
            {
                Column c = cols[i];
                object v = Tds.Convert(c, values[i]);
                if (v == null)
                {
                    if (c.Kind == Kind.NVarChar) US(0xFFFF); else B(0);
                    continue;
                }
                switch (c.Kind)
                {
                    case Kind.Int: B(c.Size); Raw(BitConverter.GetBytes((long)v), c.Size); break;
                    case Kind.Bit: B(1); B((bool)v ? 1 : 0); break;
                    case Kind.Float: B(8); Raw(BitConverter.GetBytes((double)v)); break;
                    case Kind.Decimal:
                        {
                            int[] bits = decimal.GetBits((decimal)v);       // unscaled integer, scale 0
                            B(17); B(bits[3] < 0 ? 0 : 1); I(bits[0]); I(bits[1]); I(bits[2]); I(0);
                            break;
                        }
                    case Kind.DateTime:
                        {
                            DateTime d = (DateTime)v;
                            long ticks = (long)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3);
                            int days = (int)(d.Date - Tds.Epoch).TotalDays;
                            if (ticks >= 300L * 86400) { days++; ticks = 0; }
                            B(8); I(days); I((int)ticks);
                            break;
                        }
                    case Kind.NVarChar: { string t = (string)v; US(2 * t.Length); Str(t); break; }
                    case Kind.NText: case Kind.Image:
                        {
                            byte[] data = c.Kind == Kind.Image ? (byte[])v : Encoding.Unicode.GetBytes((string)v);
                            // SQL Server sends a real text pointer and timestamp before text or
                            // image data, but this stub writes 16 and 8 zero bytes.
                            B(16); Raw(new byte[16]); Raw(new byte[8]); I(data.Length); Raw(data);
                            break;
                        }
                }
            }
        }
        void Raw(byte[] v, int n) { s.Write(v, 0, n); }
    }

    static class Tds
    {
        public static readonly DateTime Epoch = new DateTime(1900, 1, 1);
        static readonly string[] DateFormats = { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd", "yyyy-M-d H:mm:ss", "yyyy/M/d H:mm:ss", "yyyy-M-d H:mm", "yyyy/M/d H:mm", "yyyy-M-d", "yyyy/M/d" };

        /// <summary>Splits a reply into packets of the session's size and writes them.</summary>
        public static void Send(Stream net, byte type, byte[] body, int packetSize, int spid)
        {
            int chunk = packetSize - 8, id = 1, at = 0;
            do
            {
                int n = Math.Min(chunk, body.Length - at);
                byte[] packet = new byte[n + 8];
                packet[0] = type;
                packet[1] = (byte)(at + n >= body.Length ? 1 : 0);
                packet[2] = (byte)((n + 8) >> 8); packet[3] = (byte)(n + 8);
                packet[4] = (byte)(spid >> 8); packet[5] = (byte)spid;
                packet[6] = (byte)id++;
                Buffer.BlockCopy(body, at, packet, 8, n);
                net.Write(packet, 0, packet.Length);
                at += n;
            } while (at < body.Length);
            net.Flush();
        }

        /// <summary>A stored SQLite value as the column's type: long, bool, double, decimal (unscaled), DateTime,
        /// string or byte[]; null for NULL or a value that does not convert.</summary>
        public static object Convert(Column c, object v)
        {
            if (v == null || v is DBNull) return null;
            IFormatProvider inv = CultureInfo.InvariantCulture;
            try
            {
                switch (c.Kind)
                {
                    case Kind.Int: return System.Convert.ToInt64(v is string ? decimal.Parse((string)v, inv) : v, inv);
                    case Kind.Bit: return v is string ? ((string)v).Trim() != "0" && ((string)v).Trim().ToLowerInvariant() != "false" : System.Convert.ToBoolean(v, inv);
                    case Kind.Float: return System.Convert.ToDouble(v, inv);
                    case Kind.Decimal:
                        {
                            decimal d = Math.Round(System.Convert.ToDecimal(v, inv), c.Scale, MidpointRounding.AwayFromZero);
                            for (int i = 0; i < c.Scale; i++) d *= 10;
                            return decimal.Truncate(d);
                        }
                    case Kind.DateTime:
                        {
                            DateTime d;
                            if (v is DateTime) d = (DateTime)v;
                            else if (!DateTime.TryParseExact(v.ToString().Trim(), DateFormats, inv, DateTimeStyles.None, out d)) return null;
                            return d.Year < 1753 ? null : (object)d;
                        }
                    case Kind.Image: return v as byte[] ?? Encoding.UTF8.GetBytes(Text(v));
                    default: return Text(v);
                }
            }
            catch (FormatException) { return null; }
            catch (InvalidCastException) { return null; }
            catch (OverflowException) { return null; }
        }

        public static string Text(object v)
        {
            if (v is DateTime) return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (v is byte[]) return Encoding.UTF8.GetString((byte[])v);
            if (v is double) return ((double)v).ToString("R", CultureInfo.InvariantCulture);
            return System.Convert.ToString(v, CultureInfo.InvariantCulture);
        }
    }
}
