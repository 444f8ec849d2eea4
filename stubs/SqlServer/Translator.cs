// A stand-in for SQL Server: turns T-SQL statements and expressions (parsed by ScriptDom) into SQLite SQL,
// tracking the T-SQL type of every expression so that results carry the types SQL Server would give.
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer;

sealed record Col(string Name, SqlType T, bool Identity = false);

sealed class Translator
{
    readonly Interp I;
    readonly string text;                                   // the script the fragments come from
    public readonly Dictionary<string, string> Params = new(StringComparer.OrdinalIgnoreCase); // @var -> sqlite parameter
    public readonly List<(string Var, AssignmentKind Kind)> Assigns = new();                     // SELECT @v = ...
    public TableInfo InsertTable;
    readonly List<List<(string Alias, List<Col> Cols)>> scopes = new();
    int n;

    public Translator(Interp i, string scriptText) { I = i; text = scriptText; }

    public static string Q(string id) => "\"" + id.Replace("\"", "\"\"") + "\"";
    public const string Now = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";
    public string Text(TSqlFragment f) => f.StartOffset >= 0 && f.StartOffset + f.FragmentLength <= text.Length ? text.Substring(f.StartOffset, f.FragmentLength) : f.GetType().Name;
    public TsqlError Unsupported(TSqlFragment f) => new(40000, "The SQL Server stand-in cannot run this statement or construct: " + Text(f));

    // ---------------- queries ----------------
    public string Query(QueryExpression q, out List<Col> cols)
    {
        string s;
        switch (q)
        {
            case QuerySpecification qs: return Spec(qs, out cols);
            case QueryParenthesisExpression p: s = "SELECT * FROM (" + Query(p.QueryExpression, out cols) + ")"; break;
            case BinaryQueryExpression b:
                var op = b.BinaryQueryExpressionType switch
                {
                    BinaryQueryExpressionType.Union => b.All ? " UNION ALL " : " UNION ",
                    BinaryQueryExpressionType.Except => " EXCEPT ", _ => " INTERSECT "
                };
                s = Member(b.FirstQueryExpression, out cols) + op + Member(b.SecondQueryExpression, out _);
                break;
            default: throw Unsupported(q);
        }
        return s + OrderBy(q.OrderByClause) + Limit(null, q.OffsetClause);
    }

    // a member of UNION/EXCEPT/INTERSECT with its own TOP or ORDER BY must be a subquery in SQLite
    string Member(QueryExpression q, out List<Col> cols)
    {
        var s = Query(q, out cols);
        return q.OrderByClause != null || q is QuerySpecification { TopRowFilter: not null } || q.OffsetClause != null ? "SELECT * FROM (" + s + ")" : s;
    }

    /// <summary>WITH name AS (...): the common table expressions of a statement.</summary>
    public string With(WithCtesAndXmlNamespaces w)
    {
        if (w == null) return "";
        return "WITH " + string.Join(", ", w.CommonTableExpressions.Select(c =>
        {
            var q = Query(c.QueryExpression, out var cols);
            if (c.Columns.Count > 0) { q = Rename(q, c.Columns.Select(x => x.Value)); cols = cols.Select((x, i) => i < c.Columns.Count ? x with { Name = c.Columns[i].Value } : x).ToList(); }
            ctes[c.ExpressionName.Value] = new TableInfo { Name = c.ExpressionName.Value, Cols = cols, Defaults = new() };
            return Q(c.ExpressionName.Value) + " AS (" + q + ")";
        })) + " ";
    }
    readonly Dictionary<string, TableInfo> ctes = new(StringComparer.OrdinalIgnoreCase);

    string Spec(QuerySpecification qs, out List<Col> cols)
    {
        scopes.Add(new());
        try
        {
            var from = qs.FromClause == null ? "" : " FROM " + string.Join(", ", qs.FromClause.TableReferences.Select(TableRef));
            cols = new();
            var el = new List<string>();
            foreach (var e in qs.SelectElements)
            {
                switch (e)
                {
                    case SelectStarExpression st:
                        if (st.Qualifier != null)
                        {
                            var al = st.Qualifier.Identifiers[^1].Value;
                            var src = scopes[^1].FirstOrDefault(x => string.Equals(x.Alias, al, StringComparison.OrdinalIgnoreCase));
                            if (src.Cols != null) cols.AddRange(src.Cols);
                            el.Add(Q(al) + ".*");
                        }
                        else { foreach (var src in scopes[^1]) cols.AddRange(src.Cols); el.Add("*"); }
                        break;
                    case SelectScalarExpression sc:
                        var sql = E(sc.Expression, out var t);
                        var name = sc.ColumnName?.Value ?? (sc.Expression is ColumnReferenceExpression cr && cr.MultiPartIdentifier != null ? cr.MultiPartIdentifier.Identifiers[^1].Value : "__e" + n++);
                        el.Add(sql + " AS " + Q(name));
                        cols.Add(new Col(name, t));
                        break;
                    case SelectSetVariable sv:
                        el.Add(E(sv.Expression, out _) + " AS " + Q("__v" + n++));
                        Assigns.Add((sv.Variable.Name, sv.AssignmentKind));
                        break;
                    default: throw Unsupported(e);
                }
            }
            var s = "SELECT " + (qs.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "") + string.Join(", ", el) + from;
            if (qs.WhereClause?.SearchCondition != null) s += " WHERE " + B(qs.WhereClause.SearchCondition);
            if (qs.GroupByClause != null)
                s += " GROUP BY " + string.Join(", ", qs.GroupByClause.GroupingSpecifications.Select(g =>
                    g is ExpressionGroupingSpecification eg ? E(eg.Expression, out _) : throw Unsupported(g)));
            if (qs.HavingClause != null) s += " HAVING " + B(qs.HavingClause.SearchCondition);
            s += OrderBy(qs.OrderByClause) + Limit(qs.TopRowFilter, qs.OffsetClause);
            return s;
        }
        finally { scopes.RemoveAt(scopes.Count - 1); }
    }

