// Stand-in for the NuGet package Microsoft.EntityFrameworkCore.SqlServer: runs the T-SQL the code and its migrations send on
// SQLite (shared/DESIGN.md). Hand-written SQL is rewritten for SQLite; SQLite errors surface as SqlException.
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Data.SqlClient;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Microsoft.EntityFrameworkCore.SqlServerStandIn;

// Every command except SaveChanges' is rewritten (a composed FromSql/SqlQuery arrives labelled as a LINQ query).
public sealed class TSqlInterceptor : DbCommandInterceptor
{
    public static readonly TSqlInterceptor Instance = new();

    // Returns the rows affected when the command ran a stored procedure (EXEC), else null.
    private static int? R(DbCommand c, CommandEventData e, bool wantsRows)
    {
        if (SqliteServices.FromSaveChanges(e)) return null;
        try { return Procedures.Rewrite(c, wantsRows); }
        catch (SqliteException se) { throw SqlException.From(se); }
    }

    private static InterceptionResult<int> N(DbCommand c, CommandEventData e, InterceptionResult<int> r)
        => R(c, e, false) is int n ? InterceptionResult<int>.SuppressWithResult(n) : r;

    public override InterceptionResult<DbDataReader> ReaderExecuting(DbCommand c, CommandEventData e, InterceptionResult<DbDataReader> r) { R(c, e, true); return r; }
    public override InterceptionResult<object> ScalarExecuting(DbCommand c, CommandEventData e, InterceptionResult<object> r) { R(c, e, true); return r; }
    public override InterceptionResult<int> NonQueryExecuting(DbCommand c, CommandEventData e, InterceptionResult<int> r) => N(c, e, r);
    public override ValueTask<InterceptionResult<DbDataReader>> ReaderExecutingAsync(DbCommand c, CommandEventData e, InterceptionResult<DbDataReader> r, CancellationToken t = default) { R(c, e, true); return new(r); }
    public override ValueTask<InterceptionResult<object>> ScalarExecutingAsync(DbCommand c, CommandEventData e, InterceptionResult<object> r, CancellationToken t = default) { R(c, e, true); return new(r); }
    public override ValueTask<InterceptionResult<int>> NonQueryExecutingAsync(DbCommand c, CommandEventData e, InterceptionResult<int> r, CancellationToken t = default) => new(N(c, e, r));

    public override void CommandFailed(DbCommand c, CommandErrorEventData e) => Throw(c, e);
    public override Task CommandFailedAsync(DbCommand c, CommandErrorEventData e, CancellationToken t = default) { Throw(c, e); return Task.CompletedTask; }

    private static void Throw(DbCommand c, CommandErrorEventData e)
    {
        if (e.Exception is not SqliteException se) return;
        if (e.ExecuteMethod == DbCommandMethod.ExecuteReader) { c.Parameters.Clear(); c.Dispose(); e.Context?.Database.CloseConnection(); } // EF skips this cleanup if we throw
        throw SqlException.From(se);
    }
}

// Regex-level T-SQL -> SQLite rewriter; string literals are protected first.
public static class TSql
{
    internal const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.Singleline;

    internal static string Protect(string sql, List<string> lits) => Regex.Replace(sql, @"(?:(?<!\w)N)?'(?:[^']|'')*'",
        m => { lits.Add(m.Value[0] == '\'' ? m.Value : m.Value[1..]); return "\u0001" + (lits.Count - 1) + "\u0002"; });

    internal static string Restore(string s, List<string> lits) => Regex.Replace(s, "\u0001(\\d+)\u0002", m => lits[int.Parse(m.Groups[1].Value)]);

