// Stand-in for SQL Server, not SQL Server itself: a small TDS server on 127.0.0.1 that takes the
// connections of System.Data.SqlClient and hands the SQL work to SQLite (Microsoft.Data.Sqlite).
// It does what the DAL's SQL needs and no more. Start:
//   dotnet run --project stubs/SqlServer -- <port> <database file> [schema file]
using System;
using System.Threading;

namespace SqlServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            TdsServer server = new TdsServer(int.Parse(args[0]), args[1], args.Length > 2 ? args[2] : null);
            Console.WriteLine("SQL Server stand-in on 127.0.0.1," + server.Port + ", database " + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