    string OrderBy(OrderByClause o) => o == null ? "" : " ORDER BY " + string.Join(", ", o.OrderByElements.Select(x =>
        E(x.Expression, out _) + (x.SortOrder == SortOrder.Descending ? " DESC" : "")));

    string Limit(TopRowFilter top, OffsetClause off)
    {
        if (top != null)
        {
            if (top.Percent || top.WithTies) throw Unsupported(top);
            return " LIMIT " + E(top.Expression, out _);
        }
        if (off != null) return " LIMIT " + (off.FetchExpression != null ? E(off.FetchExpression, out _) : "-1") + " OFFSET " + E(off.OffsetExpression, out _);
        return "";
    }

    /// <summary>A query whose result columns get the given names.</summary>
    static string Rename(string q, IEnumerable<string> names) =>
        "SELECT " + string.Join(", ", names.Select(x => "NULL AS " + Q(x))) + " WHERE 0 UNION ALL SELECT * FROM (" + q + ")";

    void AddSource(string alias, List<Col> cols) => scopes[^1].Add((alias, cols));

    public TableInfo Table(SchemaObjectName name) => ctes.GetValueOrDefault(name.BaseIdentifier.Value) ??
        I.Db.Find(name.BaseIdentifier.Value) ?? throw new TsqlError(208, $"Invalid object name '{name.BaseIdentifier.Value}'.");

    string TableRef(TableReference r)
    {
        switch (r)
        {
            case NamedTableReference nt:
                var ti = Table(nt.SchemaObject);
                var alias = nt.Alias?.Value;
                AddSource(alias ?? ti.Name, ti.Cols);
                return Q(ti.Name) + (alias != null ? " AS " + Q(alias) : "");
            case QueryDerivedTable qd:
                // ORDER BY inside a derived table or common table expression without TOP or OFFSET
                // is accepted here, whereas SQL Server rejects it with error 1033.
                var inner = "(" + Query(qd.QueryExpression, out var cols) + ")";
                if (qd.Columns.Count > 0) cols = cols.Select((c, i) => i < qd.Columns.Count ? c with { Name = qd.Columns[i].Value } : c).ToList();
                if (qd.Columns.Count > 0) inner = "(" + Rename(inner[1..^1], qd.Columns.Select(c => c.Value)) + ")";
                AddSource(qd.Alias?.Value ?? "__d" + n++, cols);
                return inner + (qd.Alias != null ? " AS " + Q(qd.Alias.Value) : "");
            case QualifiedJoin qj:
                var l = TableRef(qj.FirstTableReference);
                var rr = TableRef(qj.SecondTableReference);
                var jt = qj.QualifiedJoinType switch
                {
                    QualifiedJoinType.Inner => " JOIN ", QualifiedJoinType.LeftOuter => " LEFT JOIN ",
                    QualifiedJoinType.RightOuter => " RIGHT JOIN ", _ => " FULL JOIN "
                };
                return l + jt + rr + " ON " + B(qj.SearchCondition);
            case UnqualifiedJoin uj when uj.UnqualifiedJoinType == UnqualifiedJoinType.CrossJoin:
                return TableRef(uj.FirstTableReference) + " CROSS JOIN " + TableRef(uj.SecondTableReference);
            case JoinParenthesisTableReference jp: return "(" + TableRef(jp.Join) + ")";
            default: throw Unsupported(r);
        }
    }

    SqlType ColumnType(IList<Identifier> ids)
    {
        var col = ids[^1].Value;
        var qual = ids.Count > 1 ? ids[^2].Value : null;
        for (int i = scopes.Count - 1; i >= 0; i--)
            foreach (var (alias, cols) in scopes[i])
            {
                if (qual != null && !string.Equals(alias, qual, StringComparison.OrdinalIgnoreCase)) continue;
                var c = cols.FirstOrDefault(x => string.Equals(x.Name, col, StringComparison.OrdinalIgnoreCase));
                if (c != null) return c.T;
            }
        return SqlType.Unknown;
    }

