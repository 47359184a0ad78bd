// Stand-in for the NuGet package Microsoft.EntityFrameworkCore.SqlServer (and Microsoft.Data.SqlClient's SqlParameter and
// SqlException): hands the work to EF Core's SQLite provider, a file database (shared/DESIGN.md). Only the members the code calls.
using System.Data.Common;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.SqlServerStandIn;

namespace Microsoft.EntityFrameworkCore
{
    public static class SqlServerDbContextOptionsExtensions
    {
        public static DbContextOptionsBuilder UseSqlServer(this DbContextOptionsBuilder optionsBuilder, string? connectionString,
            Action<SqlServerDbContextOptionsBuilder>? sqlServerOptionsAction = null)
        {
            optionsBuilder.UseSqlite(ToSqliteConnectionString(connectionString));
            sqlServerOptionsAction?.Invoke(new SqlServerDbContextOptionsBuilder(optionsBuilder));
            return SqliteServices.Apply(optionsBuilder).AddInterceptors(TSqlInterceptor.Instance, SqliteLockingInterceptor.Instance, SqliteDeferredTransactionInterceptor.Instance);
        }

        public static DbContextOptionsBuilder<TContext> UseSqlServer<TContext>(this DbContextOptionsBuilder<TContext> optionsBuilder,
            string? connectionString, Action<SqlServerDbContextOptionsBuilder>? sqlServerOptionsAction = null) where TContext : DbContext
            => (DbContextOptionsBuilder<TContext>)UseSqlServer((DbContextOptionsBuilder)optionsBuilder, connectionString, sqlServerOptionsAction);

        // "Database=NAME" / "Initial Catalog=NAME" -> the file NAME.db in the server's data folder (SQLSERVER_DATA_DIR,
        // else ~/.local/share/SqlServerStandIn), so that every program reaches the same database wherever it starts,
        // as with a server; a NAME that is a path is kept. Without them a "Data Source=FILE" (SQLite form) is kept.
        internal static string ToSqliteConnectionString(string? connectionString)
        {
            var b = new DbConnectionStringBuilder { ConnectionString = connectionString ?? "" };
            var name = (b.TryGetValue("Database", out var d) ? d : b.TryGetValue("Initial Catalog", out var c) ? c : null) as string;
            if (string.IsNullOrWhiteSpace(name))
                return new SqliteConnectionStringBuilder { DataSource = (b.TryGetValue("Data Source", out var s) ? s as string : null) ?? "" }.ToString();
            if (!name.EndsWith(".db", StringComparison.OrdinalIgnoreCase)) name += ".db";
            var folder = Environment.GetEnvironmentVariable("SQLSERVER_DATA_DIR") is { Length: > 0 } dir ? dir
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SqlServerStandIn");
            if (Path.GetFileName(name) == name) Directory.CreateDirectory(folder);
            return new SqliteConnectionStringBuilder { DataSource = Path.GetFullPath(name, folder) }.ToString();
        }
    }

    // Called by the Designer and model snapshot files that `dotnet ef migrations add` writes for SQL Server.
    public static class SqlServerModelBuilderExtensions
    {
        public static ModelBuilder UseIdentityColumns(this ModelBuilder modelBuilder, long seed = 1, int increment = 1) => modelBuilder;
    }

    public static class SqlServerPropertyBuilderExtensions
    {
        public static PropertyBuilder UseIdentityColumn(this PropertyBuilder propertyBuilder, long seed = 1, int increment = 1)
            => propertyBuilder.ValueGeneratedOnAdd();

        public static PropertyBuilder<TProperty> UseIdentityColumn<TProperty>(this PropertyBuilder<TProperty> propertyBuilder,
            long seed = 1, int increment = 1) => propertyBuilder.ValueGeneratedOnAdd();
    }
}

namespace Microsoft.EntityFrameworkCore.Metadata
{
    public enum SqlServerValueGenerationStrategy { None, SequenceHiLo, IdentityColumn, Sequence }
}

namespace Microsoft.EntityFrameworkCore.Infrastructure
{
    // MigrationsAssembly, CommandTimeout, MaxBatchSize... come from the relational base (on the SQLite options extension).
    public class SqlServerDbContextOptionsBuilder(DbContextOptionsBuilder optionsBuilder)
        : RelationalDbContextOptionsBuilder<SqlServerDbContextOptionsBuilder, Sqlite.Infrastructure.Internal.SqliteOptionsExtension>(optionsBuilder);
}

namespace Microsoft.Data.SqlClient
{
    // SqliteParameter is not sealed, so SQLite commands take it as their own.
    public class SqlParameter : SqliteParameter
    {
        public SqlParameter() { }
        public SqlParameter(string parameterName, object? value) : base(parameterName, value) { }
    }

    // Thrown in place of a SqliteException, with the SQL Server error number.
    public sealed class SqlException : DbException
    {
        private SqlException(string message, Exception inner, int number) : base(message, inner) => Number = number;
        public int Number { get; }

        internal static SqlException From(SqliteException e) => new(e.Message, e, e.SqliteExtendedErrorCode switch
        {
            2067 => 2601, // unique index
            1555 => 2627, // primary key
            787 => 547,   // foreign key
            1299 => 515,  // NOT NULL
            _ => e.Message.Contains("no such table") ? 208 : e.Message.Contains("no such column") ? 207 : 50000,
        });

        internal static SqlException Procedure(string message, int number) => new(message, new InvalidOperationException(message), number);
    }
}
