// A stand-in for SQL Server: a TDS 7.4 server on 127.0.0.1 that the .NET/Mono SqlClient logs in to
// (PRELOGIN without encryption, LOGIN7), taking SQL batches and RPC calls (sp_executesql with typed
// parameters, stored procedures) and answering with result sets, row counts, messages and errors.
// Storage and querying are done by SQLite; see Interp.cs and Translator.cs.
//   dotnet SqlServer.dll --port 14330 --schema db/schema.sql --db casino.db [--fresh]
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using SqlServer;

// Parses the command-line options and opens the SQLite-backed Db. When that database is new, it
// runs the schema script one GO-separated batch at a time. It then accepts loopback TCP clients
// and gives each one a background thread and a TdsConnection, with a session id counted up from
// 51. TdsConnection puts TDS packets back together into messages and dispatches them by type. It
// runs batches and RPCs through Interp under db.Lock and encodes the collected tokens with
// TdsWriter, while TdsReader decodes the RPC parameter values.
int port = 14330; string schema = null, dbPath = "casino.db"; bool fresh = false;
for (int i = 0; i < args.Length; i++)
    switch (args[i])
    {
        case "--port": port = int.Parse(args[++i]); break;
        case "--schema": schema = args[++i]; break;
        case "--db": dbPath = args[++i]; break;
        case "--fresh": fresh = true; break;
        default: Console.Error.WriteLine("usage: SqlServer --port N --schema schema.sql --db file.db [--fresh]"); return 2;
    }

var db = new Db(dbPath, fresh);
if (db.IsNew && schema != null)
{
    var s = new Session();
    // batch by batch, so that one batch the stand-in cannot run does not stop the others
    foreach (var batch in System.Text.RegularExpressions.Regex.Split(File.ReadAllText(schema), @"^\s*GO\s*$", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase))
        if (batch.Trim().Length > 0) new Interp(db, s).Batch(batch);
    foreach (var m in s.Out.OfType<MsgTok>().Where(m => m.Error)) Console.Error.WriteLine($"schema: error {m.Number}: {m.Text}");
    Console.WriteLine($"Loaded {schema} into {dbPath}");
}
using var onTerm = System.Runtime.InteropServices.PosixSignalRegistration.Create(System.Runtime.InteropServices.PosixSignal.SIGTERM, _ => { lock (db.Lock) { db.C.Close(); Environment.Exit(0); } });
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
int spid = 50;
while (true)
{
    var client = listener.AcceptTcpClient();
    var conn = new TdsConnection(client, db, Interlocked.Increment(ref spid));
    new Thread(conn.Run) { IsBackground = true }.Start();
}

/// <summary>One client connection: reads TDS messages and answers them.</summary>
sealed class TdsConnection
{
    readonly TcpClient client; readonly NetworkStream ns; readonly Db db; readonly Session s;
    int packetSize = 4096;
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    public TdsConnection(TcpClient c, Db d, int spid) { client = c; ns = c.GetStream(); db = d; s = new Session { Spid = spid }; client.NoDelay = true; }

    public void Run()
    {
        try
        {
            while (true)
            {
                var msg = Read(out var type, out var status);
                if (msg == null) break;
                // Only NoCount, Identity and TranCount are reset when a message carries the
                // reset-connection status bit, whereas SQL Server resets the whole session state,
                // including SET options and temporary tables.
                if ((status & 0x08) != 0) { s.NoCount = false; s.Identity = null; s.TranCount = 0; }
                switch (type)
                {
                    case 0x12: Send(0x04, PreLogin()); break;
                    case 0x10: Login(msg); break;
                    case 0x01: Request(() => new Interp(db, s).Batch(Encoding.Unicode.GetString(msg, HeadersLength(msg), msg.Length - HeadersLength(msg))), false); break;
                    case 0x03: Rpc(msg); break;
                    // An attention is answered with a DONE carrying the attention bit and nothing
                    // is cancelled, because each earlier request has already been answered before
                    // this message is read; SQL Server stops the running request.
                    case 0x06: var w = new TdsWriter(); w.Done(Interp.DONE, 0x20, 0, 0); Send(0x04, w.ToArray()); break;
                    default:
                        var e = new TdsWriter();
                        e.Message(true, 40000, 16, $"The SQL Server stand-in does not handle TDS message type 0x{type:X2}.");
                        e.Done(Interp.DONE, Interp.ERR, 0, 0);
                        Send(0x04, e.ToArray());
                        break;
                }
            }
        }
        catch (IOException) { }
        catch (SocketException) { }
        catch (Exception ex) { Console.Error.WriteLine("connection error: " + ex); }
        finally { client.Close(); }
    }