    // ---------------- scalar expressions ----------------
    public string E(ScalarExpression e, out SqlType t)
    {
        t = SqlType.Unknown;
        switch (e)
        {
            case IntegerLiteral il:
                // An integer literal beyond int range is typed decimal(38,0) here. SQL Server
                // gives numeric with precision equal to its digit count, so 2147483648 is
                // numeric(10,0) there.
                t = long.TryParse(il.Value, out var lv) && lv <= int.MaxValue ? SqlType.Int : new SqlType(K.Decimal, 38, 0);
                return il.Value;
            case NumericLiteral nl:
                { var v = nl.Value.TrimStart('-'); int dot = v.IndexOf('.'); int sc = dot < 0 ? 0 : v.Length - dot - 1; t = new SqlType(K.Decimal, Math.Max(v.Length - (dot < 0 ? 0 : 1), 1), sc); }
                return nl.Value.StartsWith('.') ? "0" + nl.Value : nl.Value;
            case RealLiteral rl: t = SqlType.Float; return rl.Value;
            case MoneyLiteral ml: t = new SqlType(K.Money, 19, 4); return ml.Value.TrimStart('$');
            case StringLiteral sl:
                t = new SqlType(sl.IsNational ? K.NVarChar : K.VarChar, len: Math.Max(sl.Value.Length, 1));
                return "'" + sl.Value.Replace("'", "''") + "'";
            case NullLiteral: return "NULL";
            case IdentifierLiteral idl: t = SqlType.NVarChar; return "'" + idl.Value.Replace("'", "''") + "'";
            case BinaryLiteral bl:
                { t = new SqlType(K.VarBinary); var h = bl.Value[2..]; if (h.Length % 2 == 1) h = "0" + h; return "X'" + h + "'"; }
            case VariableReference vr: return Var(vr.Name, out t);
            case GlobalVariableExpression gv: return Global(gv, out t);
            case ColumnReferenceExpression cr:
                if (cr.ColumnType == Microsoft.SqlServer.TransactSql.ScriptDom.ColumnType.Wildcard) return "*";
                if (cr.MultiPartIdentifier == null) throw Unsupported(cr);
                var ids = cr.MultiPartIdentifier.Identifiers;
                t = ColumnType(ids);
                return string.Join(".", ids.Skip(Math.Max(0, ids.Count - 2)).Select(x => Q(x.Value)));
            case ParenthesisExpression p: { var s = E(p.Expression, out t); return "(" + s + ")"; }
            case UnaryExpression u:
                {
                    var s = E(u.Expression, out t);
                    return u.UnaryExpressionType switch { UnaryExpressionType.Negative => "(-" + s + ")", UnaryExpressionType.Positive => s, _ => "(~" + s + ")" };
                }
            case BinaryExpression b: return Binary(b, out t);
            case ScalarSubquery sq:
                { var s = Query(sq.QueryExpression, out var cols); if (cols.Count > 0) t = cols[0].T; return "(" + s + ")"; }
            case FunctionCall fc: return Func(fc, out t);
            case LeftFunctionCall lf: { var a = E(lf.Parameters[0], out t); return "substr(" + a + ", 1, " + E(lf.Parameters[1], out _) + ")"; }
            case RightFunctionCall rf: { var a = E(rf.Parameters[0], out t); return "tsql_right(" + a + ", " + E(rf.Parameters[1], out _) + ")"; }
            case ConvertCall cc:
                { var a = E(cc.Parameter, out var st); t = SqlType.Of(cc.DataType); return Cvt(a, t, st, cc.Style != null ? E(cc.Style, out _) : "0"); }
            case CastCall ca:
                { var a = E(ca.Parameter, out var st); t = SqlType.Of(ca.DataType); return Cvt(a, t, st, "0"); }
            case TryConvertCall tc:
                { var a = E(tc.Parameter, out var st); t = SqlType.Of(tc.DataType); return $"tsql_trycvt({a}, '{t.Decl}', '{st.Decl}', {(tc.Style != null ? E(tc.Style, out _) : "0")})"; }
            case TryCastCall tca:
                { var a = E(tca.Parameter, out var st); t = SqlType.Of(tca.DataType); return $"tsql_trycvt({a}, '{t.Decl}', '{st.Decl}', 0)"; }
            case SearchedCaseExpression sc:
                {
                    var s = "CASE";
                    foreach (var w in sc.WhenClauses) { s += " WHEN " + B(w.WhenExpression) + " THEN " + E(w.ThenExpression, out var tt); t = SqlType.Higher(t, tt); }
                    if (sc.ElseExpression != null) { s += " ELSE " + E(sc.ElseExpression, out var te); t = SqlType.Higher(t, te); }
                    return s + " END";
                }
            case SimpleCaseExpression sce:
                {
                    var input = E(sce.InputExpression, out var ti);
                    var s = "CASE " + input + (ti.IsString ? " COLLATE NOCASE" : "");
                    foreach (var w in sce.WhenClauses) { s += " WHEN " + E(w.WhenExpression, out _) + " THEN " + E(w.ThenExpression, out var tt); t = SqlType.Higher(t, tt); }
                    if (sce.ElseExpression != null) { s += " ELSE " + E(sce.ElseExpression, out var te); t = SqlType.Higher(t, te); }
                    return s + " END";
                }
            case CoalesceExpression ce:
                {
                    var parts = new List<string>();
                    foreach (var x in ce.Expressions) { parts.Add(E(x, out var tx)); t = SqlType.Higher(t, tx); }
                    return "coalesce(" + string.Join(", ", parts) + ")";
                }
            case NullIfExpression ni: { var a = E(ni.FirstExpression, out t); return "nullif(" + a + ", " + E(ni.SecondExpression, out _) + ")"; }
            case IIfCall ii:
                { var a = E(ii.ThenExpression, out var t1); var b2 = E(ii.ElseExpression, out var t2); t = SqlType.Higher(t1, t2); return "CASE WHEN " + B(ii.Predicate) + " THEN " + a + " ELSE " + b2 + " END"; }
            case ParameterlessCall pc:
                if (pc.ParameterlessCallType == ParameterlessCallType.CurrentTimestamp) { t = SqlType.DateTime; return Now; }
                // Every parameterless call other than CURRENT_TIMESTAMP yields 'dbo' here. In SQL
                // Server, SYSTEM_USER returns the login name and USER returns the current database
                // user.
                t = SqlType.NVarChar; return "'dbo'";
            default: throw Unsupported(e);
        }
    }

    public string Var(string name, out SqlType t)
    {
        var v = I.GetVar(name) ?? throw new TsqlError(137, $"Must declare the scalar variable \"{name}\".", 15);
        t = v.T;
        if (!Params.TryGetValue(name, out var p)) Params[name] = p = "@p" + Params.Count;
        return p;
    }

    string Lit(object v) => v switch
    {
        null => "NULL", long l => l.ToString(), int i => i.ToString(), double d => d.ToString("R", System.Globalization.CultureInfo.InvariantCulture),
        string s => "'" + s.Replace("'", "''") + "'", _ => "NULL"
    };

    string Global(GlobalVariableExpression gv, out SqlType t)
    {
        t = SqlType.Int;
        switch (gv.Name.ToLowerInvariant())
        {
            case "@@error": return I.S.Error.ToString();
            case "@@rowcount": return I.S.RowCount.ToString();
            case "@@identity": t = new SqlType(K.Decimal, 38, 0); return Lit(I.S.Identity);
            case "@@trancount": return I.S.TranCount.ToString();
            case "@@spid": t = new SqlType(K.SmallInt); return I.S.Spid.ToString();
            // @@FETCH_STATUS is always -1 here, as if every fetch failed, whereas SQL Server
            // reports 0 after a successful FETCH.
            case "@@fetch_status": return "-1";
            case "@@nestlevel": return I.S.Depth.ToString();
            case "@@version": t = SqlType.NVarChar; return "'Microsoft SQL Server 2019 (stand-in on SQLite)'";
            // Both names are fixed here, while SQL Server reports the actual server and instance
            // names.
            case "@@servername": case "@@servicename": t = SqlType.NVarChar; return "'MSSQLSERVER'";
            // @@DATEFIRST is fixed at 7 here, whereas SQL Server changes it with SET DATEFIRST and
            // the session language.
            case "@@datefirst": return "7";
            default: throw Unsupported(gv);
        }
    }

