/*
 * Changes asynchronous reader commands whose SQL contains QueryTag and an ORDER BY: it cuts
 * everything from the last ORDER BY to the end and closes the statement with a semicolon.
 * Synchronous reader calls are not overridden here.
 */
using Microsoft.EntityFrameworkCore.Diagnostics;
using System.Data.Common;
using System.Threading.Tasks;
using System.Threading;
using System;

namespace Bellavex.Restaurant.Data;

public class RemoveLastOrderByInterceptor : DbCommandInterceptor
{
    public const string QueryTag = "RemoveOrderBy";

    public override ValueTask<InterceptionResult<DbDataReader>> ReaderExecutingAsync(DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result, CancellationToken cancellationToken = default)
    {
        try
        {
            if (command.CommandText.Contains(QueryTag) && command.CommandText.Contains("ORDER BY"))
            {
                // Example: "-- RemoveOrderBy SELECT ... ORDER BY [x].[Id] OFFSET 0 ROWS" becomes
                // "-- RemoveOrderBy SELECT ... ;", so anything after the clause, such as
                // OFFSET/FETCH, is dropped too.
                var index = command.CommandText.LastIndexOf("ORDER BY", StringComparison.Ordinal);
                command.CommandText = command.CommandText.Remove(index);
                command.CommandText += ";";
            }
        }
        catch (Exception)
        {
            throw;
        }

        return base.ReaderExecutingAsync(command, eventData, result, cancellationToken);
    }
}
