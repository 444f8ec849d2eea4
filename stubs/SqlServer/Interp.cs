// A stand-in for SQL Server: the SQLite database behind it (tables, stored procedures, T-SQL helper
// functions) and the interpreter that runs T-SQL statement by statement (variables, control flow,
// transactions, TRY/CATCH, procedures), handing every query to SQLite through the Translator.
using System.Globalization;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer;

/// <summary>
/// Runs T-SQL against a SQLite database. Db owns the single connection, caches table layouts and
/// stored-procedure text, and registers the tsql_* scalar functions that translated SQL calls.
/// Interp parses each batch with ScriptDom and walks its statements, sending queries through
/// Translator. It appends result, message, return-status and done tokens to the Session's Out list.
/// The Session also holds variables, the transaction count, nesting depth and error state between
/// calls.
/// </summary>
sealed class TableInfo
{
    public string Name; public List<Col> Cols; public Dictionary<string, string> Defaults;
    public Col Col(string n) => Cols.FirstOrDefault(c => string.Equals(c.Name, n, StringComparison.OrdinalIgnoreCase));
}

sealed class Var { public SqlType T; public object V; public Var(SqlType t, object v) { T = t; V = v; } }

/// <summary>The database: one SQLite connection shared by all clients, used under Lock.</summary>
sealed class Db
{
    public readonly SqliteConnection C;
    public readonly object Lock = new();
    readonly Dictionary<string, TableInfo> tables = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, (string Text, ProcedureStatementBody Body)> procs = new(StringComparer.OrdinalIgnoreCase);

    public Db(string path, bool fresh)
    {
        if (fresh) foreach (var f in new[] { path, path + "-wal", path + "-shm" }) if (File.Exists(f)) File.Delete(f);
        IsNew = !File.Exists(path);
        C = new SqliteConnection("Data Source=" + path + ";Pooling=False");
        C.Open();
        // "x" is an identifier, never a string (SQLite would otherwise take an unknown column for a string)
        SQLitePCL.raw.sqlite3_db_config(C.Handle, 1013, 0, out int _);
        SQLitePCL.raw.sqlite3_db_config(C.Handle, 1014, 0, out int _);
        Exec("PRAGMA journal_mode=WAL; PRAGMA synchronous=NORMAL; CREATE TABLE IF NOT EXISTS __procs(name TEXT PRIMARY KEY COLLATE NOCASE, body TEXT)");
        RegisterFunctions();
    }
    public readonly bool IsNew;

    public void Exec(string sql) { using var c = C.CreateCommand(); c.CommandText = sql; c.ExecuteNonQuery(); }

    public TableInfo Find(string name)
    {
        if (tables.TryGetValue(name, out var t)) return t;
        var cols = new List<Col>(); var defs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        string real = null;
        foreach (var schema in new[] { "temp", "main" })
        {
            using var q = C.CreateCommand();
            q.CommandText = $"SELECT name FROM {schema}.sqlite_master WHERE type IN ('table','view') AND name = $n COLLATE NOCASE";
            q.Parameters.AddWithValue("$n", name);
            real = q.ExecuteScalar() as string;
            if (real == null) continue;
            q.CommandText = $"PRAGMA {schema}.table_info({Translator.Q(real)})";
            using var r = q.ExecuteReader();
            while (r.Read())
            {
                var type = r.GetString(2);
                var cn = r.GetString(1);
                cols.Add(new Col(cn, type == "INTEGER" ? SqlType.Int : SqlType.Parse(type), type == "INTEGER" && r.GetInt64(5) == 1));
                if (!r.IsDBNull(4)) defs[cn] = r.GetString(4);
            }
            break;
        }
        if (real == null) return null;
        return tables[name] = new TableInfo { Name = real, Cols = cols, Defaults = defs };
    }
    public string DefaultSql(TableInfo t, string col) => t.Defaults.TryGetValue(col, out var d) ? d : null;
    public void Invalidate() => tables.Clear();

    public (string Text, ProcedureStatementBody Body)? FindProc(string name)
    {
        if (procs.TryGetValue(name, out var p)) return p;
        using var q = C.CreateCommand();
        q.CommandText = "SELECT body FROM __procs WHERE name = $n";
        q.Parameters.AddWithValue("$n", name);
        if (q.ExecuteScalar() is not string text) return null;
        var frag = Interp.Parse(text, out var errs);
        if (errs.Count > 0) throw new TsqlError(102, "Stored procedure " + name + " does not parse: " + errs[0].Message);
        var body = (frag as TSqlScript)?.Batches.SelectMany(b => b.Statements).OfType<ProcedureStatementBody>().FirstOrDefault();
        return procs[name] = (text, body);
    }
    public void SaveProc(string name, string text)
    {
        using var q = C.CreateCommand();
        q.CommandText = "INSERT OR REPLACE INTO __procs(name, body) VALUES($n, $b)";
        q.Parameters.AddWithValue("$n", name); q.Parameters.AddWithValue("$b", text);
        q.ExecuteNonQuery();
        procs.Remove(name);
    }
    public void DropProc(string name) { using var q = C.CreateCommand(); q.CommandText = "DELETE FROM __procs WHERE name = $n"; q.Parameters.AddWithValue("$n", name); q.ExecuteNonQuery(); procs.Remove(name); }