    static bool IsStr(SqlType t) => t.IsString;

    string Binary(BinaryExpression b, out SqlType t)
    {
        var l = E(b.FirstExpression, out var tl);
        var r = E(b.SecondExpression, out var tr);
        t = SqlType.Higher(tl, tr);
        switch (b.BinaryExpressionType)
        {
            case BinaryExpressionType.Add:
                if ((IsStr(tl) || tl.Kind == K.Unknown) && (IsStr(tr) || tr.Kind == K.Unknown) && (IsStr(tl) || IsStr(tr)) || tl.Kind == K.VarBinary && tr.Kind == K.VarBinary)
                {
                    t = new SqlType(tl.Kind == K.NVarChar || tr.Kind == K.NVarChar ? K.NVarChar : K.VarChar, len: tl.Len < 0 || tr.Len < 0 ? -1 : tl.Len + tr.Len);
                    return "(" + l + " || " + r + ")";
                }
                if (tl.IsDate && tr.IsNumeric) return $"tsql_dateadd('dd', {r}, {l})";
                if (IsStr(tl) && tr.IsNumeric) l = Cvt(l, tr, tl, "0");
                if (IsStr(tr) && tl.IsNumeric) r = Cvt(r, tl, tr, "0");
                return "(" + l + " + " + r + ")";
            case BinaryExpressionType.Subtract:
                if (tl.IsDate && tr.IsNumeric) return $"tsql_dateadd('dd', -({r}), {l})";
                return "(" + l + " - " + r + ")";
            case BinaryExpressionType.Multiply: return "(" + l + " * " + r + ")";
            case BinaryExpressionType.Divide:
                if (tl.IsInteger && tr.IsInteger) return "tsql_div(" + l + ", " + r + ")";
                if (t.Kind == K.Decimal) t = new SqlType(K.Decimal, 38, Math.Max(6, t.Scale));
                // Non-integer division runs in floating point, so a decimal quotient such as 1.0/3
                // can carry binary rounding that SQL Server's exact decimal division does not. The
                // result is still reported as decimal.
                return "(CAST(" + l + " AS REAL) / " + r + ")";
            case BinaryExpressionType.Modulo: return "(" + l + " % " + r + ")";
            case BinaryExpressionType.BitwiseAnd: return "(" + l + " & " + r + ")";
            case BinaryExpressionType.BitwiseOr: return "(" + l + " | " + r + ")";
            default: throw Unsupported(b);
        }
    }

    public static string Cvt(string sql, SqlType to, SqlType from, string style)
    {
        if (to.Kind == from.Kind && !to.IsString && to.Kind != K.Decimal) return sql;
        if (to.IsInteger && from.IsInteger && to.Kind != K.Bit) return sql;
        return $"tsql_cvt({sql}, '{to.Decl}', '{from.Decl}', {style})";
    }

    /// <summary>Converts a value assigned to a column or variable of type dst.</summary>
    public static string Coerce(string sql, SqlType src, SqlType dst)
    {
        if (dst.Kind == K.Unknown || src.Kind == K.Unknown) return sql;
        if (dst.IsInteger && src.IsInteger && (dst.Kind != K.Bit || src.Kind == K.Bit)) return sql;
        if (dst.IsString && src.IsString || dst.IsDate && src.IsDate) return sql;
        if ((dst.Kind is K.Decimal or K.Money or K.Float or K.Real) && src.IsInteger && src.Kind != K.Bit) return sql;
        if ((dst.Kind is K.Float or K.Real) && src.IsNumeric) return sql;
        return Cvt(sql, dst, src, "0");
    }

    static string PartName(ScalarExpression e) => e switch
    {
        ColumnReferenceExpression c => c.MultiPartIdentifier.Identifiers[^1].Value,
        Literal s => s.Value,
        _ => throw new TsqlError(155, "Invalid datepart.")
    };

    string Over(OverClause o)
    {
        if (o == null) return "";
        var s = " OVER (";
        if (o.Partitions.Count > 0) s += "PARTITION BY " + string.Join(", ", o.Partitions.Select(x => E(x, out _)));
        if (o.OrderByClause != null) s += OrderBy(o.OrderByClause);
        if (o.WindowFrameClause != null) throw Unsupported(o.WindowFrameClause);
        return s + ")";
    }

