// Stand-in for the NuGet package Microsoft.EntityFrameworkCore.SqlServer: the EF Core services that make SQLite take what the
// SQL Server provider would (shared/DESIGN.md). This file is tied to EF's SQLite internals: those of EF Core 8, and of EF Core 5
// (the netstandard2.1 target, symbol EFCORE5) where they differ.
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Query;
using Microsoft.EntityFrameworkCore.Query.SqlExpressions;
using Microsoft.EntityFrameworkCore.Sqlite.Query.Internal;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Microsoft.EntityFrameworkCore.SqlServerStandIn;

public static class SqliteServices
{
    public static DbContextOptionsBuilder Apply(DbContextOptionsBuilder o) => o
        .ReplaceService<IMigrationsSqlGenerator, SqlServerOnSqliteMigrationsSqlGenerator>()
        .ReplaceService<IModelCustomizer, SqlServerOnSqliteModelCustomizer>()
        .ReplaceService<IMethodCallTranslatorProvider, SqlServerOnSqliteMethodCallTranslatorProvider>();

    // SaveChanges' own SQL is left as EF wrote it for SQLite. EF Core 5 does not tell a command's source: there every command
    // is rewritten (SaveChanges' SQL has none of the T-SQL forms that TSql rewrites).
#if EFCORE5
    public static bool FromSaveChanges(CommandEventData e) => false;
#else
    public static bool FromSaveChanges(CommandEventData e) => e.CommandSource == CommandSource.SaveChanges;
#endif
}

// SQL Server migrations on SQLite: store types -> SQLite types, SqlServer:Identity -> INTEGER PRIMARY KEY AUTOINCREMENT,
// text COLLATE NOCASE (SQL Server's default collation is case-insensitive). SQLite's table rebuilds (AlterColumn, DropColumn,
// RenameColumn...) reach the same ColumnDefinition with the types of the migration's target model.
public class SqlServerOnSqliteMigrationsSqlGenerator(MigrationsSqlGeneratorDependencies d, IRelationalAnnotationProvider a)
    : SqliteMigrationsSqlGenerator(d, a)
{
    protected override void ColumnDefinition(string? schema, string table, string name, ColumnOperation op, IModel? model,
        MigrationCommandListBuilder builder)
    {
        var type = op.ColumnType ?? GetColumnType(schema, table, name, op, model) ?? "";
        op.ColumnType = StoreType(type);
        if (op.Collation == null && (op.ClrType == typeof(string) || type.Contains("char", StringComparison.OrdinalIgnoreCase)))
            op.Collation = "NOCASE";
        if (op["SqlServer:Identity"] != null && op["Sqlite:Autoincrement"] == null) op.AddAnnotation("Sqlite:Autoincrement", true);
        base.ColumnDefinition(schema, table, name, op, model, builder);
    }

    public static string StoreType(string sqlServerType) => Regex.Replace(sqlServerType.ToLowerInvariant(), @"\(.*\)|\s+", "") switch
    {
        "int" or "bigint" or "smallint" or "tinyint" or "bit" or "integer" => "INTEGER",
        "decimal" or "numeric" or "money" or "smallmoney" or "float" or "real" => "REAL", // see the model customizer
        "varbinary" or "binary" or "image" or "rowversion" or "timestamp" or "blob" => "BLOB",
        _ => "TEXT",
    };
}

// EF 8 on SQLite refuses Sum/Min/Max/Average/OrderBy on decimal (stored as TEXT): decimals are stored as REAL and read back
// rounded to the property's scale (18,2 -> 2.50), about 15 significant digits.
public class SqlServerOnSqliteModelCustomizer(ModelCustomizerDependencies d) : RelationalModelCustomizer(d)
{
    public override void Customize(ModelBuilder modelBuilder, DbContext context)
    {
        base.Customize(modelBuilder, context);
        foreach (var p in modelBuilder.Model.GetEntityTypes().SelectMany(e => e.GetDeclaredProperties()))
            if ((Nullable.GetUnderlyingType(p.ClrType) ?? p.ClrType) == typeof(decimal) && p.GetValueConverter() == null && p.GetProviderClrType() == null)
            {
                var scale = (byte)(p.GetScale() ?? 2);
                var zero = new decimal(0, 0, 0, false, scale); // adding 0.00 sets the scale
                p.SetValueConverter(new ValueConverter<decimal, double>(v => (double)v, x => decimal.Round((decimal)x, scale) + zero));
            }
    }
}

// string.Contains -> instr(upper(x), upper(p)) > 0, since instr ignores COLLATE NOCASE. ASCII case folding only.
public class SqlServerOnSqliteMethodCallTranslatorProvider : SqliteMethodCallTranslatorProvider
{
    public SqlServerOnSqliteMethodCallTranslatorProvider(RelationalMethodCallTranslatorProviderDependencies d) : base(d)
        => AddTranslators(new[] { new Contains(d.SqlExpressionFactory) });

    private sealed class Contains(ISqlExpressionFactory f) : IMethodCallTranslator
    {
        private static readonly MethodInfo M = typeof(string).GetMethod(nameof(string.Contains), new[] { typeof(string) })!;

        public SqlExpression? Translate(SqlExpression? instance, MethodInfo method, IReadOnlyList<SqlExpression> args,
            IDiagnosticsLogger<DbLoggerCategory.Query> logger)
        {
            if (instance == null || !M.Equals(method)) return null;
            var tm = Query.ExpressionExtensions.InferTypeMapping(instance, args[0]);
            SqlExpression Up(SqlExpression e) => f.Function("upper", new[] { f.ApplyTypeMapping(e, tm) }, true, new[] { true }, typeof(string), tm);
            return f.GreaterThan(f.Function("instr", new[] { Up(instance), Up(args[0]) }, true, new[] { true, true }, typeof(int)), f.Constant(0));
        }
    }
}