    static object N(object o) => o is DBNull ? null : o;
    static string S(object o) => N(o) == null ? null : Convert.ToString(o, CultureInfo.InvariantCulture);
    static double D(object o) => Convert.ToDouble(o, CultureInfo.InvariantCulture);

    void RegisterFunctions()
    {
        C.CreateFunction("tsql_cvt", (object v, string to, string from, object style) =>
            Conv.To(N(v), SqlType.Parse(to), SqlType.Parse(from), N(style) == null ? 0 : Convert.ToInt64(style)));
        C.CreateFunction("tsql_trycvt", (object v, string to, string from, object style) =>
        {
            try { return Conv.To(N(v), SqlType.Parse(to), SqlType.Parse(from), N(style) == null ? 0 : Convert.ToInt64(style)); } catch (TsqlError) { return null; }
        });
        C.CreateFunction("tsql_dateadd", (string p, object n, object d) => Conv.DateAdd(p, N(n), N(d)));
        C.CreateFunction("tsql_datediff", (string p, object a, object b) => Conv.DateDiff(p, N(a), N(b)));
        C.CreateFunction("tsql_datename", (string p, object d) => Conv.DateName(p, N(d)));
        C.CreateFunction("tsql_datepart", (string p, object d) => Conv.DatePart(p, N(d)));
        C.CreateFunction("tsql_right", (object s, object n) =>
        {
            var x = S(s); if (x == null || N(n) == null) return null;
            var k = (int)Math.Max(0, Math.Min(x.Length, D(n))); return x[(x.Length - k)..];
        });
        C.CreateFunction("tsql_charindex", (object a, object b) => CharIndex(S(a), S(b), 1));
        C.CreateFunction("tsql_charindex", (object a, object b, object st) => CharIndex(S(a), S(b), N(st) == null ? 1 : (long)D(st)));
        C.CreateFunction("tsql_replace", (object s, object a, object b) =>
        {
            var x = S(s); var f = S(a); var r = S(b);
            if (x == null || f == null || r == null) return null;
            return f == "" ? x : x.Replace(f, r, StringComparison.OrdinalIgnoreCase);
        });
        C.CreateFunction("tsql_reverse", (object s) => S(s) is string x ? new string(x.Reverse().ToArray()) : null);
        C.CreateFunction("tsql_replicate", (object s, object n) => S(s) is string x && N(n) != null ? string.Concat(Enumerable.Repeat(x, (int)Math.Max(0, D(n)))) : null);
        C.CreateFunction("tsql_stuff", (object s, object st, object len, object r) =>
        {
            var x = S(s); if (x == null || N(st) == null || N(len) == null) return null;
            int a = (int)D(st) - 1, l = (int)D(len);
            if (a < 0 || a > x.Length || l < 0) return null;
            return x[..a] + (S(r) ?? "") + x[Math.Min(x.Length, a + l)..];
        });
        C.CreateFunction("tsql_num", (object v) =>
        {
            v = N(v);
            if (v is string s)
            {
                s = s.Trim();
                if (s == "") return 0L;
                if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l)) return (object)l;
                if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return d;
                throw Conv.ConvError(s, SqlType.Int);
            }
            return v;
        });
        // Only strings that parse as a double count as numeric here, unlike SQL Server, whose
        // ISNUMERIC also returns 1 for inputs such as a lone currency sign.
        C.CreateFunction("tsql_isnumeric", (object v) => S(v) is string s && double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? 1L : 0L);
        C.CreateFunction("tsql_floor", (object v) => N(v) is long l ? l : N(v) == null ? null : (object)(long)Math.Floor(D(v)));
        C.CreateFunction("tsql_ceiling", (object v) => N(v) is long l ? l : N(v) == null ? null : (object)(long)Math.Ceiling(D(v)));
        C.CreateFunction("tsql_round", (object v, object n, object f) =>
        {
            if (N(v) == null) return null;
            var p = Math.Pow(10, D(n)); return D(f) != 0 ? (object)(Math.Truncate(D(v) * p) / p) : Math.Round(D(v) * p, MidpointRounding.AwayFromZero) / p;
        });
        C.CreateFunction("tsql_math", (string f, object a) => N(a) == null ? null : (object)(f switch { "sqrt" => Math.Sqrt(D(a)), "exp" => Math.Exp(D(a)), "log10" => Math.Log10(D(a)), _ => Math.Log(D(a)) }));
        C.CreateFunction("tsql_math", (string f, object a, object b) => N(a) == null || N(b) == null ? null : (object)(f == "power" ? Math.Pow(D(a), D(b)) : Math.Log(D(a), D(b))));
        C.CreateFunction("tsql_newid", () => Guid.NewGuid().ToString().ToUpperInvariant());
        C.CreateFunction("tsql_div", (object a, object b) =>
        {
            if (N(a) == null || N(b) == null) return null;
            if (D(b) == 0) throw new TsqlError(8134, "Divide by zero error encountered.");
            return a is long x && b is long y ? x / y : (object)(long)Math.Truncate(D(a) / D(b));
        });
    }
    static object CharIndex(string a, string b, long start)
    {
        if (a == null || b == null) return null;
        if (a == "") return 0L;
        int st = (int)Math.Max(0, start - 1);
        if (st >= b.Length) return 0L;
        return (long)b.IndexOf(a, st, StringComparison.OrdinalIgnoreCase) + 1;
    }
}

