// SQL Server stand-in: a small TCP server on 127.0.0.1 that speaks the part of TDS 7.4 that Mono's
// System.Data.SqlClient uses (pre-login without encryption, login, SQL batches, RPC requests for
// sp_executesql and the two paging procedures King calls, transaction requests, result sets,
// row counts, output parameters and errors) and hands every statement to SQLite (Mono.Data.Sqlite)
// on the database file named in its settings. T-SQL that King writes itself is given its plain
// meaning on SQLite; everything else goes to SQLite as it is. It is not a SQL Server.
// Usage: mono SqlServerStandIn.exe [port] [database file]   (defaults from SqlServerStandIn.exe.config)
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>OBJECTPROPERTY(id, property) for the catalog queries: user tables are all there is.</summary>
    [SqliteFunction(Name = "OBJECTPROPERTY", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class ObjectProperty : SqliteFunction
    {
        /// <summary>
        /// The object id in args[0] is ignored: IsUserTable and IsTable give 1 for any id, and
        /// every other property gives 0. SQL Server's OBJECTPROPERTY answers for the given object
        /// and gives NULL for an id or property it does not know.
        /// </summary>
        public override object Invoke(object[] args)
        {
            string p = Convert.ToString(args[1]).ToLowerInvariant();
            return p == "isusertable" || p == "istable" ? 1 : 0;
        }
    }

    /// <summary>A parameter of an RPC request: its value and the TYPE_INFO it came with.</summary>
    class Param
    {
        public string Name;
        public bool Output;
        public byte[] TypeInfo;
        public byte Type;
        public int MaxLength;
        public object Value;
    }

    class Program
    {
        static void Main(string[] args)
        {
            int port = int.Parse(args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["port"]);
            string database = Path.GetFullPath(args.Length > 1 ? args[1] : ConfigurationManager.AppSettings["database"]);
            SqliteFunction.RegisterFunction(typeof(ObjectProperty));
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in on 127.0.0.1:" + port + ", database " + database);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread t = new Thread(() => new Session(client, database).Run());
                t.IsBackground = true;
                t.Start();
            }
        }
    }

    class Session
    {
        const byte TokenDone = 0xFD, TokenDoneProc = 0xFE, TokenDoneInProc = 0xFF;
        const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10;
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly string database;
        SqliteConnection db;
        int packetSize = 4096;
        MemoryStream output = new MemoryStream();
        BinaryWriter w;
        long transaction;

        public Session(TcpClient client, string database)
        {
            this.client = client;
            this.database = database;
            stream = client.GetStream();
            w = new BinaryWriter(output, Encoding.Unicode);
        }

        public void Run()
        {
            try
            {
                byte type;
                byte[] message;
                while ((message = ReadMessage(out type)) != null)
                {
                    switch (type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: Login(message); break;
                        case 0x01: Batch(message); break;
                        case 0x03: Rpc(message); break;
                        case 0x0E: TransactionRequest(message); break;
                        case 0x06: Done(TokenDone, 0x20, 0, 0); break;
                        default: Error("Unsupported TDS message type " + type); Done(TokenDone, DoneError, 0, 0); break;
                    }
                    Send();
                }
            }
            catch (IOException) { }
            finally
            {
                if (db != null)
                    db.Dispose();
                client.Close();
            }
        }

        byte[] ReadMessage(out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadFully(header, 8))
                    return null;
                type = header[0];
                byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadFully(body, body.Length))
                    return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 1) != 0)
                    return message.ToArray();
            }
        }

        bool ReadFully(byte[] buffer, int count)
        {
            for (int at = 0; at < count; )
            {
                int n = stream.Read(buffer, at, count - at);
                if (n <= 0)
                    return false;
                at += n;
            }
            return true;
        }

        void Send()
        {
            byte[] data = output.ToArray();
            int chunk = packetSize - 8, at = 0, id = 1;
            do
            {
                int n = Math.Min(chunk, data.Length - at);
                byte[] header = { 0x04, (byte)(at + n == data.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, (byte)id++, 0 };
                stream.Write(header, 0, 8);
                stream.Write(data, at, n);
                at += n;
            } while (at < data.Length);
            output.SetLength(0);
        }

        // ---- tokens ----

        void BVarChar(string s) { w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
        void UsVarChar(string s) { w.Write((ushort)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

        void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            w.Write((byte)0xE3);
            w.Write((ushort)(3 + newValue.Length + oldValue.Length));
            w.Write(type);
            w.Write((byte)(type >= 7 ? newValue.Length : newValue.Length / 2));
            w.Write(newValue);
            w.Write((byte)(type >= 7 ? oldValue.Length : oldValue.Length / 2));
            w.Write(oldValue);
        }

        void Done(byte token, ushort status, ushort command, long rows)
        {
            w.Write(token);
            w.Write(status);
            w.Write(command);
            w.Write(rows);
        }

        void Error(string message)
        {
            // Mono.Data.Sqlite puts "SQLite error" on a line before SQLite's own message.
            message = Regex.Replace(message, @"^SQLite error\r?\n", "");
            byte[] text = Encoding.Unicode.GetBytes(message);
            byte[] server = Encoding.Unicode.GetBytes("standin");
            w.Write((byte)0xAA);
            w.Write((ushort)(4 + 1 + 1 + 2 + text.Length + 1 + server.Length + 1 + 4));
            w.Write(50000);
            w.Write((byte)1);
            w.Write((byte)16);
            UsVarChar(message);
            BVarChar("standin");
            w.Write((byte)0);
            w.Write(1);
        }

        void PreLogin()
        {
            // VERSION, ENCRYPTION = not supported, INSTOPT, THREADID, MARS = off.
            byte[] options = { 0x00, 0, 26, 0, 6, 0x01, 0, 32, 0, 1, 0x02, 0, 33, 0, 1, 0x03, 0, 34, 0, 0, 0x04, 0, 34, 0, 1, 0xFF,
                16, 0, 0, 0, 0, 0, 0x02, 0x00, 0x00 };
            w.Write(options);
        }

        void Login(byte[] login)
        {
            // The login record is used only for its packet size: user name, password and requested
            // database are not read, so every login succeeds. SQL Server checks the credentials
            // and answers a failed login with error 18456.
            packetSize = Math.Max(512, Math.Min(32767, BitConverter.ToInt32(login, 8)));
            db = new SqliteConnection("Data Source=" + database + ";Version=3;Default Timeout=30");
            db.Open();
            Execute("ATTACH DATABASE ':memory:' AS sys;" +
                "CREATE TABLE sys.extended_properties (major_id INTEGER, minor_id INTEGER, name TEXT, value TEXT);" +
                "CREATE TEMP TABLE systypes (name TEXT, xtype INTEGER, xusertype INTEGER);" +
                "INSERT INTO systypes SELECT column1, column2, column2 FROM (VALUES ('image',34),('text',35),('uniqueidentifier',36)," +
                "('tinyint',48),('smallint',52),('int',56),('datetime',61),('real',59),('money',60),('float',62),('ntext',99)," +
                "('bit',104),('decimal',106),('numeric',108),('bigint',127),('varbinary',165),('varchar',167),('binary',173)," +
                "('char',175),('nvarchar',231),('nchar',239));" +
                "CREATE TEMP VIEW sysobjects AS SELECT rowid AS id, name, CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS xtype " +
                "FROM main.sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite_%';" +
                "CREATE TEMP VIEW syscolumns AS SELECT s.id, s.colid, s.name, t.xtype AS xtype, t.xusertype AS xusertype, " +
                "CASE s.base WHEN 'nvarchar' THEN 2 * s.size WHEN 'nchar' THEN 2 * s.size WHEN 'int' THEN 4 WHEN 'bigint' THEN 8 " +
                "WHEN 'smallint' THEN 2 WHEN 'tinyint' THEN 1 WHEN 'bit' THEN 1 WHEN 'datetime' THEN 8 WHEN 'float' THEN 8 " +
                "WHEN 'real' THEN 4 WHEN 'money' THEN 8 WHEN 'uniqueidentifier' THEN 16 WHEN 'text' THEN 16 WHEN 'ntext' THEN 16 " +
                "WHEN 'image' THEN 16 ELSE s.size END AS length FROM (SELECT m.rowid AS id, p.cid + 1 AS colid, p.name AS name, " +
                "CAST(substr(p.type, instr(p.type, '(') + 1) AS INTEGER) AS size, " +
                "replace(lower(trim(CASE WHEN instr(p.type, '(') > 0 THEN substr(p.type, 1, instr(p.type, '(') - 1) ELSE p.type END)), " +
                "'integer', 'int') AS base FROM main.sqlite_master m JOIN pragma_table_info(m.name) p " +
                "WHERE m.type = 'table' AND m.name NOT LIKE 'sqlite_%') s LEFT JOIN systypes t ON t.name = s.base;");
            byte[] version = Encoding.ASCII.GetBytes("SQLite stand-in");
            w.Write((byte)0xAD);
            w.Write((ushort)(1 + 4 + 1 + version.Length * 2 + 4));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar("SQLite stand-in");
            w.Write(new byte[] { 16, 0, 0, 0 });
            // The database is always reported as King, whatever the login asked for; SQL Server
            // reports the database the session actually switched to.
            EnvChange(1, Encoding.Unicode.GetBytes("King"), new byte[0]);
            EnvChange(7, Collation, new byte[0]);
            EnvChange(4, Encoding.Unicode.GetBytes(packetSize.ToString()), Encoding.Unicode.GetBytes("4096"));
            Done(TokenDone, 0, 0, 0);
        }

        void Execute(string sql)
        {
            using (SqliteCommand cmd = new SqliteCommand(sql, db))
                cmd.ExecuteNonQuery();
        }

        // ---- requests ----

        static int SkipAllHeaders(byte[] m)
        {
            return BitConverter.ToInt32(m, 0);
        }

        void TransactionRequest(byte[] m)
        {
            int at = SkipAllHeaders(m);
            ushort request = BitConverter.ToUInt16(m, at);
            byte[] descriptor = BitConverter.GetBytes(transaction);
            try
            {
                switch (request)
                {
                    // The isolation level carried in the begin request is not read, so every
                    // transaction has SQLite's own behaviour, whereas SQL Server sets the
                    // requested level. Requests other than begin, commit and rollback end in an
                    // error here.
                    case 5:
                        Execute("BEGIN");
                        transaction++;
                        EnvChange(8, BitConverter.GetBytes(transaction), new byte[0]);
                        break;
                    case 7:
                        Execute("COMMIT");
                        EnvChange(9, new byte[0], descriptor);
                        break;
                    case 8:
                        Execute("ROLLBACK");
                        EnvChange(10, new byte[0], descriptor);
                        break;
                    default:
                        throw new NotSupportedException("Unsupported transaction request " + request);
                }
                Done(TokenDone, 0, 0, 0);
            }
            catch (Exception e)
            {
                Error(e.Message);
                Done(TokenDone, DoneError, 0, 0);
            }
        }

        void Batch(byte[] m)
        {
            int at = SkipAllHeaders(m);
            RunStatements(Encoding.Unicode.GetString(m, at, m.Length - at), new List<Param>(), TokenDone);
        }

        void Rpc(byte[] m)
        {
            int at = SkipAllHeaders(m);
            while (at < m.Length)
            {
                string proc;
                ushort nameLength = BitConverter.ToUInt16(m, at);
                at += 2;
                if (nameLength == 0xFFFF)
                {
                    // Only ProcID 10, sp_executesql, is known. Any other well-known ProcID, such
                    // as that of sp_prepare or sp_execute, gets a name that RunProcedure does not
                    // find, so it fails as a missing stored procedure, while SQL Server runs it.
                    proc = BitConverter.ToUInt16(m, at) == 10 ? "sp_executesql" : "proc#" + BitConverter.ToUInt16(m, at);
                    at += 2;
                }
                else
                {
                    proc = Encoding.Unicode.GetString(m, at, nameLength * 2);
                    at += nameLength * 2;
                }
                at += 2; // option flags
                List<Param> ps = new List<Param>();
                while (at < m.Length && m[at] != 0x80 && m[at] != 0xFF && m[at] != 0xFE)
                    ps.Add(ReadParam(m, ref at));
                RunProcedure(proc.ToLowerInvariant(), ps);
                if (at < m.Length)
                    at++;
            }
        }

        Param ReadParam(byte[] m, ref int at)
        {
            Param p = new Param();
            int nameLength = m[at++];
            p.Name = Encoding.Unicode.GetString(m, at, nameLength * 2);
            at += nameLength * 2;
            p.Output = (m[at++] & 1) != 0;
            int typeStart = at;
            p.Type = m[at++];
            switch (p.Type)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                    p.MaxLength = m[at++];
                    break;
                case 0x6A: case 0x6C:
                    p.MaxLength = m[at];
                    at += 3;
                    break;
                case 0x28:
                    break;
                case 0x29: case 0x2A: case 0x2B:
                    p.MaxLength = m[at++]; // scale
                    break;
                case 0xA7: case 0xAF: case 0xE7: case 0xEF:
                    p.MaxLength = BitConverter.ToUInt16(m, at);
                    at += 7;
                    break;
                case 0xA5: case 0xAD:
                    p.MaxLength = BitConverter.ToUInt16(m, at);
                    at += 2;
                    break;
                default:
                    throw new NotSupportedException("Unsupported parameter type 0x" + p.Type.ToString("X2"));
            }
            p.TypeInfo = new byte[at - typeStart];
            Array.Copy(m, typeStart, p.TypeInfo, 0, p.TypeInfo.Length);
            p.Value = ReadValue(m, ref at, p);
            return p;
        }

        static object ReadValue(byte[] m, ref int at, Param p)
        {
            byte[] data;
            if ((p.Type >= 0xA5) && p.MaxLength == 0xFFFF)
            {
                long total = BitConverter.ToInt64(m, at);
                at += 8;
                if (total == -1)
                    return DBNull.Value;
                MemoryStream plp = new MemoryStream();
                for (int n; (n = BitConverter.ToInt32(m, at)) != 0; at += n)
                {
                    at += 4;
                    plp.Write(m, at, n);
                }
                at += 4;
                data = plp.ToArray();
            }
            else if (p.Type >= 0xA5)
            {
                int n = BitConverter.ToUInt16(m, at);
                at += 2;
                if (n == 0xFFFF)
                    return DBNull.Value;
                data = new byte[n];
                Array.Copy(m, at, data, 0, n);
                at += n;
            }
            else
            {
                int n = m[at++];
                if (n == 0)
                    return DBNull.Value;
                data = new byte[n];
                Array.Copy(m, at, data, 0, n);
                at += n;
            }
            switch (p.Type)
            {
                case 0x26:
                    return n8(data);
                case 0x68:
                    return (long)data[0];
                case 0x6D:
                    return data.Length == 4 ? BitConverter.ToSingle(data, 0) : BitConverter.ToDouble(data, 0);
                case 0x6E:
                    return (double)(data.Length == 4 ? BitConverter.ToInt32(data, 0) : ((long)BitConverter.ToInt32(data, 0) << 32 | BitConverter.ToUInt32(data, 4))) / 10000;
                case 0x6F:
                    return Text(data.Length == 4
                        ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(data, 0)).AddMinutes(BitConverter.ToUInt16(data, 2))
                        : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(data, 0)).AddMilliseconds(BitConverter.ToUInt32(data, 4) * 10 / 3.0));
                case 0x28: case 0x2A:
                    {
                        int timeLength = data.Length - 3;
                        long ticks = 0;
                        for (int i = timeLength - 1; i >= 0; i--)
                            ticks = ticks << 8 | data[i];
                        int days = data[timeLength] | data[timeLength + 1] << 8 | data[timeLength + 2] << 16;
                        DateTime d = new DateTime(1, 1, 1).AddDays(days);
                        if (p.Type == 0x2A)
                            d = d.AddTicks(ticks * (long)Math.Pow(10, 7 - p.MaxLength));
                        return Text(d);
                    }
                case 0x6A: case 0x6C:
                    {
                        decimal v = 0;
                        for (int i = data.Length - 1; i >= 1; i--)
                            v = v * 256 + data[i];
                        int scale = p.TypeInfo[3];
                        v /= (decimal)Math.Pow(10, scale);
                        return (double)(data[0] == 1 ? v : -v);
                    }
                case 0x24:
                    return new Guid(data).ToString();
                case 0xE7: case 0xEF:
                    return Encoding.Unicode.GetString(data);
                case 0xA7: case 0xAF:
                    return Encoding.GetEncoding(1252).GetString(data);
                default:
                    return data;
            }
        }

        static long n8(byte[] d)
        {
            switch (d.Length)
            {
                case 1: return d[0];
                case 2: return BitConverter.ToInt16(d, 0);
                case 4: return BitConverter.ToInt32(d, 0);
                default: return BitConverter.ToInt64(d, 0);
            }
        }

        static string Text(DateTime d)
        {
            return d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        void RunProcedure(string proc, List<Param> ps)
        {
            Dictionary<string, object> outputs = new Dictionary<string, object>();
            bool ok;
            try
            {
                switch (proc)
                {
                    case "sp_executesql":
                        ok = RunStatements(Convert.ToString(ps[0].Value), ps.GetRange(Math.Min(2, ps.Count), ps.Count - Math.Min(2, ps.Count)), TokenDoneInProc);
                        break;
                    case "p_show":
                        ok = PShow(ps, outputs);
                        break;
                    case "proc_paged_dichotomy":
                        ok = PagedDichotomy(ps);
                        break;
                    default:
                        Error("Could not find stored procedure '" + proc + "'.");
                        ok = false;
                        break;
                }
            }
            catch (Exception e)
            {
                Error(e.Message);
                ok = false;
            }
            if (ok)
            {
                w.Write((byte)0x79);
                // The return status is always 0; SQL Server sends the value the procedure itself
                // returned.
                w.Write(0);
                for (int i = 0; i < ps.Count; i++)
                    if (ps[i].Output)
                        ReturnValue(i, ps[i], outputs.ContainsKey(ps[i].Name.ToLowerInvariant()) ? outputs[ps[i].Name.ToLowerInvariant()] : ps[i].Value);
            }
            Done(TokenDoneProc, ok ? (ushort)0 : DoneError, 0, 0);
        }

        void ReturnValue(int ordinal, Param p, object value)
        {
            w.Write((byte)0xAC);
            w.Write((ushort)ordinal);
            BVarChar(p.Name);
            w.Write((byte)1);
            w.Write(0);
            w.Write((ushort)0);
            w.Write(p.TypeInfo);
            if (value == null || value is DBNull)
            {
                if (p.Type >= 0xA5 && p.MaxLength == 0xFFFF) w.Write(-1L);
                else if (p.Type >= 0xA5) w.Write((ushort)0xFFFF);
                else w.Write((byte)0);
                return;
            }
            switch (p.Type)
            {
                case 0x26:
                    {
                        long v = Convert.ToInt64(value);
                        w.Write((byte)p.MaxLength);
                        if (p.MaxLength == 1) w.Write((byte)v);
                        else if (p.MaxLength == 2) w.Write((short)v);
                        else if (p.MaxLength == 4) w.Write((int)v);
                        else w.Write(v);
                        break;
                    }
                case 0x6D:
                    w.Write((byte)8);
                    w.Write(Convert.ToDouble(value));
                    break;
                case 0xE7: case 0xEF:
                    {
                        byte[] b = Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                        if (p.MaxLength == 0xFFFF) { w.Write((long)b.Length); w.Write(b.Length); w.Write(b); w.Write(0); }
                        else { w.Write((ushort)b.Length); w.Write(b); }
                        break;
                    }
                default:
                    // Output parameters of other types, such as bit, decimal or datetime, fail
                    // here, while SQL Server returns them.
                    throw new NotSupportedException("Unsupported output parameter type 0x" + p.Type.ToString("X2"));
            }
        }

        static object Arg(List<Param> ps, string name)
        {
            foreach (Param p in ps)
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
                    return p.Value is DBNull ? null : p.Value;
            return null;
        }

        // p_show: page @PageCurrent of @PageSize rows of the query @QueryStr, columns @FdShow (all
        // when empty), ordered by @FdOrder; fills @pageCount and @counts.
        bool PShow(List<Param> ps, Dictionary<string, object> outputs)
        {
            string query = Translate(Convert.ToString(Arg(ps, "@QueryStr")));
            int size = Convert.ToInt32(Arg(ps, "@PageSize")), page = Convert.ToInt32(Arg(ps, "@PageCurrent"));
            string show = Convert.ToString(Arg(ps, "@FdShow")), order = Convert.ToString(Arg(ps, "@FdOrder"));
            long counts = Convert.ToInt64(Scalar("SELECT count(*) FROM (" + query + ")"));
            outputs["@counts"] = counts;
            outputs["@pagecount"] = size > 0 ? (counts + size - 1) / size : 0;
            string sql = "SELECT " + (string.IsNullOrWhiteSpace(show) ? "*" : show) + " FROM (" + query + ")"
                + (string.IsNullOrWhiteSpace(order) ? "" : " ORDER BY " + order)
                + " LIMIT " + size + " OFFSET " + Math.Max(0, (page - 1) * size);
            return RunStatement(sql, new List<Param>(), TokenDoneInProc, false);
        }

        // proc_paged_dichotomy: page @page of @PageSize rows of @fldName from @tblName where
        // @strCondition, sorted by @fldSort, keyed by @ID.
        bool PagedDichotomy(List<Param> ps)
        {
            string table = Convert.ToString(Arg(ps, "@tblName")), fields = Convert.ToString(Arg(ps, "@fldName"));
            int size = Convert.ToInt32(Arg(ps, "@PageSize")), page = Convert.ToInt32(Arg(ps, "@page"));
            string sort = Convert.ToString(Arg(ps, "@fldSort")), condition = Convert.ToString(Arg(ps, "@strCondition")).Trim();
            string id = Convert.ToString(Arg(ps, "@ID"));
            if (condition.StartsWith("where ", StringComparison.OrdinalIgnoreCase))
                condition = condition.Substring(6);
            string sql = "SELECT " + (string.IsNullOrWhiteSpace(fields) ? "*" : fields) + " FROM " + table
                + (condition == "" ? "" : " WHERE " + condition)
                + " ORDER BY " + (string.IsNullOrWhiteSpace(sort) ? id : sort)
                + " LIMIT " + size + " OFFSET " + Math.Max(0, (page - 1) * size);
            return RunStatement(Translate(sql), new List<Param>(), TokenDoneInProc, false);
        }

        object Scalar(string sql)
        {
            using (SqliteCommand cmd = new SqliteCommand(sql, db))
                return cmd.ExecuteScalar();
        }

        // ---- statements ----

        static string Translate(string sql)
        {
            // A batch that starts with ALTER DATABASE and also holds DBCC SHRINKFILE is replaced
            // whole by VACUUM, so any other statement in it is dropped; SQL Server runs each
            // statement.
            if (Regex.IsMatch(sql, @"^\s*alter\s+database\b.*\bdbcc\s+shrinkfile\b", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                return "VACUUM";
            // @@IDENTITY and SCOPE_IDENTITY() both become last_insert_rowid(), the last rowid
            // inserted on this connection. In SQL Server the two differ: SCOPE_IDENTITY() leaves
            // out identity values made by triggers, which @@IDENTITY includes.
            sql = Regex.Replace(sql, @"@@identity\b|scope_identity\s*\(\s*\)", "last_insert_rowid()", RegexOptions.IgnoreCase);
            // The length n is dropped, so the text is not cut to n characters as SQL Server's
            // CONVERT would cut it.
            return Regex.Replace(sql, @"convert\s*\(\s*n?(?:var)?char\s*\(\s*\d+\s*\)\s*,\s*([^()]+?)\s*\)", "CAST($1 AS TEXT)", RegexOptions.IgnoreCase);
        }

        static List<string> Split(string sql)
        {
            List<string> list = new List<string>();
            StringBuilder sb = new StringBuilder();
            char quote = '\0';
            foreach (char c in sql)
            {
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                }
                else if (c == '\'' || c == '"')
                    quote = c;
                else if (c == '[')
                    quote = ']';
                else if (c == ';')
                {
                    if (sb.ToString().Trim() != "")
                        list.Add(sb.ToString());
                    sb.Length = 0;
                    continue;
                }
                sb.Append(c);
            }
            if (sb.ToString().Trim() != "")
                list.Add(sb.ToString());
            return list;
        }

        bool RunStatements(string sql, List<Param> ps, byte doneToken)
        {
            List<string> statements = Split(Translate(sql));
            if (statements.Count == 0)
            {
                Done(doneToken, 0, 0, 0);
                return true;
            }
            for (int i = 0; i < statements.Count; i++)
                if (!RunStatement(statements[i], ps, doneToken, i < statements.Count - 1 || doneToken == TokenDoneInProc))
                    return false;
            return true;
        }

        static ushort CommandOf(string sql)
        {
            switch (Regex.Match(sql, @"^\s*(\w+)").Groups[1].Value.ToLowerInvariant())
            {
                case "select": return 0xC1;
                case "insert": return 0xC3;
                case "delete": return 0xC4;
                case "update": return 0xC5;
                default: return 0;
            }
        }

        bool RunStatement(string sql, List<Param> ps, byte doneToken, bool more)
        {
            ushort command = CommandOf(sql);
            ushort moreFlag = more ? DoneMore : (ushort)0;
            try
            {
                using (SqliteCommand cmd = new SqliteCommand(sql, db))
                {
                    foreach (Param p in ps)
                        if (Regex.IsMatch(sql, Regex.Escape(p.Name) + @"\b", RegexOptions.IgnoreCase))
                            cmd.Parameters.Add(new SqliteParameter(p.Name, p.Value));
                    using (SqliteDataReader r = cmd.ExecuteReader())
                    {
                        if (r.FieldCount == 0)
                        {
                            int changed = r.RecordsAffected;
                            Done(doneToken, (ushort)(moreFlag | (command != 0 ? DoneCount : 0)), command, Math.Max(0, changed));
                            return true;
                        }
                        List<object[]> rows = new List<object[]>();
                        while (r.Read())
                        {
                            object[] row = new object[r.FieldCount];
                            for (int i = 0; i < row.Length; i++)
                                row[i] = r.IsDBNull(i) ? null : RawValue(r, i);
                            rows.Add(row);
                        }
                        string[] names = new string[r.FieldCount];
                        string[] declared = new string[r.FieldCount];
                        for (int i = 0; i < names.Length; i++)
                        {
                            names[i] = r.GetName(i);
                            declared[i] = r.GetDataTypeName(i) ?? "";
                        }
                        ResultSet(names, declared, rows);
                        Done(doneToken, (ushort)(moreFlag | DoneCount), 0xC1, rows.Count);
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Error(e.Message);
                if (doneToken != TokenDoneInProc)
                    Done(doneToken, DoneError, command, 0);
                return false;
            }
        }

        static object RawValue(SqliteDataReader r, int i)
        {
            try
            {
                return r.GetValue(i);
            }
            catch (Exception)
            {
                // A stored value that does not fit its declared type goes out as text.
                return r.GetString(i);
            }
        }

        // Column kinds: 'i' integer, 'f' float, 'd' datetime, 'b' binary, 's' text.
        static char KindOf(object v)
        {
            if (v is long || v is int || v is short || v is byte || v is sbyte || v is ushort || v is uint || v is bool) return 'i';
            if (v is double || v is float || v is decimal) return 'f';
            if (v is DateTime) return 'd';
            if (v is byte[]) return 'b';
            return 's';
        }

        void ResultSet(string[] names, string[] declared, List<object[]> rows)
        {
            // Column types come from the values returned, not from the table: integers go out as
            // int or bigint, other numbers as float, DateTime values as datetime, bytes as
            // varbinary(max) and everything else as nvarchar(max). SQL Server sends each column's
            // declared type, so a bit, decimal, char or date column arrives with a different .NET
            // type here. A column with no non-null value falls back on its declared type name
            // alone.
            char[] kinds = new char[names.Length];
            bool[] wide = new bool[names.Length];
            for (int c = 0; c < names.Length; c++)
            {
                char kind = '\0';
                foreach (object[] row in rows)
                {
                    if (row[c] == null)
                        continue;
                    char k = KindOf(row[c]);
                    if (kind == '\0' || kind == k) kind = k;
                    else if ((kind == 'i' && k == 'f') || (kind == 'f' && k == 'i')) kind = 'f';
                    else kind = 's';
                    if (k == 'i' && (Convert.ToInt64(row[c]) > int.MaxValue || Convert.ToInt64(row[c]) < int.MinValue))
                        wide[c] = true;
                }
                string d = declared[c].ToLowerInvariant();
                if (kind == '\0')
                    kind = d.Contains("int") ? 'i' : d.Contains("float") || d.Contains("real") || d.Contains("double") ? 'f' : 's';
                if (kind == 'i' && (d.Contains("bigint") || d == "" || d == "integer"))
                    wide[c] = true;
                kinds[c] = kind;
            }
            w.Write((byte)0x81);
            w.Write((ushort)names.Length);
            for (int c = 0; c < names.Length; c++)
            {
                w.Write(0);
                w.Write((ushort)0x0009);
                switch (kinds[c])
                {
                    case 'i': w.Write((byte)0x26); w.Write((byte)(wide[c] ? 8 : 4)); break;
                    case 'f': w.Write((byte)0x6D); w.Write((byte)8); break;
                    case 'd': w.Write((byte)0x6F); w.Write((byte)8); break;
                    case 'b': w.Write((byte)0xA5); w.Write((ushort)0xFFFF); break;
                    default: w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(Collation); break;
                }
                BVarChar(names[c]);
            }
            foreach (object[] row in rows)
            {
                w.Write((byte)0xD1);
                for (int c = 0; c < names.Length; c++)
                {
                    object v = row[c];
                    switch (kinds[c])
                    {
                        case 'i':
                            if (v == null) w.Write((byte)0);
                            else if (wide[c]) { w.Write((byte)8); w.Write(Convert.ToInt64(v)); }
                            else { w.Write((byte)4); w.Write(Convert.ToInt32(v)); }
                            break;
                        case 'f':
                            if (v == null) w.Write((byte)0);
                            else { w.Write((byte)8); w.Write(Convert.ToDouble(v, CultureInfo.InvariantCulture)); }
                            break;
                        case 'd':
                            if (v == null) w.Write((byte)0);
                            else
                            {
                                DateTime t = (DateTime)v;
                                w.Write((byte)8);
                                w.Write((int)(t.Date - new DateTime(1900, 1, 1)).TotalDays);
                                w.Write((uint)Math.Round(t.TimeOfDay.TotalMilliseconds * 0.3));
                            }
                            break;
                        default:
                            if (v == null) { w.Write(-1L); break; }
                            byte[] b = kinds[c] == 'b' ? (byte[])v : Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                            w.Write((long)b.Length);
                            if (b.Length > 0) { w.Write(b.Length); w.Write(b); }
                            w.Write(0);
                            break;
                    }
                }
            }
        }
    }
}