    static int HeadersLength(byte[] m) => m.Length >= 4 ? BitConverter.ToInt32(m, 0) : 0;

    byte[] Read(out byte type, out byte status)
    {
        var all = new MemoryStream(); type = 0; status = 0;
        var head = new byte[8];
        while (true)
        {
            if (!ReadExact(head)) return null;
            type = head[0]; status |= head[1];
            int len = head[2] << 8 | head[3];
            var body = new byte[len - 8];
            if (!ReadExact(body)) return null;
            all.Write(body);
            if ((head[1] & 0x01) != 0) return all.ToArray();
        }
    }
    bool ReadExact(byte[] b)
    {
        int off = 0;
        while (off < b.Length) { int n = ns.Read(b, off, b.Length - off); if (n <= 0) return false; off += n; }
        return true;
    }
    void Send(byte type, byte[] data)
    {
        int max = packetSize - 8, off = 0; byte id = 1;
        var buf = new MemoryStream();
        do
        {
            int n = Math.Min(max, data.Length - off);
            bool last = off + n >= data.Length;
            buf.WriteByte(type); buf.WriteByte((byte)(last ? 1 : 0));
            buf.WriteByte((byte)((n + 8) >> 8)); buf.WriteByte((byte)(n + 8));
            buf.WriteByte(0); buf.WriteByte(0); buf.WriteByte(id++); buf.WriteByte(0);
            buf.Write(data, off, n);
            off += n;
        } while (off < data.Length);
        ns.Write(buf.GetBuffer(), 0, (int)buf.Length);
    }

    static byte[] PreLogin()
    {
        // options: VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, terminator
        var data = new byte[] { 0x0F, 0x00, 0x07, 0xD0, 0x00, 0x00, 0x02, 0x00, 0x00 };
        var opts = new (byte Token, int Len)[] { (0, 6), (1, 1), (2, 1), (3, 0), (4, 1) };
        var m = new MemoryStream();
        int off = opts.Length * 5 + 1, p = 0;
        foreach (var (tok, len) in opts) { m.WriteByte(tok); m.WriteByte((byte)((off + p) >> 8)); m.WriteByte((byte)(off + p)); m.WriteByte(0); m.WriteByte((byte)len); p += len; }
        m.WriteByte(0xFF);
        m.Write(data);
        return m.ToArray();
    }