    string Func(FunctionCall fc, out SqlType t)
    {
        t = SqlType.Unknown;
        var name = fc.FunctionName.Value.ToLowerInvariant();
        var a = fc.Parameters;
        if (fc.CallTarget != null) throw Unsupported(fc);
        var distinct = fc.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "";
        string A(int i) => E(a[i], out _);
        string All() => string.Join(", ", a.Select(x => E(x, out _)));
        SqlType ta;
        switch (name)
        {
            case "count": case "count_big":
                t = name == "count" ? SqlType.Int : SqlType.BigInt;
                return "count(" + distinct + (a.Count == 0 ? "*" : E(a[0], out _)) + ")" + Over(fc.OverClause);
            case "sum":
                {
                    var s = E(a[0], out ta);
                    t = ta.IsInteger ? (ta.Kind == K.BigInt ? SqlType.BigInt : SqlType.Int) : ta.Kind == K.Decimal ? new SqlType(K.Decimal, 38, ta.Scale)
                        : ta.Kind is K.Real or K.Float ? SqlType.Float : ta;
                    return "sum(" + distinct + s + ")" + Over(fc.OverClause);
                }
            case "avg":
                {
                    var s = E(a[0], out ta);
                    // AVG over any integer type is typed int here, while SQL Server returns bigint
                    // for a bigint argument.
                    if (ta.IsInteger) { t = SqlType.Int; return "CAST(avg(" + distinct + s + ")" + Over(fc.OverClause) + " AS INTEGER)"; }
                    t = ta.Kind == K.Decimal ? new SqlType(K.Decimal, 38, Math.Max(6, ta.Scale)) : ta.Kind == K.Money ? ta : SqlType.Float;
                    return "avg(" + distinct + s + ")" + Over(fc.OverClause);
                }
            case "min": case "max": { var s = E(a[0], out t); return name + "(" + s + ")" + Over(fc.OverClause); }
            case "row_number": case "rank": case "dense_rank": t = SqlType.BigInt; return name + "()" + Over(fc.OverClause);
            case "isnull":
                {
                    var x = E(a[0], out ta); var y = E(a[1], out var tb);
                    t = ta.Kind == K.Unknown ? tb : ta;
                    return "ifnull(" + x + ", " + Coerce(y, tb, t) + ")";
                }
            case "getdate": case "sysdatetime": case "current_timestamp": t = SqlType.DateTime; return Now;
            case "getutcdate": case "sysutcdatetime": t = SqlType.DateTime; return "strftime('%Y-%m-%d %H:%M:%f','now')";
            case "dateadd": t = SqlType.DateTime; return $"tsql_dateadd('{PartName(a[0])}', {A(1)}, {A(2)})";
            case "datediff": t = SqlType.Int; return $"tsql_datediff('{PartName(a[0])}', {A(1)}, {A(2)})";
            case "datepart": t = SqlType.Int; return $"tsql_datepart('{PartName(a[0])}', {A(1)})";
            case "datename": t = SqlType.NVarChar; return $"tsql_datename('{PartName(a[0])}', {A(1)})";
            case "year": case "month": case "day": t = SqlType.Int; return $"tsql_datepart('{name}', {A(0)})";
            case "len": t = SqlType.Int; return "length(rtrim(" + A(0) + "))";
            case "datalength": { var s = E(a[0], out ta); t = SqlType.Int; return ta.Kind == K.NVarChar ? "(length(" + s + ") * 2)" : "length(CAST(" + s + " AS BLOB))"; }
            case "substring": { var s = E(a[0], out t); return "substr(" + s + ", " + A(1) + ", " + A(2) + ")"; }
            case "charindex": t = SqlType.Int; return "tsql_charindex(" + All() + ")";
            case "replace": { var s = E(a[0], out t); return "tsql_replace(" + s + ", " + A(1) + ", " + A(2) + ")"; }
            case "upper": case "lower": case "ltrim": case "rtrim": case "reverse":
                { var s = E(a[0], out t); return (name == "reverse" ? "tsql_reverse" : name) + "(" + s + ")"; }
            case "trim": { var s = E(a[0], out t); return "trim(" + s + ")"; }
            case "replicate": { var s = E(a[0], out t); return "tsql_replicate(" + s + ", " + A(1) + ")"; }
            case "space": t = SqlType.VarChar; return "tsql_replicate(' ', " + A(0) + ")";
            case "stuff": { var s = E(a[0], out t); return "tsql_stuff(" + s + ", " + A(1) + ", " + A(2) + ", " + A(3) + ")"; }
            case "concat": t = SqlType.NVarChar; return "(" + string.Join(" || ", a.Select(x => "ifnull(" + Cvt(E(x, out var tx), SqlType.NVarChar, tx, "0") + ", '')")) + ")";
            case "abs": case "sign": { var s = E(a[0], out t); return name + "(" + s + ")"; }
            case "round":
                {
                    var s = E(a[0], out t);
                    if (a.Count > 2) return "tsql_round(" + s + ", " + A(1) + ", " + A(2) + ")";
                    return t.IsInteger ? "CAST(round(" + s + ", " + A(1) + ") AS INTEGER)" : "round(" + s + ", " + A(1) + ")";
                }
            case "floor": case "ceiling": { var s = E(a[0], out t); if (t.Kind == K.Decimal) t = new SqlType(K.Decimal, t.Prec, 0); return "tsql_" + name + "(" + s + ")"; }
            case "power": case "sqrt": case "exp": case "log": case "log10": t = SqlType.Float; return "tsql_math('" + name + "', " + All() + ")";
            case "newid": t = new SqlType(K.Guid); return "tsql_newid()";
            // Both functions return the session's last identity value, and IDENT_CURRENT's table
            // argument is ignored. In SQL Server, IDENT_CURRENT gives that table's last identity
            // from any session, and SCOPE_IDENTITY excludes values generated by triggers.
            case "scope_identity": case "ident_current": t = new SqlType(K.Decimal, 38, 0); return Lit(I.S.Identity);
            case "error_number": t = SqlType.Int; return Lit(I.S.Caught?.Number);
            case "error_severity": t = SqlType.Int; return Lit(I.S.Caught?.Severity);
            // ERROR_STATE and ERROR_LINE give 1 for any caught error, rather than the real state
            // and line.
            case "error_state": t = SqlType.Int; return I.S.Caught == null ? "NULL" : "1";
            case "error_line": t = SqlType.Int; return I.S.Caught == null ? "NULL" : "1";
            case "error_message": t = new SqlType(K.NVarChar, len: 4000); return Lit(I.S.Caught?.Message);
            // ERROR_PROCEDURE is NULL here even when the error came from a procedure, where SQL
            // Server would return the procedure's name.
            case "error_procedure": t = new SqlType(K.NVarChar, len: 128); return "NULL";
            case "object_id":
                {
                    t = SqlType.Int;
                    // Only a string literal is accepted, and any second type argument is ignored.
                    // SQL Server also takes variables and expressions and filters by the given
                    // object type.
                    var nm = a[0] is StringLiteral sl ? sl.Value : throw Unsupported(fc);
                    nm = nm.Split('.')[^1].Trim('[', ']');
                    // The id comes from string.GetHashCode, which .NET Core randomizes per
                    // process, so the same name gets a different id in each run and two names can
                    // share one. SQL Server ids are stable catalog values.
                    return I.Db.Find(nm) != null || I.Db.FindProc(nm) != null ? (Math.Abs(nm.ToLowerInvariant().GetHashCode()) % 1000000 + 1).ToString() : "NULL";
                }
            // A fixed database name is returned whatever the argument. SQL Server looks up the
            // name of the given database id.
            case "db_name": t = SqlType.NVarChar; return "'casino'";
            case "isnumeric": t = SqlType.Int; return "tsql_isnumeric(" + A(0) + ")";
            case "char": case "nchar": t = SqlType.VarChar; return "char(" + A(0) + ")";
            case "ascii": case "unicode": t = SqlType.Int; return "unicode(" + A(0) + ")";
            default: throw Unsupported(fc);
        }
    }

