// Stand-in for the NuGet package Microsoft.EntityFrameworkCore.SqlServer: SQL Server's stored procedures on SQLite
// (shared/DESIGN.md). CREATE/ALTER/DROP PROCEDURE (e.g. from migrationBuilder.Sql) keep the T-SQL text in the table
// __SqlServerProcedures of the same database; EXEC runs it statement by statement: DECLARE, SET @v, SELECT @v = ...,
// IF/ELSE, BEGIN/END, RETURN, SET NOCOUNT and plain SELECT/INSERT/UPDATE/DELETE (each rewritten by TSql). The first result
// set is kept in a temp table that the caller's command then reads.
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.SqlClient;
using Microsoft.Data.Sqlite;
using static Microsoft.EntityFrameworkCore.SqlServerStandIn.TSql;

namespace Microsoft.EntityFrameworkCore.SqlServerStandIn;

public static class Procedures
{
    private const string Store = "\"__SqlServerProcedures\"", Result = "temp.\"__SqlServerProcedureResult\"";
    private const string Ensure = "CREATE TABLE IF NOT EXISTS " + Store + " (\"Name\" TEXT NOT NULL COLLATE NOCASE PRIMARY KEY, \"Parameters\" TEXT NOT NULL, \"Body\" TEXT NOT NULL);";
    private const string Starts = "BEGIN|SELECT|SET|DECLARE|INSERT|UPDATE|DELETE|IF|WITH|EXEC|EXECUTE|RETURN|PRINT|TRUNCATE";
    private static readonly Regex Create = new(@"^\s*(?:CREATE(?:\s+OR\s+ALTER)?|ALTER)\s+PROC(?:EDURE)?\s+(?<name>[^\s(]+)(?<params>.*?)\bAS\s+(?=(?:" + Starts + @")\b|--|/\*)(?<body>.*)$", I);
    private static readonly Regex Drop = new(@"^\s*(?:IF\b.*?)?\bDROP\s+PROC(?:EDURE)?\s+(?:IF\s+EXISTS\s+)?(?<name>[^\s;]+)\s*;?\s*$", I);
    private static readonly Regex Exec = new(@"^\s*EXEC(?:UTE)?\s+(?<name>[\w.\[\]""]+)(?<args>.*?)[\s;]*$", I);
    private static readonly Regex Param = new(@"^\s*(?<n>@\w+)\s+(?:AS\s+)?(?<t>\w+(?:\s*\([^)]*\))?)(?:\s+VARYING)?(?:\s*=\s*(?<d>.*?))?(?:\s+(?:OUT|OUTPUT|READONLY))?\s*$", I);

    private static string Name(string n) => n.Split('.')[^1].Trim('[', ']', '"');

    // Rewrites the command for SQLite. For EXEC it runs the procedure and returns the rows affected.
    public static int? Rewrite(DbCommand c, bool wantsRows)
    {
        var m = Exec.Match(c.CommandText);
        if (m.Success) return new Run(c, wantsRows).Call(Name(m.Groups["name"].Value), m.Groups["args"].Value);
        var batches = Regex.Split(c.CommandText, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase); // as SQL Server's migrations split Sql()
        c.CommandText = string.Join(";\n", batches.Where(b => b.Trim().Length > 0).Select((b, i) => Batch(c, b, i)));
        return null;
    }

    private static string Batch(DbCommand c, string sql, int i)
    {
        var m = Create.Match(sql);
        if (m.Success)
        {
            var ps = m.Groups["params"].Value.Trim();
            if (ps.StartsWith('(') && ps.EndsWith(')')) ps = ps[1..^1];
            c.Parameters.Add(new SqliteParameter($"@__n{i}", Name(m.Groups["name"].Value)));
            c.Parameters.Add(new SqliteParameter($"@__p{i}", ps));
            c.Parameters.Add(new SqliteParameter($"@__b{i}", m.Groups["body"].Value.Trim()));
            return Ensure + $"INSERT OR REPLACE INTO {Store} VALUES (@__n{i}, @__p{i}, @__b{i})";
        }
        if ((m = Drop.Match(sql)).Success)
        {
            c.Parameters.Add(new SqliteParameter($"@__n{i}", Name(m.Groups["name"].Value)));
            return Ensure + $"DELETE FROM {Store} WHERE \"Name\" = @__n{i}";
        }
        return ToSqlite(sql);
    }