    /// <summary>
    /// Only the packet size is read from LOGIN7, so user name, password and requested database are
    /// not checked and the context is always set to casino, whereas SQL Server rejects a failed
    /// login with error 18456.
    /// </summary>
    void Login(byte[] m)
    {
        int ps = BitConverter.ToInt32(m, 8);
        packetSize = ps is >= 512 and <= 32767 ? ps : 4096;
        var w = new TdsWriter();
        w.EnvChange(1, "casino", "master");
        w.Message(false, 5701, 0, "Changed database context to 'casino'.");
        w.Byte(0xE3); w.UShort(8); w.Byte(7); w.Byte(5); w.Bytes(Collation); w.Byte(0);
        w.EnvChange(2, "us_english", "");
        w.EnvChange(4, packetSize.ToString(), "4096");
        // LOGINACK: interface, TDS 7.4, program name, version 15.0.2000
        var ack = new TdsWriter();
        ack.Byte(1); ack.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); ack.BVarChar("Microsoft SQL Server"); ack.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
        var a = ack.ToArray();
        w.Byte(0xAD); w.UShort((ushort)a.Length); w.Bytes(a);
        w.Done(Interp.DONE, 0, 0, 0);
        Send(0x04, w.ToArray());
    }

    void Request(Action run, bool rpc)
    {
        List<Tok> toks;
        // Requests from all connections run one at a time under the shared lock, unlike SQL
        // Server, which runs sessions concurrently.
        lock (db.Lock)
        {
            s.Out = new List<Tok>();
            try { run(); }
            catch (TsqlError e) { s.Out.Add(new MsgTok(true, e.Number, e.Severity, e.Message)); s.Out.Add(new DoneTok(rpc ? Interp.DONEINPROC : Interp.DONE, Interp.MORE | Interp.ERR, 0, 0)); }
            catch (Exception e) { s.Out.Add(new MsgTok(true, 50000, 16, "The SQL Server stand-in failed: " + e.Message)); s.Out.Add(new DoneTok(Interp.DONE, Interp.MORE | Interp.ERR, 0, 0)); Console.Error.WriteLine(e); }
            toks = s.Out;
        }
        var w = new TdsWriter();
        foreach (var t in toks)
        {
            var one = new TdsWriter();
            try { one.Token(t); }
            catch (Exception e) { one = new TdsWriter(); one.Message(true, 50000, 16, "The SQL Server stand-in could not send a result: " + e.Message); }
            w.Bytes(one.ToArray());
        }
        // Every RPC ends with return status 0 and no output parameter values, whereas SQL Server
        // sends back the procedure's RETURN value and any OUTPUT parameters.
        if (rpc) { w.Token(new RetStatusTok(0)); w.Done(Interp.DONEPROC, 0, 0, 0); }
        else w.Done(Interp.DONE, 0, 0, 0);
        Send(0x04, w.ToArray());
    }

    void Rpc(byte[] m)
    {
        int pos = HeadersLength(m);
        var r = new TdsReader(m, pos);
        string name;
        int nameLen = r.UShort();
        // Only procedure id 10 is mapped to its name; other system procedure ids, such as those of
        // sp_prepare or sp_execute, become a proc# name instead of being run as SQL Server would.
        if (nameLen == 0xFFFF) { int id = r.UShort(); name = id == 10 ? "sp_executesql" : "proc#" + id; }
        else name = r.Chars(nameLen);
        r.UShort(); // option flags
        var pars = new List<(string Name, Var V)>();
        while (r.Pos < m.Length && m[r.Pos] != 0x80 && m[r.Pos] != 0xFF && m[r.Pos] != 0xFE)
        {
            var pn = r.Chars(r.Byte());
            r.Byte(); // status flags
            var (t, v) = r.TypedValue();
            pars.Add((pn, new Var(t, v)));
        }
        if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            var sql = pars.Count > 0 ? pars[0].V.V as string ?? "" : "";
            var vars = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
            // The second parameter, the declaration string, is skipped, so parameter types come
            // from the TDS values alone, whereas SQL Server takes them from that declaration.
            foreach (var p in pars.Skip(2)) vars[p.Name] = p.V;
            Request(() => new Interp(db, s).Batch(sql, vars, true), true);
        }
        else
        {
            var pname = name.Split('.')[^1].Trim('[', ']');
            Request(() => new Interp(db, s).CallProc(pname, pars), true);
        }
    }
}

/// <summary>Reads RPC parameter values.</summary>
sealed class TdsReader
{
    readonly byte[] b; public int Pos;
    public TdsReader(byte[] buf, int pos) { b = buf; Pos = pos; }
    public byte Byte() => b[Pos++];
    public int UShort() { int v = BitConverter.ToUInt16(b, Pos); Pos += 2; return v; }
    public int Int() { int v = BitConverter.ToInt32(b, Pos); Pos += 4; return v; }
    public string Chars(int n) { var s = Encoding.Unicode.GetString(b, Pos, n * 2); Pos += n * 2; return s; }
    byte[] Take(int n) { var x = b.AsSpan(Pos, n).ToArray(); Pos += n; return x; }
    static long Le(byte[] x) { long v = 0; for (int i = x.Length - 1; i >= 0; i--) v = v << 8 | x[i]; return v; }

    byte[] Plp()
    {
        ulong total = BitConverter.ToUInt64(b, Pos); Pos += 8;
        if (total == ulong.MaxValue) return null;
        var m = new MemoryStream();
        while (true) { int n = Int(); if (n == 0) break; m.Write(b, Pos, n); Pos += n; }
        return m.ToArray();
    }

    static DateTime Time(DateTime day, long units, int scale) => day.AddTicks(units * (long)Math.Pow(10, 7 - scale));