    // ---------------- predicates ----------------
    void Harmonize(ref string a, SqlType ta, ref string b, SqlType tb)
    {
        if (ta.IsDate && !tb.IsDate && tb.Kind != K.Unknown) b = Cvt(b, SqlType.DateTime, tb, "0");
        else if (tb.IsDate && !ta.IsDate && ta.Kind != K.Unknown) a = Cvt(a, SqlType.DateTime, ta, "0");
        else if (ta.IsNumeric && tb.IsString) b = "tsql_num(" + b + ")";
        else if (tb.IsNumeric && ta.IsString) a = "tsql_num(" + a + ")";
    }

    public string B(BooleanExpression b)
    {
        switch (b)
        {
            case BooleanComparisonExpression c:
                {
                    var l = E(c.FirstExpression, out var tl); var r = E(c.SecondExpression, out var tr);
                    Harmonize(ref l, tl, ref r, tr);
                    var op = c.ComparisonType switch
                    {
                        BooleanComparisonType.Equals => "=", BooleanComparisonType.GreaterThan => ">", BooleanComparisonType.LessThan => "<",
                        BooleanComparisonType.GreaterThanOrEqualTo or BooleanComparisonType.NotLessThan => ">=",
                        BooleanComparisonType.LessThanOrEqualTo or BooleanComparisonType.NotGreaterThan => "<=",
                        BooleanComparisonType.NotEqualToBrackets or BooleanComparisonType.NotEqualToExclamation => "<>",
                        _ => throw Unsupported(c)
                    };
                    // COLLATE NOCASE folds only ASCII letters, so 'É' and 'é' compare unequal
                    // here, though a case-insensitive SQL Server collation treats them as equal.
                    return "(" + l + " " + op + " " + r + (tl.IsString && tr.IsString ? " COLLATE NOCASE" : "") + ")";
                }
            case BooleanBinaryExpression bb:
                return "(" + B(bb.FirstExpression) + (bb.BinaryExpressionType == BooleanBinaryExpressionType.And ? " AND " : " OR ") + B(bb.SecondExpression) + ")";
            case BooleanNotExpression nb: return "(NOT " + B(nb.Expression) + ")";
            case BooleanParenthesisExpression pb: return "(" + B(pb.Expression) + ")";
            case BooleanIsNullExpression isn: return "(" + E(isn.Expression, out _) + (isn.IsNot ? " IS NOT NULL)" : " IS NULL)");
            case LikePredicate lp:
                {
                    // The pattern passes through unchanged, and SQLite LIKE has no [ ] character
                    // classes. A pattern such as '[a-c]%' therefore matches only literal brackets
                    // here, unlike SQL Server.
                    var s = "(" + E(lp.FirstExpression, out _) + (lp.NotDefined ? " NOT LIKE " : " LIKE ") + E(lp.SecondExpression, out _);
                    if (lp.EscapeExpression != null) s += " ESCAPE " + E(lp.EscapeExpression, out _);
                    return s + ")";
                }
            case InPredicate ip:
                {
                    var x = E(ip.Expression, out var tx);
                    string list;
                    if (ip.Subquery != null) list = Query(ip.Subquery.QueryExpression, out _);
                    else list = string.Join(", ", ip.Values.Select(v => { var vs = E(v, out var tv); var xx = x; Harmonize(ref xx, tx, ref vs, tv); return vs; }));
                    return "(" + x + (tx.IsString ? " COLLATE NOCASE" : "") + (ip.NotDefined ? " NOT IN (" : " IN (") + list + "))";
                }
            case ExistsPredicate ep: return "(EXISTS (" + Query(ep.Subquery.QueryExpression, out _) + "))";
            case BooleanTernaryExpression bt:
                {
                    var x = E(bt.FirstExpression, out var tx); var lo = E(bt.SecondExpression, out var tl); var hi = E(bt.ThirdExpression, out var th);
                    var x2 = x; Harmonize(ref x, tx, ref lo, tl); Harmonize(ref x2, tx, ref hi, th);
                    return "(" + x + (bt.TernaryExpressionType == BooleanTernaryExpressionType.NotBetween ? " NOT BETWEEN " : " BETWEEN ") + lo + " AND " + hi + ")";
                }
            default: throw Unsupported(b);
        }
    }

