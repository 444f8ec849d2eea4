// A stand-in for SQL Server: T-SQL data types and the value conversions between T-SQL and SQLite.
// Values live in SQLite as long (integers, bit), double (decimal, money, float), text (strings and
// datetime as sortable 'yyyy-MM-dd HH:mm:ss.fff') and blobs.
using System.Globalization;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer;

/// <summary>
/// Maps T-SQL type names to SqlType and ranks types for mixed expressions. To converts values
/// between the SQLite storage forms: long, double, sortable text and bytes. The date functions read
/// their inputs through ToDate and write results back as DateText. Conversion failures surface as
/// TsqlError.
/// </summary>
enum K { Unknown, Bit, TinyInt, SmallInt, Int, BigInt, Decimal, Money, Real, Float, Date, DateTime, VarChar, NVarChar, VarBinary, Guid }

/// <summary>A T-SQL type: kind, precision/scale for decimals, length for strings (-1 = max).</summary>
sealed class SqlType
{
    public K Kind; public int Prec = 18, Scale, Len = -1;
    public SqlType(K k, int prec = 18, int scale = 0, int len = -1) { Kind = k; Prec = prec; Scale = scale; Len = len; }
    public static readonly SqlType Unknown = new(K.Unknown), Int = new(K.Int), BigInt = new(K.BigInt), Bit = new(K.Bit),
        Float = new(K.Float), DateTime = new(K.DateTime), NVarChar = new(K.NVarChar), VarChar = new(K.VarChar, len: 30);

    public bool IsInteger => Kind is K.Bit or K.TinyInt or K.SmallInt or K.Int or K.BigInt;
    public bool IsNumeric => IsInteger || Kind is K.Decimal or K.Money or K.Real or K.Float;
    public bool IsString => Kind is K.VarChar or K.NVarChar or K.Guid;
    public bool IsDate => Kind is K.Date or K.DateTime;

    /// <summary>Type precedence of SQL Server (higher wins in CASE, ISNULL's partner, arithmetic).</summary>
    static int Rank(K k) => k switch
    {
        K.DateTime => 20, K.Date => 19, K.Float => 18, K.Real => 17, K.Decimal => 16, K.Money => 15, K.BigInt => 14,
        K.Int => 13, K.SmallInt => 12, K.TinyInt => 11, K.Bit => 10, K.Guid => 9, K.NVarChar => 8, K.VarChar => 7,
        K.VarBinary => 6, _ => 0
    };
    public static SqlType Higher(SqlType a, SqlType b)
    {
        if (a.Kind == K.Unknown) return b;
        if (b.Kind == K.Unknown) return a;
        // Two decimals combine as the larger precision and the larger scale, so decimal(10,0) with
        // decimal(5,4) gives (10,4). SQL Server keeps the larger integer-digit count as well and
        // gives (14,4).
        if (a.Kind == K.Decimal && b.Kind == K.Decimal) return new SqlType(K.Decimal, Math.Max(a.Prec, b.Prec), Math.Max(a.Scale, b.Scale));
        return Rank(a.Kind) >= Rank(b.Kind) ? a : b;
    }

    public static SqlType Parse(string s)
    {
        if (string.IsNullOrWhiteSpace(s)) return Unknown;
        s = s.Trim().ToLowerInvariant();
        string name = s, args = null;
        int p = s.IndexOf('(');
        if (p >= 0) { name = s[..p].Trim(); args = s[(p + 1)..].TrimEnd(')', ' '); }
        int a1 = -2, a2 = 0;
        if (args != null)
        {
            var parts = args.Split(',');
            a1 = parts[0].Trim() == "max" ? -1 : int.Parse(parts[0].Trim());
            if (parts.Length > 1) a2 = int.Parse(parts[1].Trim());
        }
        switch (name)
        {
            case "bit": return new(K.Bit);
            case "tinyint": return new(K.TinyInt);
            case "smallint": return new(K.SmallInt);
            case "int": case "integer": return new(K.Int);
            case "bigint": return new(K.BigInt);
            case "decimal": case "numeric": return new(K.Decimal, a1 > 0 ? a1 : 18, a2);
            // smallmoney gets the (19,4) of money here, while SQL Server's smallmoney is (10,4).
            case "money": case "smallmoney": return new(K.Money, 19, 4);
            case "real": return new(K.Real);
            case "float": case "double": return new(K.Float);
            case "date": return new(K.Date);
            // All four types become millisecond datetime text here. Unlike SQL Server, datetime2
            // digits past the millisecond and the datetimeoffset offset are lost.
            case "datetime": case "datetime2": case "smalldatetime": case "datetimeoffset": return new(K.DateTime);
            // A varchar or char written without a length gets 30 everywhere here. SQL Server gives
            // 30 only in CAST and CONVERT and gives 1 in declarations.
            case "varchar": case "char": case "text": return new(K.VarChar, len: a1 == -2 ? (name == "text" ? -1 : 30) : a1);
            // xml is treated as plain nvarchar here, whereas SQL Server keeps it as its own type.
            case "nvarchar": case "nchar": case "ntext": case "sysname": case "xml": return new(K.NVarChar, len: a1 == -2 ? (name == "nvarchar" || name == "nchar" ? 30 : -1) : a1);
            case "varbinary": case "binary": case "image": case "timestamp": case "rowversion": return new(K.VarBinary, len: a1 == -2 ? 30 : a1);
            case "uniqueidentifier": return new(K.Guid);
            default: return Unknown;
        }
    }

