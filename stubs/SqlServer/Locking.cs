// Stand-in for SQL Server's locking (shared/DESIGN.md): SQL Server locks rows, so two connections of one request (a
// context in a transaction and UserManager's own) can both write; SQLite locks the whole file. So the files are kept in
// WAL mode (readers never block the writer) and transactions start deferred, taking the write lock at their first
// write; only a Serializable one takes it at BEGIN, as SQL Server's range locks keep other writers out until commit.
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Microsoft.EntityFrameworkCore.SqlServerStandIn;

// Two interceptors, as EF Core 5's interceptor interfaces have no default members (their base classes have).
public sealed class SqliteLockingInterceptor : DbConnectionInterceptor
{
    public static readonly SqliteLockingInterceptor Instance = new();

    public override void ConnectionOpened(DbConnection connection, ConnectionEndEventData eventData) => UseWal(connection);

    public override Task ConnectionOpenedAsync(DbConnection connection, ConnectionEndEventData eventData, CancellationToken cancellationToken = default)
    {
        UseWal(connection);
        return Task.CompletedTask;
    }

    private static void UseWal(DbConnection connection)
    {
        // EF opens a read-only connection to see whether the file exists; WAL is set on the next writable one.
        if (connection is SqliteConnection && new SqliteConnectionStringBuilder(connection.ConnectionString).Mode == SqliteOpenMode.ReadOnly) return;
        using var command = connection.CreateCommand();
        command.CommandText = "PRAGMA journal_mode=WAL;";
        command.ExecuteNonQuery();
    }
}

public sealed class SqliteDeferredTransactionInterceptor : DbTransactionInterceptor
{
    public static readonly SqliteDeferredTransactionInterceptor Instance = new();

    public override InterceptionResult<DbTransaction> TransactionStarting(DbConnection connection, TransactionStartingEventData eventData,
        InterceptionResult<DbTransaction> result) => Begin(connection, eventData, result);

    public override ValueTask<InterceptionResult<DbTransaction>> TransactionStartingAsync(DbConnection connection, TransactionStartingEventData eventData,
        InterceptionResult<DbTransaction> result, CancellationToken cancellationToken = default) => new(Begin(connection, eventData, result));

    private static InterceptionResult<DbTransaction> Begin(DbConnection connection, TransactionStartingEventData eventData,
        InterceptionResult<DbTransaction> result) =>
        eventData.IsolationLevel == IsolationLevel.Serializable || connection is not SqliteConnection sqlite ? result
            : InterceptionResult<DbTransaction>.SuppressWithResult(sqlite.BeginTransaction(deferred: true));
}