    public static string ToSqlite(string sql)
    {
        var lits = new List<string>();
        var s = Protect(sql, lits);
        s = Regex.Replace(s, @"(?<!""\s*)(=|<>|!=)\s*\u0001(\d+)\u0002", m => lits[int.Parse(m.Groups[2].Value)].ToLowerInvariant() switch
            { "'true'" => m.Groups[1].Value + " 1", "'false'" => m.Groups[1].Value + " 0", _ => m.Value }); // bit = 'false'
        s = Regex.Replace(s, @"(?<=\u0002)\s*\+|\+(?=\s*\u0001)", " ||"); // 'text' + x: string concatenation
        // SQL Server's NOLOCK hint reads uncommitted rows; here the hint is simply removed, so
        // SQLite's normal reads apply.
        s = Regex.Replace(s, @"(?:\bWITH\s*)?\(\s*NOLOCK\s*\)", "", I);
        s = Regex.Replace(s, @"(?<![\w\]""])(?:\[dbo\]|dbo)\.(?=[\[\w""])", "", I);
        s = Regex.Replace(s, @"\bISNULL\s*\(", "IFNULL(", I);
        // SQL Server's GETDATE keeps fractions of a second, while SQLite's datetime() gives whole
        // seconds, so times written here lose their milliseconds.
        s = Regex.Replace(s, @"\bGETDATE\s*\(\s*\)", "datetime('now','localtime')", I);
        // SQL Server's SCOPE_IDENTITY leaves out rows inserted by triggers and @@IDENTITY does
        // not; here both become last_insert_rowid() and give the same value.
        s = Regex.Replace(s, @"\bSCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY\b", "last_insert_rowid()", I);
        s = Regex.Replace(s, @"@@ROWCOUNT\b", "changes()", I);
        s = Regex.Replace(s, @"(^|;)(\s*)INSERT\s+(?!INTO\b)", "$1$2INSERT INTO ", I); // statement starts only ("ON DELETE CASCADE")
        s = Regex.Replace(s, @"(^|;)(\s*)DELETE\s+(?!FROM\b)", "$1$2DELETE FROM ", I);
        return Restore(TopToLimit(Convert(s)), lits);
    }

    // CONVERT(type, expr[, style]); styles 103/104/105 = dd?mm?yyyy
    private static string Convert(string s)
    {
        var m = Regex.Match(s, @"\bCONVERT\s*\(", I);
        if (!m.Success) return s;
        int depth = 0, i = m.Index + m.Length, start = i;
        var a = new List<string>();
        for (; i < s.Length; i++)
            if (s[i] == '(') depth++;
            else if (s[i] == ')') { if (depth-- == 0) break; }
            else if (s[i] == ',' && depth == 0) { a.Add(s[start..i]); start = i + 1; }
        a.Add(s[start..Math.Min(i, s.Length)]);
        if (a.Count < 2) return s;
        var e = Convert(a[1].Trim());
        // Only styles 103, 104 and 105 are honoured; any other style number is ignored, whereas
        // SQL Server formats or parses by it.
        var dmy = a.Count > 2 && a[2].Trim() is "103" or "104" or "105";
        var rep = Regex.Replace(a[0].Trim().ToLowerInvariant(), @"\s*\(.*\)", "") switch
        {
            "int" or "bigint" or "smallint" or "tinyint" or "bit" => $"CAST({e} AS INTEGER)",
            "decimal" or "numeric" or "money" or "float" or "real" => $"CAST({e} AS REAL)",
            "date" when dmy => Dmy($"replace(replace({e},'/','.'),'-','.')"),
            "date" => $"datetime(date({e}))",
            "datetime" or "datetime2" or "smalldatetime" => $"datetime({e})",
            "varchar" or "nvarchar" or "char" or "nchar" when dmy => $"strftime('%d.%m.%Y',{e})",
            "varchar" or "nvarchar" or "char" or "nchar" => $"CAST({e} AS TEXT)",
            _ => e,
        };
        return s[..m.Index] + rep + (i < s.Length ? Convert(s[(i + 1)..]) : "");
    }

    // d.m.yyyy (also dd/mm/yyyy, dd-mm-yyyy) -> datetime 'yyyy-mm-dd 00:00:00'
    private static string Dmy(string x)
    {
        var rest = $"substr({x},instr({x},'.')+1)";
        return $"datetime(printf('%04d-%02d-%02d',CAST(substr({rest},instr({rest},'.')+1,4) AS INTEGER),"
            + $"CAST(substr({rest},1,instr({rest},'.')-1) AS INTEGER),CAST(substr({x},1,instr({x},'.')-1) AS INTEGER)))";
    }

    // SELECT [DISTINCT] TOP n ... -> ... LIMIT n, at the end of that SELECT's parenthesis level
    private static string TopToLimit(string s)
    {
        var m = Regex.Match(s, @"\bSELECT\s+(DISTINCT\s+)?TOP\s*\(?\s*(\d+|@\w+)\s*\)?\s+", I);
        if (!m.Success) return s;
        int depth = 0, i = m.Index + m.Length;
        for (; i < s.Length; i++)
            if (s[i] == '(') depth++;
            else if (s[i] == ')') { if (depth-- == 0) break; }
            else if (s[i] == ';' && depth == 0) break;
        return TopToLimit(s[..m.Index] + "SELECT " + m.Groups[1].Value + s[(m.Index + m.Length)..i].TrimEnd() + " LIMIT " + m.Groups[2].Value + s[i..]);
    }
}
