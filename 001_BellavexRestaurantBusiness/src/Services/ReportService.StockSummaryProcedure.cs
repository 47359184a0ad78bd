/*
 * Runs a stored procedure through the EF Core context to fetch stock summary rows for one
 * organization and filter, and returns them as a success result.
 */
using System.Net.Http.Headers;
using System.Security.Cryptography;
using AutoBogus;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Bellavex.Restaurant.Business.Extentions;
using Bellavex.Restaurant.Business.ForCalculations;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Helpers.Constants;
using Bellavex.Restaurant.Business.Implements;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Validators;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Support;

namespace Bellavex.Restaurant.Business.Services;

public partial class ReportService
{
    /// <summary>
    /// Requires filter.StartDate and filter.EndDate to have values, since reading Value on a null
    /// one throws InvalidOperationException before any query is sent.
    /// </summary>
    public async Task<ServiceResult<object>> GetStockSummary(int organizationId,
        StockSummaryFilterDto filter)
    {
       
        // The four values bind by position to @p0 through @p3 as strings, and the dates use the
        // current culture's short date format.
        var list = await _db.Database
            .SqlQueryRaw<StockSummaryQueryData>(
                sql: "EXEC dbo.istekListele @p0, @p1, @p2, @p3",
                parameters: new[]
                {
                    organizationId.ToString(),
                    GetKitchenFilter(filter).ToString(),
                    filter.StartDate.Value.ToString("d"),
                    filter.EndDate.Value.ToString("d"),
                })
            .ToListAsync();

        // ToListAsync has already loaded every row, so an empty procedure result is returned as an
        // empty list, not null.
        return ServiceResultSuccess(list);
    }
}
