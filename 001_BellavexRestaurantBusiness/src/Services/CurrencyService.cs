/*
 * Lists currency units not marked deleted, optionally trimmed to fewer columns. SelectFilter works
 * on the database query and Filters on an already loaded list. Both check the same flags in the
 * same order and act on the first true one: Summary, Name, Code, Number, UnitName, UnitSymbol.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Params;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services;

public class CurrencyService
{
    private readonly DbContextFactory _factory;

    public CurrencyService(DbContextFactory factory)
    {
        _factory = factory;
    }

    public async Task<ServiceResult<List<CurrencyUnit>>> GetAllAsync(CurrencyUnitParams prm)
    {
        var result = new ServiceResult<List<CurrencyUnit>>();

        await using var context = _factory.CreateDbContext();

        // Soft-deleted units are excluded before any projection.
        var query = context.CurrencyUnits.Where(x => !x.Deleted).AsQueryable();

        query = SelectFilter(query, prm);

        result.Data = await query.ToListAsync();

        ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.CurrencyUnitNotFound);

        return result;
    }

    public IQueryable<CurrencyUnit> SelectFilter(IQueryable<CurrencyUnit> query, CurrencyUnitParams prm)
    {
        // Only the first true flag counts: with Name and Code both set, each result holds Id and
        // Name. Projected entities keep default values in their other properties, and with no flag
        // set the full rows come back.
        if (prm.Summary) query = query.Select(x => new CurrencyUnit { Id = x.Id, Name = x.Name, Code = x.Code });
        else if (prm.Name) query = query.Select(x => new CurrencyUnit { Id = x.Id, Name = x.Name });
        else if (prm.Code) query = query.Select(x => new CurrencyUnit { Id = x.Id, Code = x.Code });
        else if (prm.Number) query = query.Select(x => new CurrencyUnit { Id = x.Id, Number = x.Number });
        else if (prm.UnitName) query = query.Select(x => new CurrencyUnit { Id = x.Id, UnitName = x.UnitName });
        else if (prm.UnitSymbol) query = query.Select(x => new CurrencyUnit { Id = x.Id, UnitSymbol = x.UnitSymbol });

        return query;
    }

    /// <summary>
    /// Returns anonymous objects rather than CurrencyUnit, so unselected fields are absent instead
    /// of holding defaults.
    /// </summary>
    public object Filters(List<CurrencyUnit> data, CurrencyUnitParams prm)
    {
        if (prm.Summary) return data.Select(x => new { x.Id, x.Name, x.Code });
        if (prm.Name) return data.Select(x => new { x.Id, x.Name });
        if (prm.Code) return data.Select(x => new { x.Id, x.Code });
        if (prm.Number) return data.Select(x => new { x.Id, x.Number });
        if (prm.UnitName) return data.Select(x => new { x.Id, x.UnitName });
        if (prm.UnitSymbol) return data.Select(x => new { x.Id, x.UnitSymbol });
        // With no flag set, Id and all five data fields are returned.
        return data.Select(x => new { x.Id, x.Name, x.Code, x.Number, x.UnitName, x.UnitSymbol });
    }
}
