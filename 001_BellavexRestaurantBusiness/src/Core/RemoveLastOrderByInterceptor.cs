/*
 * An EF Core command interceptor for async reader commands: when the SQL contains the
 * RemoveOrderBy tag text and an ORDER BY, it cuts the statement at its last ORDER BY and appends a
 * semicolon. Other commands pass through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Bellavex.Restaurant.Business.Core;

public class RemoveLastOrderByInterceptor : DbCommandInterceptor
{
    public const string QueryTag = "RemoveOrderBy";
    public override ValueTask<InterceptionResult<DbDataReader>> ReaderExecutingAsync(DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result, CancellationToken cancellationToken = new CancellationToken())
    {
        try
        {
            if (command.CommandText.Contains(QueryTag) && command.CommandText.Contains("ORDER BY"))
            {
                // Example: "SELECT ... ORDER BY A ... ORDER BY B" becomes "SELECT ... ORDER BY A
                // ... ;". Everything after the last match is dropped, not only the clause itself.
                int index = command.CommandText.LastIndexOf("ORDER BY", StringComparison.Ordinal);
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