    public (SqlType, object) TypedValue()
    {
        byte tt = Byte();
        switch (tt)
        {
            case 0x26: { int len = Byte(); int vl = Byte(); var t = len switch { 1 => new SqlType(K.TinyInt), 2 => new SqlType(K.SmallInt), 8 => SqlType.BigInt, _ => SqlType.Int };
                    if (vl == 0) return (t, null); var x = Take(vl); long v = vl switch { 1 => x[0], 2 => BitConverter.ToInt16(x), 4 => BitConverter.ToInt32(x), _ => BitConverter.ToInt64(x) }; return (t, v); }
            case 0x68: { Byte(); int vl = Byte(); return (SqlType.Bit, vl == 0 ? null : Byte() != 0 ? 1L : 0L); }
            case 0x6D: { int len = Byte(); int vl = Byte(); var t = len == 4 ? new SqlType(K.Real) : SqlType.Float;
                    if (vl == 0) return (t, null); var x = Take(vl); return (t, vl == 4 ? (double)BitConverter.ToSingle(x) : BitConverter.ToDouble(x)); }
            case 0x6E: { Byte(); int vl = Byte(); var t = new SqlType(K.Money, 19, 4); if (vl == 0) return (t, null); var x = Take(vl);
                    long v = vl == 4 ? BitConverter.ToInt32(x) : ((long)BitConverter.ToInt32(x, 0) << 32) | BitConverter.ToUInt32(x, 4); return (t, Conv.To(v / 10000.0, t, SqlType.Float)); }
            case 0x6F: { Byte(); int vl = Byte(); if (vl == 0) return (SqlType.DateTime, null); var x = Take(vl);
                    var d = vl == 4 ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(x, 0)).AddMinutes(BitConverter.ToUInt16(x, 2))
                        : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(x, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(x, 4) / 0.3));
                    return (SqlType.DateTime, Conv.DateText(d)); }
            case 0x6A: case 0x6C:
                {
                    Byte(); int prec = Byte(), scale = Byte(); int vl = Byte(); var t = new SqlType(K.Decimal, prec, scale);
                    if (vl == 0) return (t, null);
                    int sign = Byte(); var mag = new BigInteger(Take(vl - 1), isUnsigned: true);
                    var d = (double)mag / Math.Pow(10, scale) * (sign == 0 ? -1 : 1);
                    return (t, Conv.To(d, t, SqlType.Float));
                }
            case 0x24: { Byte(); int vl = Byte(); return (new SqlType(K.Guid), vl == 0 ? null : new Guid(Take(vl)).ToString().ToUpperInvariant()); }
            case 0x28: { int vl = Byte(); return (new SqlType(K.Date), vl == 0 ? null : Conv.DateText(DateTime.MinValue.AddDays(Le(Take(3))))); }
            case 0x29: case 0x2A: case 0x2B:
                {
                    // A time value comes back as text of type nvarchar, and datetimeoffset loses
                    // its offset (the two bytes skipped below), unlike SQL Server, which keeps
                    // both as their own types.
                    int scale = Byte(); int vl = Byte(); var t = tt == 0x29 ? SqlType.NVarChar : SqlType.DateTime;
                    if (vl == 0) return (t, null);
                    int tl = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                    long units = Le(Take(tl));
                    if (tt == 0x29) return (t, TimeSpan.FromTicks(units * (long)Math.Pow(10, 7 - scale)).ToString());
                    var day = DateTime.MinValue.AddDays(Le(Take(3)));
                    if (tt == 0x2B) Take(2);
                    return (t, Conv.DateText(Time(day, units, scale)));
                }
            case 0xE7: case 0xA7: case 0xEF: case 0xAF: case 0xA5: case 0xAD:
                {
                    int maxlen = UShort();
                    bool text = tt is 0xE7 or 0xA7 or 0xEF or 0xAF, wide = tt is 0xE7 or 0xEF;
                    if (text) Take(5);
                    byte[] data;
                    if (maxlen == 0xFFFF) data = Plp();
                    else { int vl = UShort(); data = vl == 0xFFFF ? null : Take(vl); }
                    var t = !text ? new SqlType(K.VarBinary, len: maxlen == 0xFFFF ? -1 : maxlen)
                        : new SqlType(wide ? K.NVarChar : K.VarChar, len: maxlen == 0xFFFF ? -1 : wide ? maxlen / 2 : maxlen);
                    if (data == null) return (t, null);
                    return (t, !text ? data : wide ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data));
                }
            case 0x63: case 0x23: case 0x22:
                {
                    Int(); if (tt != 0x22) Take(5);
                    int vl = Int();
                    var t = tt == 0x22 ? new SqlType(K.VarBinary) : tt == 0x63 ? SqlType.NVarChar : new SqlType(K.VarChar, len: -1);
                    if (vl == -1) return (t, null);
                    var data = Take(vl);
                    return (t, tt == 0x22 ? data : tt == 0x63 ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data));
                }
            case 0x30: return (new SqlType(K.TinyInt), (long)Byte());
            case 0x34: return (new SqlType(K.SmallInt), (long)BitConverter.ToInt16(Take(2)));
            case 0x38: return (SqlType.Int, (long)BitConverter.ToInt32(Take(4)));
            case 0x7F: return (SqlType.BigInt, BitConverter.ToInt64(Take(8)));
            case 0x32: return (SqlType.Bit, Byte() != 0 ? 1L : 0L);
            case 0x3B: return (new SqlType(K.Real), (double)BitConverter.ToSingle(Take(4)));
            case 0x3E: return (SqlType.Float, BitConverter.ToDouble(Take(8)));
            case 0x1F: return (SqlType.Unknown, null);
            default: throw new TsqlError(8016, $"The SQL Server stand-in does not read RPC parameters of TDS type 0x{tt:X2}.");
        }
    }
}

