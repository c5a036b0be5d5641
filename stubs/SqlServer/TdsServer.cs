// Stand-in for SQL Server: the TDS side. It listens on 127.0.0.1, answers prelogin (no encryption) and
// login7 (any SQL login), and turns SQL batches, RPC sp_executesql, transaction requests and bulk loads
// into work for a Session, which runs it on SQLite.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServer
{
    public sealed class TdsServer : IDisposable
    {
        // master.dbo.sysprocesses: one Session for each open client connection
        internal static readonly ConcurrentDictionary<int, Session> Sessions = new ConcurrentDictionary<int, Session>();
        private static int lastSpid = 50;
        private readonly TcpListener listener;
        private readonly string dbFile;

        public int Port { get; }

        public TdsServer(int port, string dbFile, string schemaFile = null)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            this.dbFile = dbFile;
            bool isNew = !File.Exists(dbFile);
            using (Session schema = new Session(dbFile))
            {
                // write-ahead log, so that sessions read while another writes; the file keeps the mode
                schema.Run("PRAGMA journal_mode=WAL", new Dictionary<string, object>(), new Tds(), false);
                if (isNew && schemaFile != null)
                {
                    schema.Run(File.ReadAllText(schemaFile), new Dictionary<string, object>(), new Tds(), false);
                }
            }
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Stop();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // the listener was stopped
            }
        }

        private void Serve(TcpClient client)
        {
            Session session = null;
            int packetSize = 4096;
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    while (true)
                    {
                        byte type = ReadMessage(stream, out byte status, out byte[] data);
                        Tds w = new Tds();
                        if (type == 0x12)
                        {
                            PreloginReply(w);
                        }
                        else if (type == 0x10)
                        {
                            session = Login(data, (IPEndPoint)client.Client.RemoteEndPoint, w, out packetSize);
                        }
                        else if (type == 0x06)
                        {
                            // An attention gets a DONE with the attention bit and nothing is
                            // cancelled, since each request here runs to its end before the next
                            // message is read; SQL Server stops the running batch.
                            w.Done(0xFD, 0x20, 0, 0);
                        }
                        else
                        {
                            Request(session, type, status, new BinaryReader(new MemoryStream(data)), w);
                        }
                        Send(stream, w.ToArray(), packetSize, session == null ? 0 : session.Spid);
                    }
                }
            }
            catch (IOException)
            {
                // the client closed the connection
            }
            finally
            {
                if (session != null)
                {
                    Sessions.TryRemove(session.Spid, out _);
                    session.Dispose();
                }
            }
        }

        private static byte ReadMessage(Stream stream, out byte status, out byte[] data)
        {
            MemoryStream message = new MemoryStream();
            byte type = 0;
            status = 0;
            for (bool first = true; ; first = false)
            {
                byte[] header = ReadExact(stream, 8);
                type = header[0];
                if (first)
                {
                    status = header[1];
                }
                message.Write(ReadExact(stream, (header[2] << 8 | header[3]) - 8));
                if ((header[1] & 0x01) != 0)
                {
                    data = message.ToArray();
                    return type;
                }
            }
        }

        private static byte[] ReadExact(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            stream.ReadExactly(buffer, 0, count);
            return buffer;
        }

        private static void Send(Stream stream, byte[] data, int packetSize, int spid)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int length = Math.Min(packetSize - 8, data.Length - offset);
                bool last = offset + length == data.Length;
                byte[] packet = new byte[length + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[4] = (byte)(spid >> 8);
                packet[5] = (byte)spid;
                packet[6] = packetId++;
                Buffer.BlockCopy(data, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            } while (offset < data.Length);
        }

        private static void PreloginReply(Tds w)
        {
            // options VERSION, ENCRYPTION (0x02: not supported), INSTOPT, MARS; then their data
            byte[][] options = { new byte[] { 15, 0, 0, 1, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[] { 0 } };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                w.Write((byte)(i == 3 ? 4 : i));
                w.Write(new byte[] { (byte)(offset >> 8), (byte)offset, 0, (byte)options[i].Length });
                offset += options[i].Length;
            }
            w.Write((byte)0xFF);
            foreach (byte[] option in options)
            {
                w.Write(option);
            }
        }

        private Session Login(byte[] data, IPEndPoint client, Tds w, out int packetSize)
        {
            Func<int, string> text = at => Encoding.Unicode.GetString(data, BitConverter.ToUInt16(data, at), BitConverter.ToUInt16(data, at + 2) * 2);
            Session session = new Session(dbFile)
            {
                Spid = Interlocked.Increment(ref lastSpid),
                HostName = text(36),
                LoginName = text(40),
                AppName = text(48),
                HostProcess = BitConverter.ToInt32(data, 16).ToString(),
                NetAddress = client.Address.ToString(),
                LoginTime = DateTime.Now,
                LastBatch = DateTime.Now
            };
            // An empty database name falls back to NetDiskPRJ, where SQL Server would use the
            // login's default database; a name that is given is never checked either.
            string database = text(68) == "" ? "NetDiskPRJ" : text(68);
            packetSize = BitConverter.ToInt32(data, 8);
            w.EnvChange(1, Tds.BVar(database), Tds.BVar("master"));
            w.EnvChange(7, new byte[] { 5 }.Concat(Tds.Collation).ToArray(), new byte[] { 0 });
            w.EnvChange(4, Tds.BVar(packetSize.ToString()), Tds.BVar("4096"));
            w.Token(0xAD, t =>
            {
                t.Write((byte)1);
                t.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }); // TDS 7.4
                t.BVarChar("Microsoft SQL Server");
                t.Write(new byte[] { 15, 0, 0, 1 });
            });
            w.Done(0xFD, 0, 0, 0);
            Sessions[session.Spid] = session;
            return session;
        }

        private static void Request(Session session, byte type, byte status, BinaryReader r, Tds w)
        {
            bool rpc = type == 0x03;
            session.LastBatch = DateTime.Now;
            if ((status & 0x08) != 0)
            {
                session.ResetConnection();
            }
            try
            {
                if (type == 0x07)
                {
                    session.BulkLoad(r, w);
                    return;
                }
                r.ReadBytes(r.ReadInt32() - 4); // ALL_HEADERS
                if (type == 0x01)
                {
                    session.Run(Encoding.Unicode.GetString(r.ReadBytes((int)(r.BaseStream.Length - r.BaseStream.Position))), new Dictionary<string, object>(), w, false);
                }
                else if (type == 0x0E)
                {
                    session.Transaction(r.ReadUInt16(), w);
                }
                else if (rpc)
                {
                    ExecuteSql(session, r, w);
                }
                w.Done((byte)(rpc ? 0xFE : 0xFD), 0, 0, 0);
            }
            catch (Exception e)
            {
                // Errors raised by SQLite reach the client as number 50000 with SQLite's own
                // message, not with SQL Server's numbers and texts.
                w.Error(e is SqlFault fault ? fault.Number : 50000, e.Message);
                w.Done((byte)(rpc ? 0xFE : 0xFD), 0x02, 0, 0);
            }
        }

        // RPC sp_executesql: statement, declaration, then the parameters by name
        private static void ExecuteSql(Session session, BinaryReader r, Tds w)
        {
            int nameLength = r.ReadUInt16();
            // Only sp_executesql, sent by its procedure id 10, is accepted; any procedure name or
            // other id fails with 2812, while SQL Server runs any stored procedure.
            if (nameLength != 0xFFFF || r.ReadUInt16() != 10)
            {
                throw new SqlFault(2812, "Could not find stored procedure.");
            }
            r.ReadUInt16();
            List<object> values = new List<object>();
            Dictionary<string, object> args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            string defaulted = null;
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                byte flags = r.ReadByte();
                values.Add(Tds.ReadValue(r, Tds.ReadTypeInfo(r)));
                if (values.Count > 2)
                {
                    args[name] = values[values.Count - 1];
                    defaulted = defaulted ?? ((flags & 0x02) != 0 ? name : null);
                }
            }
            if (defaulted != null)
            {
                // The declaration string is used only in this message; values keep the types sent
                // in the RPC instead of being converted to the declared types as SQL Server does.
                throw new SqlFault(8178, "The parameterized query '(" + values[1] + ")' expects the parameter '" + defaulted + "', which was not supplied.");
            }
            string statement = (string)values[0];
            session.Run(statement, args, w, true);
        }
    }

    /// <summary>
    /// An error that reaches the client as an ERROR token, with SQL Server's number.
    /// </summary>
    public sealed class SqlFault : Exception
    {
        public int Number { get; }

        public SqlFault(int number, string message) : base(message)
        {
            Number = number;
        }
    }
}