    // ---------------- data modification ----------------
    public string Insert(InsertSpecification spec)
    {
        if (spec.OutputClause != null || spec.OutputIntoClause != null) throw Unsupported(spec.OutputClause ?? (TSqlFragment)spec.OutputIntoClause);
        var nt = spec.Target as NamedTableReference ?? throw Unsupported(spec.Target);
        var ti = Table(nt.SchemaObject);
        InsertTable = ti;
        scopes.Add(new());
        try
        {
            var cols = spec.Columns.Count > 0
                ? spec.Columns.Select(c => ti.Col(c.MultiPartIdentifier.Identifiers[^1].Value) ?? throw new TsqlError(207, $"Invalid column name '{c.MultiPartIdentifier.Identifiers[^1].Value}'.")).ToList()
                : ti.Cols.Where(c => !c.Identity).ToList();
            var head = "INSERT INTO " + Q(ti.Name);
            switch (spec.InsertSource)
            {
                case ValuesInsertSource vs when vs.IsDefaultValues: return head + " DEFAULT VALUES";
                case ValuesInsertSource vs:
                    // With no column list and one value per table column, the identity column
                    // receives an explicit value. SQL Server rejects this unless IDENTITY_INSERT
                    // is ON.
                    if (spec.Columns.Count == 0 && vs.RowValues.Count > 0 && vs.RowValues[0].ColumnValues.Count == ti.Cols.Count && cols.Count != ti.Cols.Count) cols = ti.Cols;
                    var rows = vs.RowValues.Select(rv =>
                    {
                        if (rv.ColumnValues.Count != cols.Count) throw new TsqlError(213, "Column name or number of supplied values does not match table definition.");
                        return "(" + string.Join(", ", rv.ColumnValues.Select((v, i) => v is DefaultLiteral ? DefaultOf(cols[i]) : Coerce(E(v, out var tv), tv, cols[i].T))) + ")";
                    });
                    return head + " (" + string.Join(", ", cols.Select(c => Q(c.Name))) + ") VALUES " + string.Join(", ", rows);
                case SelectInsertSource ss:
                    var q = Query(ss.Select, out var qc);
                    if (qc.Count == cols.Count && qc.Select((c, i) => Coerce("x", c.T, cols[i].T) != "x").Any(x => x))
                        q = "SELECT " + string.Join(", ", qc.Select((c, i) => Coerce(Q("c" + i), c.T, cols[i].T))) + " FROM (" + Rename(q, qc.Select((c, i) => "c" + i)) + ")";
                    return head + " (" + string.Join(", ", cols.Select(c => Q(c.Name))) + ") " + q;
                default: throw Unsupported(spec.InsertSource);
            }
        }
        finally { scopes.RemoveAt(scopes.Count - 1); }
    }

    string DefaultOf(Col c) => I.Db.DefaultSql(InsertTable, c.Name) ?? "NULL";

    static NamedTableReference FindRef(IEnumerable<TableReference> refs, string name)
    {
        foreach (var r in refs)
        {
            switch (r)
            {
                case NamedTableReference nt when string.Equals(nt.Alias?.Value ?? nt.SchemaObject.BaseIdentifier.Value, name, StringComparison.OrdinalIgnoreCase): return nt;
                case QualifiedJoin qj: { var f = FindRef(new[] { qj.FirstTableReference, qj.SecondTableReference }, name); if (f != null) return f; break; }
                case JoinParenthesisTableReference jp: { var f = FindRef(new[] { jp.Join }, name); if (f != null) return f; break; }
                case UnqualifiedJoin uj: { var f = FindRef(new[] { uj.FirstTableReference, uj.SecondTableReference }, name); if (f != null) return f; break; }
            }
        }
        return null;
    }

    public string Update(UpdateSpecification spec)
    {
        if (spec.OutputClause != null || spec.OutputIntoClause != null) throw Unsupported(spec);
        var nt = spec.Target as NamedTableReference ?? throw Unsupported(spec.Target);
        var targetName = nt.SchemaObject.BaseIdentifier.Value;
        scopes.Add(new());
        try
        {
            TableInfo ti; string alias = null; var from = ""; string extraWhere = null;
            var found = spec.FromClause == null ? null : FindRef(spec.FromClause.TableReferences, targetName);
            if (found != null)
            {
                ti = Table(found.SchemaObject); alias = found.Alias?.Value;
                AddSource(alias ?? ti.Name, ti.Cols);
                var rest = new List<string>();
                foreach (var r in spec.FromClause.TableReferences)
                {
                    if (r == found) continue;
                    if (r is QualifiedJoin qj && qj.QualifiedJoinType == QualifiedJoinType.Inner && (qj.FirstTableReference == found || qj.SecondTableReference == found))
                    {
                        rest.Add(TableRef(qj.FirstTableReference == found ? qj.SecondTableReference : qj.FirstTableReference));
                        extraWhere = B(qj.SearchCondition);
                    }
                    else if (FindRef(new[] { r }, targetName) != null) throw Unsupported(r);
                    else rest.Add(TableRef(r));
                }
                if (rest.Count > 0) from = " FROM " + string.Join(", ", rest);
            }
            else
            {
                ti = Table(nt.SchemaObject);
                AddSource(ti.Name, ti.Cols);
                if (spec.FromClause != null) from = " FROM " + string.Join(", ", spec.FromClause.TableReferences.Select(TableRef));
            }
            var sets = spec.SetClauses.Select(sc =>
            {
                if (sc is not AssignmentSetClause a || a.Column == null || a.Variable != null) throw Unsupported(sc);
                var cn = a.Column.MultiPartIdentifier.Identifiers[^1].Value;
                var col = ti.Col(cn) ?? throw new TsqlError(207, $"Invalid column name '{cn}'.");
                var v = E(a.NewValue, out var tv);
                var op = a.AssignmentKind switch
                {
                    AssignmentKind.Equals => null, AssignmentKind.AddEquals => "+", AssignmentKind.SubtractEquals => "-",
                    AssignmentKind.MultiplyEquals => "*", AssignmentKind.DivideEquals => "/", _ => throw Unsupported(sc)
                };
                if (op != null) v = "(" + Q(col.Name) + " " + op + " " + v + ")";
                if (a.NewValue is DefaultLiteral) v = I.Db.DefaultSql(ti, col.Name) ?? "NULL";
                return Q(col.Name) + " = " + Coerce(v, tv, col.T);
            }).ToList();
            var where = spec.WhereClause?.SearchCondition != null ? B(spec.WhereClause.SearchCondition) : null;
            if (extraWhere != null) where = where == null ? extraWhere : extraWhere + " AND " + where;
            var s = "UPDATE " + Q(ti.Name) + (alias != null ? " AS " + Q(alias) : "") + " SET " + string.Join(", ", sets) + from;
            if (spec.TopRowFilter != null)
            {
                if (from != "") throw Unsupported(spec.TopRowFilter);
                where = "rowid IN (SELECT rowid FROM " + Q(ti.Name) + (where != null ? " WHERE " + where : "") + Limit(spec.TopRowFilter, null) + ")";
            }
            return s + (where != null ? " WHERE " + where : "");
        }
        finally { scopes.RemoveAt(scopes.Count - 1); }
    }