    public static SqlType Of(DataTypeReference d)
    {
        if (d is SqlDataTypeReference sd)
        {
            var args = sd.Parameters.Select(x => x is MaxLiteral ? "max" : x.Value).ToList();
            return Parse(sd.SqlDataTypeOption.ToString() + (args.Count > 0 ? "(" + string.Join(",", args) + ")" : ""));
        }
        return Parse(d?.Name?.BaseIdentifier?.Value);
    }

    /// <summary>The declared type written into SQLite (kept so the catalog can be read back).</summary>
    public string Decl => Kind switch
    {
        K.Decimal => $"DECIMAL({Prec},{Scale})",
        K.VarChar or K.NVarChar or K.VarBinary => Kind.ToString().ToUpperInvariant() + (Len < 0 ? "(-1)" : $"({Len})"),
        K.Guid => "UNIQUEIDENTIFIER",
        _ => Kind.ToString().ToUpperInvariant()
    };
    public override string ToString() => Decl;
}

/// <summary>Conversions and the T-SQL functions SQLite lacks.</summary>
static class Conv
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    public const string DateFmt = "yyyy-MM-dd HH:mm:ss.fff";

    public static TsqlError ConvError(object v, SqlType t) =>
        new(v is string ? 245 : 8114, $"Conversion failed when converting the {(v is string ? "nvarchar" : "")} value '{v}' to data type {t.Kind.ToString().ToLowerInvariant()}.");

    static readonly string[] DateFormats = {
        "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd H:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.FFFFFFF",
        "yyyy/M/d H:mm:ss", "yyyy/M/d H:mm:ss.FFFFFFF", "yyyy/M/d", "yyyy-M-d H:mm:ss", "yyyy-M-d",
        "M/d/yyyy H:mm:ss", "M/d/yyyy h:mm:ss tt", "M/d/yyyy", "M/d/yyyy H:mm", "yyyyMMdd", "yyyyMMdd HH:mm:ss",
        "MMM d yyyy h:mmtt", "MMM d yyyy", "d MMM yyyy", "yyyy.MM.dd", "yyyy.MM.dd HH:mm:ss" };

    public static DateTime? ParseDate(string s)
    {
        s = System.Text.RegularExpressions.Regex.Replace(s.Trim(), @"\s+", " ");
        if (DateTime.TryParseExact(s, DateFormats, Inv, DateTimeStyles.AllowWhiteSpaces, out var d)) return d;
        if (DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces, out d)) return d;
        return null;
    }
    public static DateTime ToDate(object v) => v switch
    {
        string s when s.Trim() == "" => new DateTime(1900, 1, 1),
        string s => ParseDate(s) ?? throw new TsqlError(241, "Conversion failed when converting date and/or time from character string."),
        long l => new DateTime(1900, 1, 1).AddDays(l),
        double x => new DateTime(1900, 1, 1).AddDays(x),
        DateTime d => d,
        _ => throw ConvError(v, SqlType.DateTime)
    };
    public static string DateText(DateTime d) => d.ToString(DateFmt, Inv);

    static string FormatDate(DateTime d, long style) => style switch
    {
        1 => d.ToString("MM/dd/yy", Inv), 101 => d.ToString("MM/dd/yyyy", Inv),
        2 => d.ToString("yy.MM.dd", Inv), 102 => d.ToString("yyyy.MM.dd", Inv),
        3 => d.ToString("dd/MM/yy", Inv), 103 => d.ToString("dd/MM/yyyy", Inv),
        4 => d.ToString("dd.MM.yy", Inv), 104 => d.ToString("dd.MM.yyyy", Inv),
        5 => d.ToString("dd-MM-yy", Inv), 105 => d.ToString("dd-MM-yyyy", Inv),
        8 or 108 or 24 => d.ToString("HH:mm:ss", Inv),
        10 => d.ToString("MM-dd-yy", Inv), 110 => d.ToString("MM-dd-yyyy", Inv),
        11 => d.ToString("yy/MM/dd", Inv), 111 => d.ToString("yyyy/MM/dd", Inv),
        12 => d.ToString("yyMMdd", Inv), 112 => d.ToString("yyyyMMdd", Inv),
        20 or 120 => d.ToString("yyyy-MM-dd HH:mm:ss", Inv),
        21 or 121 or 25 => d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv),
        23 => d.ToString("yyyy-MM-dd", Inv),
        126 or 127 => d.ToString("yyyy-MM-ddTHH:mm:ss.fff", Inv),
        _ => d.ToString("MMM", Inv) + " " + d.Day.ToString().PadLeft(2) + " " + d.ToString("yyyy h:mmtt", Inv)
    };

    static string Trunc(string s, SqlType t) => t.Len >= 0 && s.Length > t.Len ? s[..t.Len] : s;

    public static string NumText(object v, SqlType src) => v switch
    {
        long l => l.ToString(Inv),
        double d when src.Kind is K.Decimal or K.Money => Math.Round((decimal)d, src.Scale, MidpointRounding.AwayFromZero).ToString("F" + src.Scale, Inv),
        double d => d.ToString("0.###############", Inv),
        byte[] b => Encoding.Unicode.GetString(b),
        _ => Convert.ToString(v, Inv)
    };

    /// <summary>CONVERT/CAST and implicit conversion of a stored value to type t (src = the value's type).</summary>
    public static object To(object v, SqlType t, SqlType src, long style = 0)
    {
        if (v == null || v is DBNull) return null;
        if (v is bool bo) v = bo ? 1L : 0L;
        if (v is int i32) v = (long)i32;
        if (v is decimal dm) v = (double)dm;
        if (v is DateTime dtv) v = DateText(dtv);
        switch (t.Kind)
        {
            case K.VarChar: case K.NVarChar: case K.Guid:
                if (src.IsDate && v is string ds) return Trunc(FormatDate(ToDate(ds), style), t);
                if (v is byte[] b) return Trunc(t.Kind == K.NVarChar ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b), t);
                // An integer longer than the target length is cut to its leading digits here. SQL
                // Server instead returns an asterisk or raises an error.
                return Trunc(NumText(v, src), t);
            case K.Bit:
                if (v is string sb)
                {
                    sb = sb.Trim();
                    if (sb.Equals("true", StringComparison.OrdinalIgnoreCase)) return 1L;
                    if (sb.Equals("false", StringComparison.OrdinalIgnoreCase)) return 0L;
                    if (double.TryParse(sb, NumberStyles.Float, Inv, out var bd)) return bd != 0 ? 1L : 0L;
                    throw ConvError(v, t);
                }
                return Convert.ToDouble(v, Inv) != 0 ? 1L : 0L;
            case K.TinyInt: case K.SmallInt: case K.Int: case K.BigInt:
                if (v is string si)
                {
                    si = si.Trim();
                    if (si == "") return 0L;
                    if (long.TryParse(si, NumberStyles.Integer, Inv, out var l)) return l;
                    throw ConvError(v, t);
                }
                if (v is double d) return (long)Math.Truncate(d);
                if (v is byte[]) throw ConvError(v, t);
                return Convert.ToInt64(v, Inv);
            case K.Decimal: case K.Money: case K.Real: case K.Float:
                double x;
                if (v is string sd)
                {
                    sd = sd.Trim();
                    if (sd == "") { if (t.Kind is K.Decimal) throw ConvError(v, t); return 0.0; }
                    if (!double.TryParse(sd.TrimStart('$'), NumberStyles.Float, Inv, out x)) throw ConvError(v, t);
                }
                else if (v is byte[]) throw ConvError(v, t);
                else x = Convert.ToDouble(v, Inv);
                // Decimal and money values are held as double, so they keep about 15 significant
                // digits. SQL Server's decimal arithmetic is exact up to 38 digits.
                if (t.Kind is K.Decimal or K.Money) { x = Math.Round(x, t.Scale, MidpointRounding.AwayFromZero); if (x == Math.Floor(x) && Math.Abs(x) < 1e15) return (long)x; }
                return x;
            case K.DateTime: case K.Date:
                var dt = ToDate(v);
                return DateText(t.Kind == K.Date ? dt.Date : dt);
            case K.VarBinary:
                // Any integer becomes eight big-endian bytes here, whatever its source type. SQL
                // Server gives an int four bytes.
                return v is string s2 ? Encoding.Unicode.GetBytes(s2) : v is byte[] ? v : BitConverter.GetBytes(Convert.ToInt64(v, Inv)).Reverse().ToArray();
            default: return v;
        }
    }

    // ---- date functions (part names as T-SQL writes them) ----
    static string Part(string p) => p.ToLowerInvariant() switch
    {
        "year" or "yy" or "yyyy" => "y", "quarter" or "qq" or "q" => "q", "month" or "mm" or "m" => "m",
        "dayofyear" or "dy" or "y" => "dy", "day" or "dd" or "d" => "d", "week" or "wk" or "ww" => "wk",
        "weekday" or "dw" or "w" => "dw", "hour" or "hh" => "h", "minute" or "mi" or "n" => "mi",
        "second" or "ss" or "s" => "s", "millisecond" or "ms" => "ms",
        _ => throw new TsqlError(155, $"'{p}' is not a recognized datepart option.")
    };
    public static object DateAdd(string part, object n, object d)
    {
        if (n == null || d == null || n is DBNull || d is DBNull) return null;
        var x = ToDate(d); double k = Convert.ToDouble(n, Inv); int ki = (int)Math.Truncate(k);
        x = Part(part) switch
        {
            "y" => x.AddYears(ki), "q" => x.AddMonths(3 * ki), "m" => x.AddMonths(ki), "dy" or "d" or "dw" => x.AddDays(ki),
            "wk" => x.AddDays(7 * ki), "h" => x.AddHours(ki), "mi" => x.AddMinutes(ki), "s" => x.AddSeconds(ki), _ => x.AddMilliseconds(ki)
        };
        return DateText(x);
    }
    public static object DateDiff(string part, object a, object b)
    {
        if (a == null || b == null || a is DBNull || b is DBNull) return null;
        var x = ToDate(a); var y = ToDate(b);
        return Part(part) switch
        {
            "y" => (long)(y.Year - x.Year), "q" => (long)((y.Year - x.Year) * 4 + (y.Month - 1) / 3 - (x.Month - 1) / 3),
            "m" => (long)((y.Year - x.Year) * 12 + y.Month - x.Month), "dy" or "d" or "dw" => (long)(y.Date - x.Date).TotalDays,
            "wk" => (long)((y.Date.AddDays(-(int)y.DayOfWeek) - x.Date.AddDays(-(int)x.DayOfWeek)).TotalDays / 7),
            "h" => (long)(Trim(y, TimeSpan.TicksPerHour) - Trim(x, TimeSpan.TicksPerHour)) / TimeSpan.TicksPerHour,
            "mi" => (long)(Trim(y, TimeSpan.TicksPerMinute) - Trim(x, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute,
            "s" => (long)(Trim(y, TimeSpan.TicksPerSecond) - Trim(x, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond,
            _ => (long)(y - x).TotalMilliseconds
        };
    }
    static long Trim(DateTime d, long unit) => d.Ticks / unit * unit;
    public static object DateName(string part, object d)
    {
        if (d == null || d is DBNull) return null;
        var x = ToDate(d);
        return Part(part) switch { "m" => x.ToString("MMMM", Inv), "dw" => x.DayOfWeek.ToString(), _ => Convert.ToString(DatePart(part, d), Inv) };
    }
    public static object DatePart(string part, object d)
    {
        if (d == null || d is DBNull) return null;
        var x = ToDate(d);
        return Part(part) switch
        {
            "y" => (long)x.Year, "q" => (long)((x.Month - 1) / 3 + 1), "m" => (long)x.Month, "dy" => (long)x.DayOfYear, "d" => (long)x.Day,
            "wk" => (long)CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(x, CalendarWeekRule.FirstDay, DayOfWeek.Sunday),
            "dw" => (long)x.DayOfWeek + 1, "h" => (long)x.Hour, "mi" => (long)x.Minute, "s" => (long)x.Second, _ => (long)x.Millisecond
        };
    }
}

/// <summary>An error reported to the client as a TDS ERROR token.</summary>
sealed class TsqlError : Exception
{
    public int Number; public byte Severity;
    public TsqlError(int number, string message, byte severity = 16) : base(message) { Number = number; Severity = severity; }
}