/// <summary>Writes TDS tokens.</summary>
sealed class TdsWriter
{
    readonly MemoryStream m = new();
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    public byte[] ToArray() => m.ToArray();
    public void Byte(byte b) => m.WriteByte(b);
    public void Bytes(byte[] b) => m.Write(b);
    public void UShort(ushort v) => m.Write(BitConverter.GetBytes(v));
    public void Int(int v) => m.Write(BitConverter.GetBytes(v));
    public void Long(long v) => m.Write(BitConverter.GetBytes(v));
    public void BVarChar(string s) { s ??= ""; Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void USVarChar(string s) { s ??= ""; UShort((ushort)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    public void EnvChange(byte type, string nv, string ov)
    {
        var w = new TdsWriter(); w.Byte(type); w.BVarChar(nv); w.BVarChar(ov);
        var b = w.ToArray(); Byte(0xE3); UShort((ushort)b.Length); Bytes(b);
    }
    public void Message(bool error, int number, byte severity, string text)
    {
        if (text.Length > 4000) text = text[..4000];
        var w = new TdsWriter(); w.Int(number); w.Byte(1); w.Byte(severity); w.USVarChar(text); w.BVarChar("SQLSTANDIN"); w.BVarChar(""); w.Int(1);
        var b = w.ToArray(); Byte(error ? (byte)0xAA : (byte)0xAB); UShort((ushort)b.Length); Bytes(b);
    }
    public void Done(byte kind, ushort status, ushort curCmd, long count) { Byte(kind); UShort(status); UShort(curCmd); Long(count); }

    public void Token(Tok t)
    {
        switch (t)
        {
            case DoneTok d: Done(d.Kind, d.Status, d.CurCmd, d.Count); break;
            case MsgTok msg: Message(msg.Error, msg.Number, msg.Severity, msg.Text); break;
            case RetStatusTok rs: Byte(0x79); Int(rs.Value); break;
            case ResultTok rt: Result(rt); break;
        }
    }

    static int DecLen(int prec) => prec <= 9 ? 5 : prec <= 19 ? 9 : prec <= 28 ? 13 : 17;

    void Result(ResultTok rt)
    {
        var cols = rt.Cols.ToList();
        // values as the column types want them; columns whose values do not fit are widened
        var rows = rt.Rows;
        var plp = new bool[cols.Count];
        for (int i = 0; i < cols.Count; i++)
        {
            var t = cols[i].T;
            if (t.Kind is K.Int or K.SmallInt or K.TinyInt && rows.Any(r => r[i] is long l && (l > int.MaxValue || l < int.MinValue))) cols[i] = cols[i] with { T = SqlType.BigInt };
            plp[i] = rows.Any(r => r[i] is string s && s.Length > 4000 || r[i] is byte[] b && b.Length > 8000);
        }
        Byte(0x81); UShort((ushort)cols.Count);
        for (int i = 0; i < cols.Count; i++)
        {
            var t = cols[i].T;
            Int(0); UShort(0x0001 | 0x0008); // nullable, updatable-unknown
            switch (t.Kind)
            {
                case K.Bit: Byte(0x68); Byte(1); break;
                case K.TinyInt: Byte(0x26); Byte(1); break;
                case K.SmallInt: Byte(0x26); Byte(2); break;
                case K.Int: Byte(0x26); Byte(4); break;
                case K.BigInt: Byte(0x26); Byte(8); break;
                case K.Decimal: Byte(0x6A); Byte((byte)DecLen(t.Prec)); Byte((byte)Math.Min(38, Math.Max(1, t.Prec))); Byte((byte)t.Scale); break;
                case K.Money: Byte(0x6E); Byte(8); break;
                case K.Real: Byte(0x6D); Byte(4); break;
                case K.Float: Byte(0x6D); Byte(8); break;
                // Date columns are described as 8-byte datetime, so clients see datetime values
                // with 1/300-second resolution rather than a date type.
                case K.Date: case K.DateTime: Byte(0x6F); Byte(8); break;
                case K.VarBinary: Byte(0xA5); UShort(plp[i] ? (ushort)0xFFFF : (ushort)8000); break;
                default: Byte(0xE7); UShort(plp[i] ? (ushort)0xFFFF : (ushort)8000); Bytes(Collation); break;
            }
            BVarChar(cols[i].Name);
        }
        foreach (var r in rows)
        {
            Byte(0xD1);
            for (int i = 0; i < cols.Count; i++) Value(r[i], cols[i].T, plp[i]);
        }
    }

    /// <summary>A stored SQLite value as the CLR value of a column of type t.</summary>
    public static object ToClr(object v, SqlType t)
    {
        if (v == null) return null;
        switch (t.Kind)
        {
            case K.Bit: case K.TinyInt: case K.SmallInt: case K.Int: case K.BigInt: return Conv.To(v, t, SqlType.Unknown);
            case K.Decimal: case K.Money:
                var d = v is long l ? l : decimal.Parse(v is double x ? x.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                return Math.Round(d, t.Scale, MidpointRounding.AwayFromZero);
            case K.Real: case K.Float: return Convert.ToDouble(Conv.To(v, SqlType.Float, SqlType.Unknown));
            case K.Date: case K.DateTime: return Conv.ToDate(v);
            case K.VarBinary: return v is byte[] ? v : Conv.To(v, t, SqlType.Unknown);
            default: return v is string ? v : (string)Conv.To(v, SqlType.NVarChar, SqlType.Unknown);
        }
    }

    void Value(object v, SqlType t, bool plp)
    {
        switch (t.Kind)
        {
            case K.Bit: if (v == null) Byte(0); else { Byte(1); Byte((byte)((long)v != 0 ? 1 : 0)); } break;
            case K.TinyInt: if (v == null) Byte(0); else { Byte(1); Byte((byte)(long)v); } break;
            case K.SmallInt: if (v == null) Byte(0); else { Byte(2); UShort((ushort)(short)(long)v); } break;
            case K.Int: if (v == null) Byte(0); else { Byte(4); Int((int)(long)v); } break;
            case K.BigInt: if (v == null) Byte(0); else { Byte(8); Long((long)v); } break;
            case K.Decimal:
                if (v == null) { Byte(0); break; }
                {
                    var d = (decimal)v; int len = DecLen(t.Prec);
                    var mag = BigInteger.Abs(new BigInteger(Math.Round(d * (decimal)Math.Pow(10, t.Scale))));
                    var bytes = mag.ToByteArray(isUnsigned: true);
                    Byte((byte)len); Byte((byte)(d < 0 ? 0 : 1));
                    var padded = new byte[len - 1]; Array.Copy(bytes, padded, Math.Min(bytes.Length, padded.Length)); Bytes(padded);
                }
                break;
            case K.Money:
                if (v == null) { Byte(0); break; }
                { long x = (long)Math.Round((decimal)v * 10000m); Byte(8); Int((int)(x >> 32)); Int((int)(x & 0xFFFFFFFF)); }
                break;
            case K.Real: if (v == null) Byte(0); else { Byte(4); Bytes(BitConverter.GetBytes((float)(double)v)); } break;
            case K.Float: if (v == null) Byte(0); else { Byte(8); Bytes(BitConverter.GetBytes((double)v)); } break;
            case K.Date: case K.DateTime:
                if (v == null) { Byte(0); break; }
                {
                    var d = (DateTime)v;
                    int days = (int)(d.Date - new DateTime(1900, 1, 1)).TotalDays;
                    long ticks = (long)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3);
                    if (ticks >= 25920000) { days++; ticks = 0; }
                    Byte(8); Int(days); Int((int)ticks);
                }
                break;
            default:
                {
                    byte[] data = v == null ? null : v is byte[] bb ? bb : Encoding.Unicode.GetBytes((string)v);
                    if (plp)
                    {
                        if (data == null) { Long(-1); break; }
                        Long(data.Length);
                        if (data.Length > 0) { Int(data.Length); Bytes(data); }
                        Int(0);
                    }
                    else if (data == null) UShort(0xFFFF);
                    else { UShort((ushort)data.Length); Bytes(data); }
                }
                break;
        }
    }
}