abstract record Tok;
sealed record ResultTok(List<Col> Cols, List<object[]> Rows) : Tok;
sealed record DoneTok(byte Kind, ushort Status, ushort CurCmd, long Count) : Tok;
sealed record MsgTok(bool Error, int Number, byte Severity, string Text) : Tok;
sealed record RetStatusTok(int Value) : Tok;

/// <summary>Per-connection state kept between requests.</summary>
sealed class Session
{
    public int Spid; public long Error, RowCount; public object Identity; public int TranCount, Depth, TryDepth;
    public TsqlError Caught; public bool NoCount; public int? ReturnValue;
    public Dictionary<string, Var> Vars = new(StringComparer.OrdinalIgnoreCase);
    public List<Tok> Out = new();
}

enum Flow { Next, Return, Break, Continue }

sealed class BatchAbort : Exception { }

sealed class Interp
{
    public const ushort MORE = 1, ERR = 2, COUNT = 0x10;
    public const byte DONE = 0xFD, DONEPROC = 0xFE, DONEINPROC = 0xFF;
    public readonly Db Db; public readonly Session S;
    string text = "";
    readonly List<string> tempTables = new();
    public Interp(Db db, Session s) { Db = db; S = s; }

    public static TSqlFragment Parse(string sql, out IList<ParseError> errors) =>
        new TSql170Parser(true).Parse(new StringReader(sql), out errors);

    public Var GetVar(string name) => S.Vars.TryGetValue(name, out var v) ? v : null;

    // ---------------- entry points ----------------
    /// <summary>Runs a SQL batch (or a whole script with GO separators).</summary>
    public void Batch(string sql, Dictionary<string, Var> vars = null, bool rpc = false)
    {
        // ScriptDom splits the text on GO into separate batches here, whereas SQL Server itself
        // rejects GO, which only client tools treat as a batch separator.
        var frag = Parse(sql, out var errors);
        var saved = text; text = sql;
        try
        {
            if (errors.Count > 0)
            {
                var e = errors[0];
                S.Out.Add(new MsgTok(true, 102, 15, $"Incorrect syntax near line {e.Line}: {e.Message}"));
                S.Out.Add(new DoneTok(DONE, MORE | ERR, 0, 0));
                return;
            }
            foreach (var b in ((TSqlScript)frag).Batches)
            {
                S.Vars = vars ?? new(StringComparer.OrdinalIgnoreCase);
                if (rpc) S.Depth = 1;
                try { ExecList(b.Statements); }
                catch (BatchAbort) { }
                finally { if (rpc) S.Depth = 0; }
                // A transaction still open when a batch ends is rolled back here, unlike SQL
                // Server, where an open transaction stays open across batches on the same
                // connection until it is committed or rolled back.
                if (S.TranCount > 0) { try { Db.Exec("ROLLBACK"); } catch (SqliteException) { } S.TranCount = 0; }
            }
        }
        finally
        {
            text = saved;
            // Local temp tables made by a batch are dropped when that batch ends, unlike SQL
            // Server, where a #table created outside a procedure lasts until the session closes.
            foreach (var t in tempTables) try { Db.Exec("DROP TABLE IF EXISTS temp." + Translator.Q(t)); } catch (SqliteException) { }
            if (tempTables.Count > 0) Db.Invalidate();
            tempTables.Clear();
        }
    }

