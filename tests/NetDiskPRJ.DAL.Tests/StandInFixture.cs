using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using NetDiskPRJ.DBUtility;
using SqlServer;
using Xunit;

namespace NetDiskPRJ.DAL.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in on a free port with a fresh database file and the schema,
    /// and points the DAL at it. The tests that use it run one at a time.
    /// </summary>
    public sealed class StandInFixture : IDisposable
    {
        private readonly string dbFile = Path.Combine(Path.GetTempPath(), "netdiskprj-" + Guid.NewGuid().ToString("N") + ".db");
        private readonly TdsServer server;

        public StandInFixture()
        {
            server = new TdsServer(0, dbFile, Path.Combine(AppContext.BaseDirectory, "NetDiskPRJ.sql"));
        }

        public string ConnectionString(string appName, string workstation)
        {
            return "Data Source=127.0.0.1," + server.Port + ";Initial Catalog=NetDiskPRJ;User ID=netdisk;Password=pw;Application Name=" + appName + ";Workstation ID=" + workstation;
        }

        public void Connect(string appName, string workstation)
        {
            new SysSetting().SetSqlConnectionString(ConnectionString(appName, workstation));
        }

        /// <summary>
        /// Points the DAL at the stand-in as the tests' program and empties the tables,
        /// for a test that needs to see only its own rows.
        /// </summary>
        public void Clear(params string[] tables)
        {
            Connect("NetDiskPRJ.Tests", "tests");
            foreach (string table in tables)
            {
                DbHelperSQL.ExecuteSql("delete from " + table);
            }
        }

        /// <summary>
        /// Inserts a reference row (one that the DAL reads but does not write) with plain parameterised SQL.
        /// </summary>
        public void Insert(string table, object row)
        {
            PropertyInfo[] columns = row.GetType().GetProperties();
            DbHelperSQL.ExecuteSql("insert into " + table + " (" + string.Join(",", columns.Select(c => c.Name)) + ") values (" + string.Join(",", columns.Select(c => "@" + c.Name)) + ")",
                columns.Select(c => new SqlParameter("@" + c.Name, c.GetValue(row))).ToArray());
        }

        public void Dispose()
        {
            SqlConnection.ClearAllPools();
            server.Dispose();
        }
    }

    [CollectionDefinition("stand-in")]
    public class StandInCollection : ICollectionFixture<StandInFixture>
    {
    }
}
