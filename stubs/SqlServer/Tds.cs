// Stand-in for SQL Server: the TDS tokens it writes and the typed values it reads and writes.
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer
{
    /// <summary>
    /// A column of a result, or of a parameter or bulk row that the client sends, by its TDS type.
    /// </summary>
    public sealed class Col
    {
        public const byte Int = 0x26, Decimal = 0x6A, Numeric = 0x6C, Float = 0x6D, DateTime = 0x6F, NVarChar = 0xE7, VarChar = 0xA7, Char = 0xAF, NChar = 0xEF, NText = 0x63;
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        private static readonly Regex DateText = new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d(\.\d+)?$");

        public string Name;
        public byte Type;
        public int Size;
        public byte Precision, Scale;
        public int Pad;

        public bool Plp => Size == 0xFFFF && (Type == NVarChar || Type == VarChar || Type == Char || Type == NChar);

        // The TDS type of a column that SQLite declares as declType (as the T-SQL schema wrote it)
        public static Col FromDeclared(string name, string declType)
        {
            string d = declType.ToLowerInvariant();
            Match size = Regex.Match(d, @"\(\s*(-?\d+)\s*(?:,\s*(\d+)\s*)?\)");
            int n = size.Success ? int.Parse(size.Groups[1].Value) : 0;
            if (d.Contains("int"))
            {
                // tinyint and smallint also come out as a 4-byte int here, where SQL Server sends
                // their own 1- and 2-byte sizes.
                return new Col { Name = name, Type = Int, Size = d.StartsWith("bigint") ? 8 : 4 };
            }
            if (d.StartsWith("dec") || d.StartsWith("num"))
            {
                // Size is always 17 bytes, which SQL Server sends only for precision 29 to 38;
                // smaller precisions get 5, 9 or 13.
                return new Col { Name = name, Type = Decimal, Size = 17, Precision = (byte)(size.Success ? n : 18), Scale = (byte)(size.Groups[2].Success ? int.Parse(size.Groups[2].Value) : 0) };
            }
            if (d.Contains("date") || d.Contains("time"))
            {
                return new Col { Name = name, Type = DateTime, Size = 8 };
            }
            if (d.Contains("float") || d.Contains("real") || d.Contains("double"))
            {
                return new Col { Name = name, Type = Float, Size = 8 };
            }
            bool max = n < 0 || n > 4000 || d.Contains("text");
            // char, varchar, text and ntext are all reported as NVARCHAR, where SQL Server reports
            // each declared type.
            return new Col { Name = name, Type = NVarChar, Size = max ? 0xFFFF : 8000, Pad = d.Contains("char") && !d.Contains("var") ? n : 0 };
        }

        // The TDS type of an expression column, from the values SQLite gave it
        public static Col FromValues(string name, List<object> values)
        {
            // Types come from the returned values, so an empty or all-NULL column comes out as
            // NVARCHAR, whatever type SQL Server would give the expression.
            if (values.Count > 0 && values.All(v => v is long))
            {
                return new Col { Name = name, Type = Int, Size = values.All(v => (long)v == (int)(long)v) ? 4 : 8 };
            }
            if (values.Count > 0 && values.All(v => v is long || v is double))
            {
                return new Col { Name = name, Type = Float, Size = 8 };
            }
            if (values.Count > 0 && values.All(v => v is string s && DateText.IsMatch(s)))
            {
                return new Col { Name = name, Type = DateTime, Size = 8 };
            }
            return new Col { Name = name, Type = NVarChar, Size = 8000 };
        }
    }

    /// <summary>
    /// The reply being written: TDS tokens, little-endian.
    /// </summary>
    public sealed class Tds : BinaryWriter
    {
        // Chinese_PRC_CI_AS: LCID 0x0804, case-, kana- and width-insensitive; varchar is code page 936
        public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };

        public Tds() : base(new MemoryStream(), Encoding.Unicode)
        {
        }

        public byte[] ToArray() => ((MemoryStream)OutStream).ToArray();

        public static byte[] BVar(string s) => new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();

        public void BVarChar(string s) => Write(BVar(s));

        public void Token(byte token, Action<Tds> body)
        {
            Tds t = new Tds();
            body(t);
            byte[] bytes = t.ToArray();
            Write(token);
            Write((ushort)bytes.Length);
            Write(bytes);
        }

        public void Done(byte token, int status, int curCmd, long count)
        {
            Write(token);
            Write((ushort)status);
            Write((ushort)curCmd);
            Write(count);
        }

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            Token(0xE3, t =>
            {
                t.Write(type);
                t.Write(newValue);
                t.Write(oldValue);
            });
        }

        public void Error(int number, string message)
        {
            Token(0xAA, t =>
            {
                t.Write(number);
                t.Write((byte)1);
                t.Write((byte)16);
                t.Write((ushort)message.Length);
                t.Write(Encoding.Unicode.GetBytes(message));
                t.BVarChar("127.0.0.1");
                t.BVarChar("");
                t.Write(1);
            });
        }

        public void ColMetadata(Col[] cols)
        {
            Write((byte)0x81);
            Write((ushort)cols.Length);
            foreach (Col c in cols)
            {
                Write(0);
                // Every column is flagged this way here, where SQL Server reports each column's
                // actual nullability.
                Write((ushort)0x0009); // nullable, updatable
                Write(c.Type);
                if (c.Type == Col.NVarChar)
                {
                    Write((ushort)c.Size);
                    Write(Collation);
                }
                else
                {
                    Write((byte)c.Size);
                    if (c.Type == Col.Decimal)
                    {
                        Write(c.Precision);
                        Write(c.Scale);
                    }
                }
                BVarChar(c.Name);
            }
        }

        public void Row(Col[] cols, object[] values)
        {
            Write((byte)0xD1);
            for (int i = 0; i < cols.Length; i++)
            {
                WriteValue(cols[i], values[i]);
            }
        }

        private void WriteValue(Col c, object v)
        {
            if (c.Type == Col.NVarChar)
            {
                byte[] bytes = v == null ? null : Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture).PadRight(c.Pad));
                if (!c.Plp)
                {
                    Write((ushort)(bytes == null ? 0xFFFF : bytes.Length));
                    Write(bytes ?? new byte[0]);
                }
                else if (bytes == null)
                {
                    Write(ulong.MaxValue);
                }
                else
                {
                    Write((ulong)bytes.Length);
                    if (bytes.Length > 0)
                    {
                        Write(bytes.Length);
                        Write(bytes);
                    }
                    Write(0);
                }
                return;
            }
            if (v == null)
            {
                Write((byte)0);
                return;
            }
            Write((byte)c.Size);
            if (c.Type == Col.Int && c.Size == 4)
            {
                Write((int)Convert.ToInt64(v));
            }
            else if (c.Type == Col.Int)
            {
                Write(Convert.ToInt64(v));
            }
            else if (c.Type == Col.Float)
            {
                Write(Convert.ToDouble(v, CultureInfo.InvariantCulture));
            }
            else if (c.Type == Col.DateTime)
            {
                SqlDateTime dt = new SqlDateTime(Convert.ToDateTime(v, CultureInfo.InvariantCulture));
                Write(dt.DayTicks);
                Write(dt.TimeTicks);
            }
            else
            {
                SqlDecimal d = SqlDecimal.ConvertToPrecScale(new SqlDecimal(Convert.ToDecimal(v, CultureInfo.InvariantCulture)), c.Precision, c.Scale);
                Write((byte)(d.IsPositive ? 1 : 0));
                foreach (int part in d.Data)
                {
                    Write(part);
                }
            }
        }

        // TYPE_INFO of an RPC parameter or a bulk-load column
        public static Col ReadTypeInfo(BinaryReader r)
        {
            Col c = new Col { Type = r.ReadByte() };
            switch (c.Type)
            {
                case Col.Int:
                case Col.Float:
                case Col.DateTime:
                    c.Size = r.ReadByte();
                    break;
                case Col.Decimal:
                case Col.Numeric:
                    c.Size = r.ReadByte();
                    c.Precision = r.ReadByte();
                    c.Scale = r.ReadByte();
                    break;
                case Col.NVarChar:
                case Col.VarChar:
                case Col.Char:
                case Col.NChar:
                    c.Size = r.ReadUInt16();
                    r.ReadBytes(5);
                    break;
                case Col.NText:
                    c.Size = r.ReadInt32();
                    r.ReadBytes(5);
                    break;
                default:
                    // Types such as bit, money, uniqueidentifier and datetime2 are refused with
                    // 8009 here, where SQL Server accepts them.
                    throw new SqlFault(8009, "The stand-in does not take TDS type 0x" + c.Type.ToString("X2") + ".");
            }
            return c;
        }

        public static object ReadValue(BinaryReader r, Col c)
        {
            if (c.Type == Col.NText || c.Type == Col.NVarChar || c.Type == Col.NChar || c.Type == Col.VarChar || c.Type == Col.Char)
            {
                byte[] bytes = c.Plp ? ReadPlp(r) : ReadBytesOrNull(r, c.Type == Col.NText ? r.ReadInt32() : r.ReadUInt16());
                // varchar always decodes as code page 936, ignoring the collation bytes skipped in
                // ReadTypeInfo, where SQL Server uses the code page of the collation sent.
                Encoding encoding = c.Type == Col.VarChar || c.Type == Col.Char ? Encoding.GetEncoding(936) : Encoding.Unicode;
                return bytes == null ? null : encoding.GetString(bytes);
            }
            int length = r.ReadByte();
            if (length == 0)
            {
                return null;
            }
            switch (c.Type)
            {
                case Col.Int:
                    return length == 1 ? r.ReadByte() : length == 2 ? r.ReadInt16() : length == 4 ? r.ReadInt32() : r.ReadInt64();
                case Col.Float:
                    return length == 4 ? r.ReadSingle() : r.ReadDouble();
                case Col.DateTime:
                    return new SqlDateTime(r.ReadInt32(), r.ReadInt32()).Value;
                default:
                    bool positive = r.ReadByte() == 1;
                    int[] data = new int[4];
                    for (int i = 0; i < (length - 1) / 4; i++)
                    {
                        data[i] = r.ReadInt32();
                    }
                    return new SqlDecimal(c.Precision, c.Scale, positive, data).Value;
            }
        }

        private static byte[] ReadBytesOrNull(BinaryReader r, int length)
        {
            return length == 0xFFFF || length == -1 ? null : r.ReadBytes(length);
        }

        private static byte[] ReadPlp(BinaryReader r)
        {
            if (r.ReadUInt64() == ulong.MaxValue)
            {
                return null;
            }
            MemoryStream data = new MemoryStream();
            for (int n = r.ReadInt32(); n != 0; n = r.ReadInt32())
            {
                data.Write(r.ReadBytes(n));
            }
            return data.ToArray();
        }
    }
}