    /// <summary>Runs a stored procedure called by RPC with its parameters.</summary>
    public int CallProc(string name, List<(string Name, Var V)> args)
    {
        var p = Db.FindProc(name) ?? throw new TsqlError(2812, $"Could not find stored procedure '{name}'.");
        var vals = new List<(string, SqlType, object)>();
        var body = p.Body;
        for (int i = 0; i < body.Parameters.Count; i++)
        {
            var pp = body.Parameters[i];
            var a = args.FirstOrDefault(x => string.Equals(x.Name, pp.VariableName.Value, StringComparison.OrdinalIgnoreCase));
            if (a.V == null && i < args.Count && string.IsNullOrEmpty(args[i].Name)) a = args[i];
            if (a.V != null) vals.Add((pp.VariableName.Value, a.V.T, a.V.V));
            else vals.Add((pp.VariableName.Value, null, null));
        }
        return RunProc(name, p.Text, body, vals);
    }

    // ---------------- statements ----------------
    Flow ExecList(IList<TSqlStatement> list)
    {
        foreach (var st in list)
        {
            var f = Exec(st);
            if (f != Flow.Next) return f;
        }
        return Flow.Next;
    }

    Flow Exec(TSqlStatement st)
    {
        if (st == null) return Flow.Next;
        try
        {
            var f = Run(st);
            if (st is not (BeginEndBlockStatement or TryCatchStatement or IfStatement or WhileStatement or ReturnStatement or ExecuteStatement)) S.Error = 0;
            return f;
        }
        catch (Exception ex) when (ex is not BatchAbort)
        {
            var err = ToTsql(ex, st);
            S.Error = err.Number;
            if (S.TryDepth > 0) throw err;
            S.Out.Add(new MsgTok(true, err.Number, err.Severity, err.Message));
            S.Out.Add(new DoneTok(S.Depth > 0 ? DONEINPROC : DONE, MORE | ERR, 0, 0));
            // like SQL Server, conversion and name-resolution errors end the whole batch; others end the statement
            if (err.Number is 245 or 241 or 8114 or 8115 or 208 or 207 or 137 or 102 or 201 or 2812 or 40000) throw new BatchAbort();
            return Flow.Next;
        }
    }

    TsqlError ToTsql(Exception ex, TSqlFragment st)
    {
        if (ex is TsqlError te) return te;
        var stmt = " (statement: " + new Translator(this, text).Text(st) + ")";
        if (ex is SqliteException se)
        {
            var msg = se.Message;
            int q1 = msg.IndexOf('\''), q2 = msg.LastIndexOf('\'');
            var inner = q1 >= 0 && q2 > q1 ? msg[(q1 + 1)..q2] : msg;
            if (inner.Contains("Conversion failed")) return new TsqlError(245, inner);
            if (inner.Contains("Divide by zero")) return new TsqlError(8134, inner);
            switch (se.SqliteExtendedErrorCode)
            {
                case 1555: case 2067: return new TsqlError(2627, $"Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key ({inner}).", 14);
                case 1299: return new TsqlError(515, $"Cannot insert the value NULL into column ({inner}); column does not allow nulls. INSERT fails.");
                case 787: case 275: return new TsqlError(547, "The statement conflicted with a constraint: " + inner);
            }
            string Name() => msg[(msg.IndexOf(':', msg.IndexOf("no such")) + 1)..].Split(" - ")[0].Trim().Trim('"', '\'', '.', ' ');
            if (msg.Contains("no such table")) return new TsqlError(208, "Invalid object name '" + Name() + "'." + stmt);
            if (msg.Contains("no such column")) return new TsqlError(207, "Invalid column name '" + Name() + "'." + stmt);
            return new TsqlError(50000, "The SQL Server stand-in could not run a statement: " + inner + stmt);
        }
        return new TsqlError(50000, ex.Message + stmt);
    }

    void Done(ushort curCmd, long count) =>
        S.Out.Add(new DoneTok(S.Depth > 0 ? DONEINPROC : DONE, (ushort)(MORE | (S.NoCount ? 0 : COUNT)), curCmd, count));

    Translator T() => new(this, text);

    SqliteCommand Cmd(string sql, Translator tr)
    {
        var c = Db.C.CreateCommand();
        c.CommandText = sql;
        foreach (var (name, p) in tr.Params) c.Parameters.AddWithValue(p, GetVar(name).V ?? DBNull.Value);
        return c;
    }

    public object Eval(ScalarExpression e, out SqlType t)
    {
        var tr = T();
        var sql = "SELECT " + tr.E(e, out t);
        using var c = Cmd(sql, tr);
        var v = c.ExecuteScalar();
        return v is DBNull ? null : v;
    }