    // Top-level split on a separator, outside parentheses (literals are protected beforehand).
    internal static List<string> SplitTop(string s, char sep)
    {
        var r = new List<string>();
        int depth = 0, start = 0;
        for (var i = 0; i < s.Length; i++)
            if (s[i] == '(') depth++;
            else if (s[i] == ')') depth--;
            else if (s[i] == sep && depth == 0) { r.Add(s[start..i]); start = i + 1; }
        r.Add(s[start..]);
        return r;
    }

    private static string Word(string s) => Regex.Match(s, @"^\w+").Value.ToUpperInvariant();

    // Splits a T-SQL body into statements and the control words BEGIN, END, IF cond, ELSE (semicolons are optional in T-SQL).
    internal static List<string> Statements(string s)
    {
        var items = new List<string>();
        int start = 0, depth = 0, cases = 0;
        var setOp = false;
        void Add(int end) { var t = s[start..end].Trim(); if (t.Length > 0) items.Add(t); start = end; }
        foreach (Match m in Regex.Matches(s, @"(?<![@\w.])(?:" + Starts + @"|ELSE|END|CASE|UNION|EXCEPT|INTERSECT|COMMIT|ROLLBACK|MERGE)\b|[();]", I))
        {
            var v = m.Value.ToUpperInvariant();
            if (v == "(") { depth++; continue; }
            if (v == ")") { depth--; continue; }
            if (depth > 0) continue;
            if (v == ";") { Add(m.Index); start = m.Index + 1; continue; }
            if (v == "CASE") { cases++; continue; }
            if (cases > 0 && v is "END" or "ELSE") { if (v == "END") cases--; continue; }
            if (v is "UNION" or "EXCEPT" or "INTERSECT") { setOp = true; continue; }
            var cur = s[start..m.Index];
            var head = Word(cur.TrimStart());
            var split = head == "MERGE" ? false : v switch
            {
                "SELECT" => !setOp && head != "WITH" && !(head == "INSERT" && !Regex.IsMatch(cur, @"\b(?:VALUES|SELECT)\b", I)),
                "SET" => !(head == "UPDATE" && !Regex.IsMatch(cur, @"\bSET\b", I)),
                "WITH" => !Regex.IsMatch(s[(m.Index + 4)..], @"^\s*\("),
                "EXEC" or "EXECUTE" => head != "INSERT",
                _ => true,
            };
            setOp = false;
            if (split) Add(m.Index);
        }
        Add(s.Length);
        return items;
    }

