// Stand-in for SQL Server: one client session, on its own SQLite connection to the database file.
// T-SQL is translated only as far as the DAL's statements need it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServer
{
    public sealed class Session : IDisposable
    {
        private const RegexOptions Ci = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private static readonly Regex Protected = new Regex(@"'(?:[^']|'')*'|--[^\r\n]*|/\*.*?\*/", RegexOptions.Singleline);
        private readonly SqliteConnection connection;
        private readonly sqlite3 db;
        private bool fmtOnly;
        private string bulkTable;
        private string identityInsertTable;

        public int Spid;
        public string HostName, LoginName, AppName, HostProcess, NetAddress;
        public DateTime LoginTime, LastBatch;

        public Session(string dbFile)
        {
            connection = new SqliteConnection("Data Source=" + dbFile + ";Pooling=False");
            connection.Open();
            db = connection.Handle;
            raw.sqlite3_busy_timeout(db, 30000);
            connection.CreateFunction("getdate", () => DateTime.Now.ToString(Col.DateFormat));
            connection.CreateFunction("datediff", (string part, string start, string end) => DateDiff(part, start, end));
            connection.CreateFunction("tsql_add", (object a, object b) => Add(a, b));
        }

        public bool InTransaction => raw.sqlite3_get_autocommit(db) == 0;

        public void Dispose()
        {
            connection.Dispose();
        }

        // Runs a T-SQL batch: each statement's rows and a DONE (DONEINPROC in an RPC) with its kind and count
        public void Run(string batch, Dictionary<string, object> args, Tds w, bool inProc)
        {
            if (batch.IndexOf("sysprocesses", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                RefreshSysprocesses();
            }
            byte done = (byte)(inProc ? 0xFF : 0xFD);
            foreach (string statement in Statements(batch))
            {
                Match fmt = Regex.Match(statement, @"^set\s+fmtonly\s+(on|off)$", Ci);
                fmtOnly = fmt.Success ? fmt.Groups[1].Value.ToLowerInvariant() == "on" : fmtOnly;
                Match bulk = Regex.Match(statement, @"^insert\s+bulk\s+(\S+)", Ci);
                bulkTable = bulk.Success ? bulk.Groups[1].Value : bulkTable;
                // SET IDENTITY_INSERT t ON: an insert into t must then name its columns
                Match identity = Regex.Match(statement, @"^set\s+identity_insert\s+(\S+)\s+(on|off)$", Ci);
                identityInsertTable = identity.Success ? (identity.Groups[2].Value.ToLowerInvariant() == "on" ? identity.Groups[1].Value : null) : identityInsertTable;
                if (identityInsertTable != null && Regex.IsMatch(statement, @"^insert\s+into\s+" + Regex.Escape(identityInsertTable) + @"\s+(select|values)\b", Ci))
                {
                    throw new SqlFault(8101, "An explicit value for the identity column in table '" + identityInsertTable + "' can only be specified when a column list is used and IDENTITY_INSERT is ON.");
                }
                // SET statements, FMTONLY and IDENTITY_INSERT aside, and ALTER TABLE ...
                // ENABLE/DISABLE TRIGGER ALL only get a DONE here and change nothing, where SQL
                // Server applies them; SQLite triggers keep firing.
                if (bulk.Success || Regex.IsMatch(statement, @"^(set\s|alter\s+table\s+\S+\s+(enable|disable)\s+trigger\s+all$)", Ci))
                {
                    w.Done(done, 0x01, 0, 0);
                    continue;
                }
                string sql = Translate(statement);
                List<object[]> rows = new List<object[]>();
                Col[] cols = Step(sql, args, rows, out int changes);
                if (cols != null)
                {
                    w.ColMetadata(cols);
                    rows.ForEach(row => w.Row(cols, row));
                    w.Done(done, 0x11, 0xC1, rows.Count);
                    continue;
                }
                int kind = Array.IndexOf(new[] { "insert", "delete", "update" }, Regex.Match(sql, @"^\w+").Value.ToLowerInvariant());
                w.Done(done, kind < 0 ? 0x01 : 0x11, kind < 0 ? 0 : 0xC3 + kind, kind < 0 ? 0 : changes);
            }
        }

        // Splits a batch into its statements, with comments dropped and the T-SQL that SQLite does not take translated
        private IEnumerable<string> Statements(string batch)
        {
            List<string> literals = new List<string>();
            string code = Protected.Replace(batch, m =>
            {
                if (m.Value[0] != '\'')
                {
                    return " ";
                }
                literals.Add(m.Value);
                return "\u0001" + (literals.Count - 1) + "\u0001";
            });
            code = Regex.Replace(code, @"\bN(?=\u0001)", "");
            code = Regex.Replace(code, @"(\[?master\]?\.)?\[?\bdbo\]?\.", "", Ci);
            // last_insert_rowid() gives 0 when nothing was inserted and also counts tables without
            // an identity column, where SQL Server's @@IDENTITY gives NULL when no identity value
            // was generated.
            code = Regex.Replace(code, @"@@IDENTITY\b", "last_insert_rowid()", Ci);
            // Fixed at 0 or 1 when the batch is split, where SQL Server counts nested transactions
            // and follows changes within the batch.
            code = Regex.Replace(code, @"@@TRANCOUNT\b", InTransaction ? "1" : "0", Ci);
            code = Regex.Replace(code, @"\bDATEDIFF\s*\(\s*(\w+)\s*,", "datediff('$1',", Ci);
            code = Regex.Replace(code, @"(?<![\w@.\]\u0001])([\w@.\[\]\u0001]+)\s*\+\s*([\w@.\[\]\u0001]+)", "tsql_add($1, $2)");
            code = Regex.Replace(code, @"\bset\s+fmtonly\s+(on|off)\b", ";$0;", Ci);
            code = Regex.Replace(code, @"\bexec\b", ";exec", Ci);
            foreach (string part in code.Split(';'))
            {
                string statement = Regex.Replace(part.Trim(), @"\u0001(\d+)\u0001", m => literals[int.Parse(m.Groups[1].Value)]);
                if (statement.Length > 0)
                {
                    yield return statement;
                }
            }
        }

        // One statement in SQLite's terms
        private string Translate(string statement)
        {
            Match top = Regex.Match(statement, @"^select\s+top\s+\(?(\d+)\)?", Ci);
            if (top.Success)
            {
                return "select" + statement.Substring(top.Length) + " limit " + top.Groups[1].Value;
            }
            Match into = Regex.Match(statement, @"^select\s+\*\s+into\s+(\S+)\s+from\s+(\S+)(.*)$", Ci);
            if (into.Success)
            {
                // SELECT * INTO: a new table (a session temp table for #name) with the source's columns and types
                List<object[]> columns = new List<object[]>();
                Step("select name, type from pragma_table_info(@t)", new Dictionary<string, object> { { "@t", into.Groups[2].Value.Trim('[', ']') } }, columns, out _);
                string target = into.Groups[1].Value;
                Exec(Translate("create " + (target.TrimStart('[').StartsWith("#") ? "temp " : "") + "table " + target + " (" + string.Join(", ", columns.Select(c => "[" + c[0] + "] " + c[1])) + ")"));
                return "insert into " + target + " select * from " + into.Groups[2].Value + into.Groups[3].Value;
            }
            Match collations = Regex.Match(statement, @"^exec\s+\S*sp_tablecollations_\d+\s+'(.*)'$", Ci);
            if (collations.Success)
            {
                string table = collations.Groups[1].Value.Split('.').Last().Trim('[', ']').Replace("'", "''");
                return "select cid + 1 as colid, name, null as tds_collation, null as collation from pragma_table_info('" + table + "')";
            }
            if (Regex.IsMatch(statement, @"^create\s+(temp\s+)?table\b", Ci))
            {
                statement = Regex.Replace(statement, @"\b\w+(\s*\(\s*\d+\s*(,\s*\d+\s*)?\))?\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)", "INTEGER", Ci);
                statement = Regex.Replace(statement, @"\(\s*max\s*\)", "(-1)", Ci);
                // SQLite's NOCASE folds only ASCII letters, so other letters compare
                // case-sensitively, unlike a SQL Server _CI_ collation.
                return Regex.Replace(statement, @"\b(n?varchar|n?char|n?text)\b(\s*\(\s*-?\d+\s*\))?", "$0 COLLATE NOCASE", Ci);
            }
            return Regex.Replace(statement, @"^truncate\s+table\b", "delete from", Ci);
        }

        // Runs one SQLite statement; its columns (null where it returns none), its rows, and the rows it changed
        private Col[] Step(string sql, Dictionary<string, object> args, List<object[]> rows, out int changes)
        {
            if (raw.sqlite3_prepare_v2(db, sql, out sqlite3_stmt stmt) != raw.SQLITE_OK)
            {
                throw Fault();
            }
            using (stmt)
            {
                for (int i = 1; i <= raw.sqlite3_bind_parameter_count(stmt); i++)
                {
                    string name = raw.sqlite3_bind_parameter_name(stmt, i).utf8_to_string();
                    if (!args.TryGetValue(name, out object value))
                    {
                        throw new SqlFault(137, "Must declare the scalar variable \"" + name + "\".");
                    }
                    Bind(stmt, i, value);
                }
                int n = raw.sqlite3_column_count(stmt);
                int rc = raw.SQLITE_DONE;
                while (!fmtOnly && (rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW)
                {
                    object[] row = new object[n];
                    for (int i = 0; i < n; i++)
                    {
                        row[i] = Value(stmt, i);
                    }
                    rows.Add(row);
                }
                if (rc != raw.SQLITE_DONE)
                {
                    throw Fault();
                }
                changes = raw.sqlite3_changes(db);
                if (n == 0)
                {
                    return null;
                }
                Col[] cols = new Col[n];
                for (int i = 0; i < n; i++)
                {
                    string name = raw.sqlite3_column_name(stmt, i).utf8_to_string();
                    string declared = raw.sqlite3_column_decltype(stmt, i).utf8_to_string();
                    List<object> values = rows.Select(row => row[i]).Where(v => v != null).ToList();
                    cols[i] = declared == null ? Col.FromValues(name, values) : Col.FromDeclared(name, declared);
                    if (cols[i].Type == Col.NVarChar && values.Any(v => Convert.ToString(v, CultureInfo.InvariantCulture).Length > 4000))
                    {
                        cols[i].Size = 0xFFFF;
                    }
                }
                return cols;
            }
        }

        private void Exec(string sql)
        {
            Step(sql, new Dictionary<string, object>(), new List<object[]>(), out _);
        }

        private SqlFault Fault()
        {
            // Every SQLite failure becomes error 50000 with SQLite's message, not the number SQL
            // Server would raise, such as 2627 for a duplicate key.
            return new SqlFault(50000, raw.sqlite3_errmsg(db).utf8_to_string());
        }

        private static void Bind(sqlite3_stmt stmt, int i, object value)
        {
            if (value == null)
            {
                raw.sqlite3_bind_null(stmt, i);
            }
            else if (value is string s)
            {
                raw.sqlite3_bind_text(stmt, i, s);
            }
            else if (value is DateTime d)
            {
                raw.sqlite3_bind_text(stmt, i, d.ToString(Col.DateFormat));
            }
            else if (value is decimal m && m == decimal.Truncate(m) && Math.Abs(m) <= long.MaxValue)
            {
                raw.sqlite3_bind_int64(stmt, i, (long)m);
            }
            else if (value is decimal || value is double || value is float)
            {
                raw.sqlite3_bind_double(stmt, i, Convert.ToDouble(value));
            }
            else
            {
                raw.sqlite3_bind_int64(stmt, i, Convert.ToInt64(value));
            }
        }

        private static object Value(sqlite3_stmt stmt, int i)
        {
            switch (raw.sqlite3_column_type(stmt, i))
            {
                case raw.SQLITE_INTEGER:
                    return raw.sqlite3_column_int64(stmt, i);
                case raw.SQLITE_FLOAT:
                    return raw.sqlite3_column_double(stmt, i);
                case raw.SQLITE_NULL:
                    return null;
                default:
                    return raw.sqlite3_column_text(stmt, i).utf8_to_string();
            }
        }

        // DATEDIFF(DAY, start, end): the day boundaries from start to end; '' reads as 1900-01-01
        private static int? DateDiff(string part, string start, string end)
        {
            // Only the day part is taken; SQL Server's DATEDIFF also accepts year, month, hour and
            // its other parts.
            if (!Regex.IsMatch(part, "^(day|dd|d)$", Ci))
            {
                throw new NotSupportedException("DATEDIFF " + part);
            }
            if (start == null || end == null)
            {
                return null;
            }
            Func<string, DateTime> day = s => s.Trim() == "" ? new DateTime(1900, 1, 1) : DateTime.Parse(s, CultureInfo.InvariantCulture).Date;
            return (int)(day(end) - day(start)).TotalDays;
        }

        // T-SQL +: concatenation between two texts, a sum otherwise
        private static object Add(object a, object b)
        {
            if (a == null || b == null || a is DBNull || b is DBNull)
            {
                return null;
            }
            if (a is string x && b is string y)
            {
                return x + y;
            }
            if (a is long i && b is long j)
            {
                return i + j;
            }
            return Convert.ToDouble(a, CultureInfo.InvariantCulture) + Convert.ToDouble(b, CultureInfo.InvariantCulture);
        }

        // master.dbo.sysprocesses as this session sees it: a row for each open client connection
        private void RefreshSysprocesses()
        {
            Exec(Translate("create temp table if not exists sysprocesses (spid int, kpid int, blocked int, waittime int, lastwaittype nvarchar(32), waitresource nvarchar(256), dbid int, uid int, cpu int, physical_io int, memusage int, login_time datetime, last_batch datetime, ecid int, open_tran int, status nvarchar(30), hostname nvarchar(128), program_name nvarchar(128), hostprocess nvarchar(10), cmd nvarchar(32), nt_domain nvarchar(128), nt_username nvarchar(128), net_address nvarchar(48), net_library nvarchar(12), loginame nvarchar(128))"));
            Exec("delete from sysprocesses");
            foreach (Session s in TdsServer.Sessions.Values)
            {
                // kpid, blocked, cpu, physical_io, memusage and the other counters are fixed
                // values here, not SQL Server's live figures.
                Step("insert into sysprocesses values (@spid, 0, 0, 0, 'MISCELLANEOUS', '', 1, 1, 0, 0, 0, @login_time, @last_batch, 0, @open_tran, @status, @hostname, @program_name, @hostprocess, @cmd, '', '', @net_address, 'TCP/IP', @loginame)", new Dictionary<string, object>
                {
                    { "@spid", s.Spid }, { "@login_time", s.LoginTime }, { "@last_batch", s.LastBatch }, { "@open_tran", s.InTransaction ? 1 : 0 },
                    { "@status", s == this ? "runnable" : "sleeping" }, { "@cmd", s == this ? "SELECT" : "AWAITING COMMAND" },
                    { "@hostname", s.HostName }, { "@program_name", s.AppName }, { "@hostprocess", s.HostProcess }, { "@net_address", s.NetAddress }, { "@loginame", s.LoginName }
                }, new List<object[]>(), out _);
            }
        }

        public void Transaction(int request, Tds w)
        {
            byte[] descriptor = new byte[] { 8 }.Concat(BitConverter.GetBytes((long)Spid)).ToArray();
            // One SQLite transaction: the isolation level and name in the request are not read, a
            // nested begin fails since SQLite cannot nest BEGIN, and requests other than 5, 7 and
            // 8 are ignored, unlike SQL Server.
            if (request == 5)
            {
                Exec("BEGIN IMMEDIATE");
                w.EnvChange(8, descriptor, new byte[] { 0 });
            }
            else if (request == 7 || request == 8)
            {
                Exec(request == 7 ? "COMMIT" : "ROLLBACK");
                w.EnvChange((byte)(request == 7 ? 9 : 10), new byte[] { 0 }, descriptor);
            }
        }

        // sp_reset_connection: what the session left open goes
        public void ResetConnection()
        {
            // SQL Server's reset also drops the session's temporary tables; here they, the INSERT
            // BULK target and the session's other state stay.
            fmtOnly = false;
            identityInsertTable = null;
            if (InTransaction)
            {
                Exec("ROLLBACK");
            }
        }

        // A bulk load (after "insert bulk"): column metadata, then rows into the table, then DONE
        public void BulkLoad(BinaryReader r, Tds w)
        {
            Col[] cols = new Col[0];
            int count = 0;
            for (byte token = r.ReadByte(); token != 0xFD; token = r.ReadByte(), count++)
            {
                if (token == 0x81)
                {
                    cols = new Col[r.ReadUInt16()];
                    for (int i = 0; i < cols.Length; i++)
                    {
                        r.ReadBytes(6);
                        cols[i] = Tds.ReadTypeInfo(r);
                        cols[i].Name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                    }
                    count--;
                    continue;
                }
                Dictionary<string, object> values = new Dictionary<string, object>();
                for (int i = 0; i < cols.Length; i++)
                {
                    values["@p" + i] = Tds.ReadValue(r, cols[i]);
                }
                Step("insert into " + bulkTable + " (" + string.Join(", ", cols.Select(c => "[" + c.Name + "]")) + ") values (" + string.Join(", ", values.Keys) + ")", values, new List<object[]>(), out _);
            }
            w.Done(0xFD, 0x10, 0, count);
        }
    }
}