    bool EvalBool(BooleanExpression b)
    {
        var tr = T();
        using var c = Cmd("SELECT CASE WHEN " + tr.B(b) + " THEN 1 ELSE 0 END", tr);
        return Convert.ToInt64(c.ExecuteScalar()) == 1;
    }

    void Assign(string name, object v, SqlType src, AssignmentKind kind = AssignmentKind.Equals)
    {
        var var = GetVar(name) ?? throw new TsqlError(137, $"Must declare the scalar variable \"{name}\".", 15);
        if (kind != AssignmentKind.Equals)
        {
            if (var.V == null || v == null) v = null;
            else if (kind == AssignmentKind.AddEquals && var.T.IsString) v = Conv.To(var.V, var.T, var.T) + (string)Conv.To(v, SqlType.NVarChar, src);
            else
            {
                double a = Convert.ToDouble(var.V, CultureInfo.InvariantCulture), b = Convert.ToDouble(Conv.To(v, SqlType.Float, src), CultureInfo.InvariantCulture);
                v = kind switch { AssignmentKind.AddEquals => a + b, AssignmentKind.SubtractEquals => a - b, AssignmentKind.MultiplyEquals => a * b, AssignmentKind.DivideEquals => a / b, _ => throw new TsqlError(40000, "Unsupported assignment") };
                src = SqlType.Float;
            }
        }
        var.V = Conv.To(v, var.T, src);
    }

    long NonQuery(string sql, Translator tr)
    {
        using var c = Cmd(sql, tr);
        return c.ExecuteNonQuery();
    }