    private sealed class Run(DbCommand c, bool wantsRows)
    {
        private readonly Dictionary<string, (string Type, object? Value)> _vars = new(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> _lits = new();
        private bool _noCount, _done, _result;
        private int _affected;

        public int Call(string name, string args)
        {
            string? ps = null, body = null;
            try
            {
                using var q = Cmd($"SELECT \"Parameters\", \"Body\" FROM {Store} WHERE \"Name\" = @__name");
                q.Parameters.Add(new SqliteParameter("@__name", name));
                using var r = q.ExecuteReader();
                if (r.Read()) (ps, body) = (r.GetString(0), r.GetString(1));
            }
            catch (SqliteException e) when (e.Message.Contains("no such table")) { }
            if (body == null) throw SqlException.Procedure($"Could not find stored procedure '{name}'.", 2812);
            Bind(name, Protect(ps!, _lits), Protect(args, _lits));

            var code = Regex.Replace(Regex.Replace(Protect(body, _lits), @"--[^\n]*", ""), @"/\*.*?\*/", "", I);
            var items = Statements(code);
            for (var i = 0; i < items.Count;) Block(items, ref i, true);
            c.CommandText = _result ? $"SELECT * FROM {Result}" : "SELECT NULL WHERE 0";
            return _noCount ? -1 : _affected;
        }

        // Procedure parameters from the EXEC's named (@p = x) or positional arguments, else their defaults.
        private void Bind(string name, string ps, string args)
        {
            var given = args.Trim().Length == 0 ? new List<string>() : SplitTop(args, ',');
            var decl = ps.Trim().Length == 0 ? new List<string>() : SplitTop(ps, ',');
            for (var k = 0; k < decl.Count; k++)
            {
                var d = Param.Match(decl[k]);
                if (!d.Success) throw new NotSupportedException("SQL Server stand-in: parameter " + Restore(decl[k], _lits));
                string n = d.Groups["n"].Value, t = d.Groups["t"].Value;
                // OUT and OUTPUT are stripped from the arguments, and the variable is never
                // written back to the caller's parameter, unlike SQL Server, which fills output
                // parameters when the procedure ends.
                var arg = given.Select(g => Regex.Match(g, @"^\s*(?<n>@\w+)\s*=\s*(?<v>.*?)(?:\s+OUT(?:PUT)?)?\s*$", I))
                    .FirstOrDefault(g => g.Success && g.Groups["n"].Value.Equals(n, StringComparison.OrdinalIgnoreCase))?.Groups["v"].Value
                    ?? (k < given.Count && !Regex.IsMatch(given[k], @"^\s*@\w+\s*=") ? Regex.Replace(given[k], @"\s+OUT(?:PUT)?\s*$", "", I) : null);
                if (arg != null && arg.Trim().Equals("DEFAULT", StringComparison.OrdinalIgnoreCase)) arg = null;
                arg ??= d.Groups["d"].Success ? d.Groups["d"].Value : null;
                if (arg == null)
                    throw SqlException.Procedure($"Procedure or function '{name}' expects parameter '{n}', which was not supplied.", 201);
                _vars[n] = (t, Coerce(Value(arg.Trim()), t));
            }
        }

        // An argument: a parameter of the caller's command (@p0, @erpCode...) or a literal.
        private object? Value(string arg)
        {
            if (!Regex.IsMatch(arg, @"^@\w+$")) return Scalar(arg);
            foreach (DbParameter p in c.Parameters)
                if (p.ParameterName.TrimStart('@', ':', '$').Equals(arg[1..], StringComparison.OrdinalIgnoreCase))
                    return p.Value is DBNull ? null : p.Value;
            throw SqlException.Procedure($"Must declare the scalar variable \"{arg}\".", 137);
        }

        private void Block(List<string> items, ref int i, bool run)
        {
            var s = items[i++];
            switch (Word(s))
            {
                case "BEGIN" when !Regex.IsMatch(s, @"^BEGIN\s+TRAN", I):
                    while (i < items.Count && Word(items[i]) != "END") Block(items, ref i, run);
                    i++;
                    return;
                case "IF":
                    var ok = run && !_done && Truth(s[2..]);
                    if (i < items.Count) Block(items, ref i, run && ok);
                    if (i < items.Count && Word(items[i]) == "ELSE" && ++i < items.Count) Block(items, ref i, run && !ok);
                    return;
                default:
                    if (run && !_done) Statement(s);
                    return;
            }
        }

        private void Statement(string s)
        {
            Match m;
            switch (Word(s))
            {
                case "SET" when (m = Regex.Match(s, @"^SET\s+NOCOUNT\s+(ON|OFF)\b", I)).Success:
                    _noCount = m.Groups[1].Value.Equals("ON", StringComparison.OrdinalIgnoreCase);
                    break;
                case "SET" when (m = Regex.Match(s, @"^SET\s+(@\w+)\s*=\s*(.*)$", I)).Success:
                    Assign(m.Groups[1].Value, Scalar(m.Groups[2].Value));
                    break;
                case "DECLARE":
                    foreach (var part in SplitTop(s[7..], ','))
                    {
                        m = Regex.Match(part, @"^\s*(@\w+)\s+(?:AS\s+)?(\w+(?:\s*\([^)]*\))?)(?:\s*=\s*(.*))?$", I);
                        if (!m.Success) throw new NotSupportedException("SQL Server stand-in: DECLARE " + part);
                        _vars[m.Groups[1].Value] = (m.Groups[2].Value, null);
                        if (m.Groups[3].Success) Assign(m.Groups[1].Value, Scalar(m.Groups[3].Value));
                    }
                    break;
                case "SELECT" when Regex.IsMatch(s, @"^SELECT\s+@\w+\s*=", I):
                    SelectInto(s);
                    break;
                case "SELECT" or "WITH":
                    // Only the first SELECT (or WITH) is saved as the result when the caller wants
                    // rows; later ones run and their rows are dropped, whereas SQL Server returns
                    // every result set to the caller.
                    if (wantsRows && !_result)
                    {
                        NonQuery($"DROP TABLE IF EXISTS {Result}");
                        NonQuery($"CREATE TEMP TABLE {Result[5..]} AS {s}");
                        _result = true;
                    }
                    else NonQuery(s);
                    break;
                // RETURN only skips the remaining statements; a status value written after it is
                // ignored, unlike SQL Server, which passes it back as the procedure's return code.
                case "RETURN": _done = true; break;
                // A nested EXEC, a WHILE loop or a MERGE throws NotSupportedException here, while
                // SQL Server runs them.
                case "EXEC" or "EXECUTE" or "WHILE" or "MERGE": throw new NotSupportedException("SQL Server stand-in: " + Restore(s, _lits));
                // BEGIN TRAN, COMMIT and ROLLBACK do nothing here, so the body only runs in the
                // caller's transaction that Cmd attaches, unlike SQL Server, where they open,
                // commit or undo one; PRINT output is dropped.
                case "SET" or "PRINT" or "BEGIN" or "COMMIT" or "ROLLBACK" or "END" or "ELSE": break; // SET options, transactions
                default: _affected += Math.Max(0, NonQuery(s)); break;
            }
        }

        // SELECT @a = x, @b = y FROM ...: the variables take the last row's values; no row leaves them as they were.
        private void SelectInto(string s)
        {
            var from = Regex.Match(s, @"\bFROM\b", I);
            while (from.Success && s[..from.Index].Count(ch => ch == '(') != s[..from.Index].Count(ch => ch == ')')) from = from.NextMatch();
            var list = SplitTop(from.Success ? s[6..from.Index] : s[6..], ',')
                .Select(p => Regex.Match(p, @"^\s*(@\w+)\s*=\s*(.*)$", I)).ToList();
            using var k = Cmd("SELECT " + string.Join(", ", list.Select(p => p.Groups[2].Value)) + " " + (from.Success ? s[from.Index..] : ""));
            using var r = k.ExecuteReader();
            while (r.Read())
                for (var j = 0; j < list.Count; j++) Assign(list[j].Groups[1].Value, r.IsDBNull(j) ? null : r.GetValue(j));
        }

        private void Assign(string name, object? v)
        {
            if (!_vars.TryGetValue(name, out var x)) throw SqlException.Procedure($"Must declare the scalar variable \"{name}\".", 137);
            _vars[name] = (x.Type, Coerce(v, x.Type));
        }

        private bool Truth(string cond) => Scalar($"CASE WHEN {cond} THEN 1 ELSE 0 END") is long n && n == 1;

        private object? Scalar(string expr)
        {
            using var k = Cmd("SELECT " + expr);
            var v = k.ExecuteScalar();
            return v is DBNull ? null : v;
        }

        private int NonQuery(string sql) { using var k = Cmd(sql); return k.ExecuteNonQuery(); }

        // A command on the caller's connection and transaction, with the procedure's variables as parameters.
        private DbCommand Cmd(string sql)
        {
            var k = c.Connection!.CreateCommand();
            k.Transaction = c.Transaction;
            k.CommandTimeout = c.CommandTimeout;
            k.CommandText = ToSqlite(Restore(Regex.Replace(sql, @"(?<!@)@\w+", v => _vars.Keys.FirstOrDefault(n => n.Equals(v.Value, StringComparison.OrdinalIgnoreCase)) ?? v.Value), _lits));
            foreach (var (n, (_, v)) in _vars) k.Parameters.Add(new SqliteParameter(n, v ?? DBNull.Value));
            return k;
        }

        // Converts a value as SQL Server does on assignment to a variable of the declared type (strings in the current culture).
        private static object? Coerce(object? v, string type)
        {
            if (v is null or DBNull) return null;
            CultureInfo inv = CultureInfo.InvariantCulture, cur = CultureInfo.CurrentCulture;
            switch (Word(type).ToLowerInvariant())
            {
                // Integer types all become a long with no range check, so 300 in a tinyint is kept
                // here, where SQL Server raises an arithmetic overflow.
                case "int" or "bigint" or "smallint" or "tinyint" or "bit":
                    return v switch
                    {
                        string s when bool.TryParse(s, out var b) => b ? 1L : 0L,
                        string s => s.Trim().Length == 0 ? 0L : long.Parse(s.Trim(), inv),
                        bool b => b ? 1L : 0L,
                        double d => (long)d,
                        decimal d => (long)d,
                        _ => System.Convert.ToInt64(v, inv),
                    };
                // Exact numeric types become a double and carry about 15 significant digits,
                // whereas SQL Server keeps decimal and money values exact.
                case "decimal" or "numeric" or "money" or "smallmoney" or "float" or "real":
                    return v is string t ? double.TryParse(t, NumberStyles.Float, inv, out var x) ? x : double.Parse(t, cur) : System.Convert.ToDouble(v, inv);
                case "date" or "datetime" or "datetime2" or "smalldatetime":
                    var dt = v is not string u ? (DateTime)v : DateTime.Parse(u, Regex.IsMatch(u, @"^\d{4}-") ? inv : cur);
                    return Word(type).Equals("date", StringComparison.OrdinalIgnoreCase) ? dt.Date : dt;
                // The declared length is not applied: a varchar(5) variable keeps a 10-character
                // string whole, while SQL Server truncates it on assignment.
                case "varchar" or "nvarchar" or "char" or "nchar" or "text" or "ntext":
                    return v as string ?? System.Convert.ToString(v, inv);
                default: return v;
            }
        }
    }
}