    public string Delete(DeleteSpecification spec)
    {
        if (spec.OutputClause != null || spec.OutputIntoClause != null) throw Unsupported(spec);
        var nt = spec.Target as NamedTableReference ?? throw Unsupported(spec.Target);
        var targetName = nt.SchemaObject.BaseIdentifier.Value;
        scopes.Add(new());
        try
        {
            if (spec.FromClause == null)
            {
                var ti = Table(nt.SchemaObject);
                AddSource(nt.Alias?.Value ?? ti.Name, ti.Cols);
                var where = spec.WhereClause?.SearchCondition != null ? B(spec.WhereClause.SearchCondition) : null;
                if (spec.TopRowFilter != null) where = "rowid IN (SELECT rowid FROM " + Q(ti.Name) + (where != null ? " WHERE " + where : "") + Limit(spec.TopRowFilter, null) + ")";
                return "DELETE FROM " + Q(ti.Name) + (where != null ? " WHERE " + where : "");
            }
            var found = FindRef(spec.FromClause.TableReferences, targetName);
            var real = found != null ? Table(found.SchemaObject) : Table(nt.SchemaObject);
            var from = string.Join(", ", spec.FromClause.TableReferences.Select(TableRef));
            if (found == null) { AddSource(real.Name, real.Cols); from = Q(real.Name) + ", " + from; }
            var w = spec.WhereClause?.SearchCondition != null ? " WHERE " + B(spec.WhereClause.SearchCondition) : "";
            return "DELETE FROM " + Q(real.Name) + " WHERE rowid IN (SELECT " + Q(found?.Alias?.Value ?? real.Name) + ".rowid FROM " + from + w + Limit(spec.TopRowFilter, null) + ")";
        }
        finally { scopes.RemoveAt(scopes.Count - 1); }
    }

    // ---------------- definitions ----------------
    public string CreateTable(CreateTableStatement ct, bool temp)
    {
        var name = ct.SchemaObjectName.BaseIdentifier.Value;
        var def = ct.Definition;
        var pk = new List<string>();
        var parts = new List<string>();
        foreach (var c in def.ColumnDefinitions)
            foreach (var k in c.Constraints.OfType<UniqueConstraintDefinition>().Where(u => u.IsPrimaryKey)) pk.Add(c.ColumnIdentifier.Value);
        foreach (var u in def.TableConstraints.OfType<UniqueConstraintDefinition>().Where(u => u.IsPrimaryKey))
            pk.AddRange(u.Columns.Select(x => x.Column.MultiPartIdentifier.Identifiers[^1].Value));
        var identity = def.ColumnDefinitions.FirstOrDefault(c => c.IdentityOptions != null);
        bool pkIsIdentity = identity != null && pk.Count == 1 && string.Equals(pk[0], identity.ColumnIdentifier.Value, StringComparison.OrdinalIgnoreCase);
        var defaults = def.TableConstraints.OfType<DefaultConstraintDefinition>().ToDictionary(d => d.Column.Value, d => d.Expression, StringComparer.OrdinalIgnoreCase);
        scopes.Add(new());
        try
        {
            foreach (var c in def.ColumnDefinitions)
            {
                var cn = c.ColumnIdentifier.Value;
                if (c.ComputedColumnExpression != null) throw Unsupported(c);
                var t = SqlType.Of(c.DataType);
                // The IDENTITY seed and increment are ignored; SQLite AUTOINCREMENT numbers from 1
                // in steps of 1. The column also becomes the primary key, and a primary key
                // declared on other columns is downgraded to UNIQUE. SQL Server keeps the declared
                // seed, step and key.
                if (c == identity) { parts.Add(Q(cn) + " INTEGER PRIMARY KEY AUTOINCREMENT"); continue; }
                var s = Q(cn) + " " + t.Decl;
                if (c.Constraints.OfType<NullableConstraintDefinition>().Any(x => !x.Nullable)) s += " NOT NULL";
                var dexpr = c.DefaultConstraint?.Expression ?? (defaults.TryGetValue(cn, out var de) ? de : null);
                if (dexpr != null) s += " DEFAULT (" + Coerce(E(dexpr, out var dt), dt, t) + ")";
                if (t.IsString) s += " COLLATE NOCASE";
                if (pk.Count == 1 && string.Equals(pk[0], cn, StringComparison.OrdinalIgnoreCase)) s += identity == null ? " PRIMARY KEY" : " UNIQUE";
                else if (c.Constraints.OfType<UniqueConstraintDefinition>().Any(u => !u.IsPrimaryKey)) s += " UNIQUE";
                parts.Add(s);
            }
            // CHECK and FOREIGN KEY constraints are never carried into the SQLite table, so they
            // are not enforced here as SQL Server would enforce them.
            if (pk.Count > 1) parts.Add((identity == null ? "PRIMARY KEY (" : "UNIQUE (") + string.Join(", ", pk.Select(Q)) + ")");
            foreach (var u in def.TableConstraints.OfType<UniqueConstraintDefinition>().Where(u => !u.IsPrimaryKey))
                parts.Add("UNIQUE (" + string.Join(", ", u.Columns.Select(x => Q(x.Column.MultiPartIdentifier.Identifiers[^1].Value))) + ")");
            return "CREATE " + (temp ? "TEMP " : "") + "TABLE " + Q(name) + " (" + string.Join(", ", parts) + ")";
        }
        finally { scopes.RemoveAt(scopes.Count - 1); }
    }
}