    Flow Run(TSqlStatement st)
    {
        switch (st)
        {
            case SelectStatement ss:
                {
                    if (ss.ComputeClauses?.Count > 0) throw T().Unsupported(ss);
                    var tr = T();
                    var sql = tr.With(ss.WithCtesAndXmlNamespaces);
                    sql += tr.Query(ss.QueryExpression, out var cols);
                    if (ss.Into != null)
                    {
                        var name = ss.Into.BaseIdentifier.Value;
                        bool temp = name.StartsWith('#');
                        using (var c = Cmd("CREATE " + (temp ? "TEMP " : "") + "TABLE " + Translator.Q(name) + " AS " + sql, tr)) c.ExecuteNonQuery();
                        if (temp) tempTables.Add(name);
                        Db.Invalidate();
                        using (var c = Db.C.CreateCommand()) { c.CommandText = "SELECT count(*) FROM " + Translator.Q(name); S.RowCount = (long)c.ExecuteScalar(); }
                        Done(0xC1, S.RowCount);
                        return Flow.Next;
                    }
                    using var cmd = Cmd(sql, tr);
                    using var r = cmd.ExecuteReader();
                    var rows = new List<object[]>();
                    while (r.Read())
                    {
                        var row = new object[r.FieldCount];
                        for (int i = 0; i < row.Length; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                        rows.Add(row);
                    }
                    S.RowCount = rows.Count;
                    if (tr.Assigns.Count > 0)
                    {
                        foreach (var row in rows)
                            for (int i = 0; i < tr.Assigns.Count; i++)
                                Assign(tr.Assigns[i].Var, row[i], SqlType.Unknown, tr.Assigns[i].Kind);
                        return Flow.Next;
                    }
                    if (cols.Count != r.FieldCount) cols = Enumerable.Range(0, r.FieldCount).Select(i => new Col(r.GetName(i), SqlType.Unknown)).ToList();
                    cols = cols.Select((c, i) => c with { Name = c.Name.StartsWith("__e") ? "" : c.Name, T = c.T.Kind == K.Unknown ? Infer(rows, i) : c.T }).ToList();
                    foreach (var row in rows) for (int i = 0; i < row.Length; i++) row[i] = TdsWriter.ToClr(row[i], cols[i].T);
                    S.Out.Add(new ResultTok(cols, rows));
                    Done(0xC1, rows.Count);
                    return Flow.Next;
                }
            case InsertStatement ins:
                {
                    var tr = T();
                    var sql = tr.Insert(ins.InsertSpecification);
                    var n = NonQuery(sql, tr);
                    S.RowCount = n;
                    if (n > 0 && tr.InsertTable.Cols.Any(c => c.Identity))
                        using (var c = Db.C.CreateCommand()) { c.CommandText = "SELECT last_insert_rowid()"; S.Identity = c.ExecuteScalar(); }
                    Done(0xC3, n);
                    return Flow.Next;
                }
            case UpdateStatement up:
                { var tr = T(); S.RowCount = NonQuery(tr.Update(up.UpdateSpecification), tr); Done(0xC5, S.RowCount); return Flow.Next; }
            case DeleteStatement del:
                { var tr = T(); S.RowCount = NonQuery(tr.Delete(del.DeleteSpecification), tr); Done(0xC4, S.RowCount); return Flow.Next; }
            case DeclareVariableStatement dv:
                foreach (var d in dv.Declarations)
                {
                    if (d.DataType is null) throw T().Unsupported(d);
                    S.Vars[d.VariableName.Value] = new Var(SqlType.Of(d.DataType), null);
                    if (d.Value != null) { var v = Eval(d.Value, out var t); Assign(d.VariableName.Value, v, t); }
                }
                return Flow.Next;
            case SetVariableStatement sv:
                {
                    if (sv.Expression == null || sv.CursorDefinition != null) throw T().Unsupported(sv);
                    var v = Eval(sv.Expression, out var t);
                    Assign(sv.Variable.Name, v, t, sv.AssignmentKind);
                    S.RowCount = 1;
                    return Flow.Next;
                }
            case IfStatement ifs:
                {
                    var c = EvalBool(ifs.Predicate);
                    S.Error = 0;
                    return Exec(c ? ifs.ThenStatement : ifs.ElseStatement);
                }
            case WhileStatement ws:
                for (int guard = 0; EvalBool(ws.Predicate); guard++)
                {
                    // A WHILE loop that runs past a million iterations raises error 50000 here,
                    // whereas SQL Server sets no such limit.
                    if (guard > 1_000_000) throw new TsqlError(50000, "WHILE loop ran over a million times.");
                    var f = Exec(ws.Statement);
                    if (f == Flow.Break) break;
                    if (f == Flow.Return) return f;
                }
                return Flow.Next;
            case BreakStatement: return Flow.Break;
            case ContinueStatement: return Flow.Continue;
            case BeginEndBlockStatement be: return ExecList(be.StatementList.Statements);
            case TryCatchStatement tc:
                {
                    int depth = S.TryDepth; S.TryDepth++;
                    Flow f; TsqlError caught = null;
                    try { f = ExecList(tc.TryStatements.Statements); }
                    catch (TsqlError e) { caught = e; f = Flow.Next; }
                    finally { S.TryDepth = depth; }
                    if (caught != null)
                    {
                        var prev = S.Caught; S.Caught = caught;
                        try { f = ExecList(tc.CatchStatements.Statements); } finally { S.Caught = prev; }
                    }
                    return f;
                }
            case BeginTransactionStatement:
                if (S.TranCount == 0) Db.Exec("BEGIN");
                S.TranCount++;
                return Flow.Next;
            case CommitTransactionStatement:
                if (S.TranCount == 0) throw new TsqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                if (--S.TranCount == 0) Db.Exec("COMMIT");
                return Flow.Next;
            case RollbackTransactionStatement:
                if (S.TranCount == 0) throw new TsqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                Db.Exec("ROLLBACK"); S.TranCount = 0;
                return Flow.Next;
            case PrintStatement ps:
                {
                    var v = Eval(ps.Expression, out var t);
                    S.Out.Add(new MsgTok(false, 0, 0, (string)Conv.To(v, SqlType.NVarChar, t) ?? ""));
                    return Flow.Next;
                }
            case ReturnStatement rs:
                if (rs.Expression != null) { var v = Eval(rs.Expression, out var t); S.ReturnValue = (int)(long)Conv.To(v, SqlType.Int, t); }
                return Flow.Return;
            case RaiseErrorStatement re:
                {
                    var msg = Eval(re.FirstParameter, out var mt);
                    // A numeric message id only becomes the text "Error n" here, unlike SQL
                    // Server, which looks the id up among its stored messages.
                    var text2 = msg is long num ? $"Error {num}" : (string)Conv.To(msg, SqlType.NVarChar, mt);
                    var args = re.OptionalParameters.Select(p => Eval(p, out _)).ToList();
                    int ai = 0;
                    text2 = System.Text.RegularExpressions.Regex.Replace(text2 ?? "", "%[-+ 0#]*[0-9]*[sdiuxX]", m => ai < args.Count ? Convert.ToString(args[ai++], CultureInfo.InvariantCulture) : "");
                    var sev = Convert.ToInt64(Eval(re.SecondParameter, out _));
                    if (sev > 10) throw new TsqlError(50000, text2, (byte)sev);
                    S.Out.Add(new MsgTok(false, 50000, (byte)sev, text2));
                    return Flow.Next;
                }
            case ThrowStatement th:
                if (th.ErrorNumber == null) throw S.Caught ?? new TsqlError(10704, "To rethrow an error, a THROW statement must be used inside a CATCH block.");
                throw new TsqlError((int)Convert.ToInt64(Eval(th.ErrorNumber, out _)), Convert.ToString(Eval(th.Message, out _)));
            case ExecuteStatement ex: return ExecProc(ex);
            case CreateTableStatement ct:
                {
                    var name = ct.SchemaObjectName.BaseIdentifier.Value;
                    Db.Exec(T().CreateTable(ct, name.StartsWith('#')));
                    if (name.StartsWith('#')) tempTables.Add(name);
                    Db.Invalidate();
                    return Flow.Next;
                }
            case CreateViewStatement cv:
                {
                    var tr = T();
                    var sql = tr.Query(cv.SelectStatement.QueryExpression, out var cols);
                    if (cv.Columns.Count > 0) throw tr.Unsupported(cv);
                    Db.Exec("CREATE VIEW " + Translator.Q(cv.SchemaObjectName.BaseIdentifier.Value) + " AS " + sql);
                    Db.Invalidate();
                    return Flow.Next;
                }
            case ProcedureStatementBody pb when pb is CreateProcedureStatement or AlterProcedureStatement or CreateOrAlterProcedureStatement:
                Db.SaveProc(((ProcedureStatementBody)st).ProcedureReference.Name.BaseIdentifier.Value, T().Text(st));
                return Flow.Next;
            case CreateIndexStatement ci:
                {
                    var tn = ci.OnName.BaseIdentifier.Value;
                    // IF NOT EXISTS makes a repeated CREATE INDEX do nothing here, whereas SQL
                    // Server fails when an index of that name already exists on the table. Only
                    // the last part of each name is used, so any schema prefix is ignored.
                    Db.Exec("CREATE " + (ci.Unique ? "UNIQUE " : "") + "INDEX IF NOT EXISTS " + Translator.Q(tn + "_" + ci.Name.Value) + " ON " + Translator.Q(tn) + " (" +
                        string.Join(", ", ci.Columns.Select(c => Translator.Q(c.Column.MultiPartIdentifier.Identifiers[^1].Value) + (c.SortOrder == SortOrder.Descending ? " DESC" : ""))) + ")");
                    return Flow.Next;
                }
            case DropTableStatement dt:
                foreach (var o in dt.Objects) Db.Exec("DROP TABLE " + (dt.IsIfExists ? "IF EXISTS " : "") + Translator.Q(o.BaseIdentifier.Value));
                Db.Invalidate(); return Flow.Next;
            case DropViewStatement dvw:
                foreach (var o in dvw.Objects) Db.Exec("DROP VIEW " + (dvw.IsIfExists ? "IF EXISTS " : "") + Translator.Q(o.BaseIdentifier.Value));
                Db.Invalidate(); return Flow.Next;
            case DropProcedureStatement dp:
                foreach (var o in dp.Objects) Db.DropProc(o.BaseIdentifier.Value);
                return Flow.Next;
            case TruncateTableStatement tt:
                Db.Exec("DELETE FROM " + Translator.Q(tt.TableName.BaseIdentifier.Value) + "; DELETE FROM sqlite_sequence WHERE name = '" + tt.TableName.BaseIdentifier.Value.Replace("'", "''") + "'");
                return Flow.Next;
            case PredicateSetStatement pset:
                if ((pset.Options & SetOptions.NoCount) != 0) S.NoCount = pset.IsOn;
                return Flow.Next;
            // These SET statements, USE and SET IDENTITY_INSERT are accepted and have no effect
            // here, unlike SQL Server, which applies them to the session.
            case SetOnOffStatement or SetIdentityInsertStatement or UseStatement or SetCommandStatement or SetTransactionIsolationLevelStatement:
                return Flow.Next;
            default: throw T().Unsupported(st);
        }
    }

    static SqlType Infer(List<object[]> rows, int i)
    {
        var vals = rows.Select(r => r[i]).Where(v => v != null).ToList();
        if (vals.Count == 0) return SqlType.Int;
        if (vals.All(v => v is long)) return vals.All(v => (long)v is >= int.MinValue and <= int.MaxValue) ? SqlType.Int : SqlType.BigInt;
        if (vals.All(v => v is long or double)) return SqlType.Float;
        if (vals.All(v => v is byte[])) return new SqlType(K.VarBinary);
        return SqlType.NVarChar;
    }

    Flow ExecProc(ExecuteStatement ex)
    {
        var spec = ex.ExecuteSpecification;
        if (spec.ExecutableEntity is ExecutableStringList sl)
        {
            var sql = string.Concat(sl.Strings.Select(s => Convert.ToString(Eval(s, out _), CultureInfo.InvariantCulture)));
            var saved = S.Vars;
            try { Batch(sql); } finally { S.Vars = saved; }
            return Flow.Next;
        }
        if (spec.ExecutableEntity is not ExecutableProcedureReference pr || pr.ProcedureReference.ProcedureReference == null) throw T().Unsupported(ex);
        var name = pr.ProcedureReference.ProcedureReference.Name.BaseIdentifier.Value;
        if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            var stmt = (string)Conv.To(Eval(pr.Parameters[0].ParameterValue, out var t0), SqlType.NVarChar, t0);
            var vars = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
            if (pr.Parameters.Count > 1)
            {
                var decl = (string)Conv.To(Eval(pr.Parameters[1].ParameterValue, out var t1), SqlType.NVarChar, t1);
                var df = Parse("DECLARE " + decl, out var errs);
                foreach (var d in ((TSqlScript)df).Batches.SelectMany(b => b.Statements).OfType<DeclareVariableStatement>().SelectMany(x => x.Declarations))
                    vars[d.VariableName.Value] = new Var(SqlType.Of(d.DataType), null);
                int pos = 0;
                foreach (var a in pr.Parameters.Skip(2))
                {
                    var v = Eval(a.ParameterValue, out var ta);
                    var key = a.Variable?.Name ?? vars.Keys.ElementAtOrDefault(pos);
                    pos++;
                    if (key != null && vars.TryGetValue(key, out var var)) var.V = Conv.To(v, var.T, ta);
                }
            }
            var saved = S.Vars;
            try { Batch(stmt, vars); } finally { S.Vars = saved; }
            return Flow.Next;
        }
        var p = Db.FindProc(name) ?? throw new TsqlError(2812, $"Could not find stored procedure '{name}'.");
        var body = p.Body;
        var vals = new List<(string, SqlType, object)>();
        for (int i = 0; i < body.Parameters.Count; i++)
        {
            var pp = body.Parameters[i];
            var a = pr.Parameters.FirstOrDefault(x => x.Variable != null && string.Equals(x.Variable.Name, pp.VariableName.Value, StringComparison.OrdinalIgnoreCase))
                    ?? (i < pr.Parameters.Count && pr.Parameters[i].Variable == null ? pr.Parameters[i] : null);
            if (a == null || a.ParameterValue is DefaultLiteral) { vals.Add((pp.VariableName.Value, null, null)); continue; }
            object v; SqlType ta;
            if (a.ParameterValue is ColumnReferenceExpression cr && cr.MultiPartIdentifier?.Count == 1) { v = cr.MultiPartIdentifier.Identifiers[0].Value; ta = SqlType.NVarChar; }
            else v = Eval(a.ParameterValue, out ta);
            vals.Add((pp.VariableName.Value, ta, v));
        }
        var outputs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        var rc = RunProc(name, p.Text, body, vals, outputs);
        foreach (var a in pr.Parameters.Where(a => a.IsOutput && a.ParameterValue is VariableReference))
        {
            var pname = a.Variable?.Name ?? body.Parameters[pr.Parameters.IndexOf(a)].VariableName.Value;
            if (outputs.TryGetValue(pname, out var ov)) { var target = GetVar(((VariableReference)a.ParameterValue).Name); if (target != null) target.V = ov; }
        }
        if (spec.Variable != null) Assign(spec.Variable.Name, (long)rc, SqlType.Int);
        return Flow.Next;
    }

    int RunProc(string name, string procText, ProcedureStatementBody body, List<(string Name, SqlType T, object V)> vals, Dictionary<string, object> outputs = null)
    {
        if (S.Depth > 30) throw new TsqlError(217, "Maximum stored procedure nesting level exceeded (limit 32).");
        var vars = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
        var savedText = text;
        foreach (var (pp, (pn, t, v)) in body.Parameters.Zip(vals))
        {
            var pt = SqlType.Of(pp.DataType);
            object val;
            if (t != null) val = Conv.To(v, pt, t);
            else if (pp.Value != null) { text = procText; val = Conv.To(Eval(pp.Value, out var dt), pt, dt); text = savedText; }
            else if (pp.Modifier == ParameterModifier.Output) val = null;
            else throw new TsqlError(201, $"Procedure or function '{name}' expects parameter '{pn}', which was not supplied.");
            vars[pn] = new Var(pt, val);
        }
        var savedVars = S.Vars; var savedRet = S.ReturnValue;
        S.Vars = vars; S.Depth++; S.ReturnValue = null; text = procText;
        int rc;
        try { ExecList(body.StatementList?.Statements ?? new List<TSqlStatement>()); rc = S.ReturnValue ?? 0; }
        finally
        {
            S.Vars = savedVars; S.Depth--; S.ReturnValue = savedRet; text = savedText;
        }
        if (outputs != null) foreach (var kv in vars) outputs[kv.Key] = kv.Value.V;
        S.Out.Add(new RetStatusTok(rc));
        S.Out.Add(new DoneTok(S.Depth > 0 ? DONEINPROC : DONEPROC, MORE, 0xE0, 0));
        return rc;
    }
}
