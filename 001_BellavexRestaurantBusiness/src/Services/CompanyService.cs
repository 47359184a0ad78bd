/*
 * Provides listing, single lookup, creation, renaming and soft deletion of companies. Each public
 * method opens its own database context from the factory and disposes it on return. Reads keep
 * only rows with Deleted false, skip change tracking, and project through the query schema into
 * CompanyDto. Errors reach the caller as exceptions raised by ProcessCheckManager checks, not as
 * fields on the returned result. Create and update both end by calling GetAsync, so callers get
 * the same projected shape as a plain lookup.
 */
using FluentValidation;
using Microsoft.EntityFrameworkCore;
using Serilog;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services;

public class CompanyService
{
    private readonly DbContextFactory _factory;
    private readonly CompanyQuery _querySchema;
    private readonly ValidatorManager _validator;

    public CompanyService(DbContextFactory factory, CompanyQuery querySchema, ValidatorManager validator)
    {
        _factory = factory;
        _querySchema = querySchema;
        _validator = validator;
    }

    public async Task<ServiceResult<List<CompanyDto>>> GetAllSummaryAsync(CompanyGetAllParams prm)
    {
        await using var context = _factory.CreateDbContext();

        var result = new ServiceResult<List<CompanyDto>>();

        // Soft-deleted companies are filtered out here, so they never appear in the list.
        var entities = context.Companies
            .Where(i => i.Deleted == false)
            .AsNoTracking()
            .AsQueryable();

        var query = _querySchema.SelectSummary(entities);

        result.Data = await query.ToListAsync();

        // The fetched list is passed to the check with CompanyNotFound as its error type.
        ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.CompanyNotFound);

        return result;
    }

    public async Task<ServiceResult<CompanyDto>> GetAsync(int id)
    {
        await using var context = _factory.CreateDbContext();

        var result = new ServiceResult<CompanyDto>();

        ProcessCheckManager.CheckIdError(id);

        var entities = context.Companies
            .Where(i => i.Deleted == false && i.Id == id)
            .AsNoTracking()
            .AsQueryable();

        var query = _querySchema.SelectSummary(entities);

        // FirstOrDefaultAsync yields null when no live company has this id, and that null is what
        // the next check receives.
        result.Data = await query.FirstOrDefaultAsync();

        ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.CompanyNotFound);

        return result;
    }

    public async Task<ServiceResult<CompanyDto>> AddAsync(CompanyCreateDto data, bool createCentralOrganization = true)
    {
        await using var context = _factory.CreateDbContext();

        // The insert runs inside this transaction. It is committed before GetAsync, which opens a
        // separate context to read the new row back.
        var dbTrans = context.BeginTransactionWrapper();

        try
        {
            var record = await _AddAsync(data, createCentralOrganization, context);
            await dbTrans.CommitAsync();
            return await GetAsync(record.Id);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "Error in CompanyService.AddAsync");
            // The error is logged first, then the insert is rolled back, and then the original
            // exception is rethrown unchanged.
            await dbTrans.RollbackAsync();
            throw;
        }
    }

    /// <summary>
    /// The context parameter defaults to null, so the first check guards callers that omit it. The
    /// validation check runs before anything is added.
    /// </summary>
    private async Task<Company> _AddAsync(CompanyCreateDto data, bool createCentralOrganization = true,
        PrisarelContext context = null)
    {
        ProcessCheckManager.CheckContextError(context);

        ProcessCheckManager.CheckValidation(_validator.Validate<CompanyCreateValidator>(data));

        // CreateDate and UpdateDate start with the same current time.
        var entity = new Company
        {
            Name = data.Name,
            Deleted = false,
            CreateDate = DateTime.Now,
            UpdateDate = DateTime.Now
        };

        var record = await context.AddAsyncExt(entity);

        ProcessCheckManager.CheckSaveError(record);

        return record;
    }

    public async Task<ServiceResult<CompanyDto>> UpdateAsync(int id, CompanyUpdateDto data)
    {
        ProcessCheckManager.CheckIdError(id);

        await using var context = _factory.CreateDbContext();

        var record = await context.GetAsync<Company>(id);

        ProcessCheckManager.CheckGetError(record, ErrorTypeEnum.CompanyNotFound);

        // The existence check runs before validation, so an unknown id is reported even when the
        // data is also invalid.
        ProcessCheckManager.CheckValidation(_validator.Validate<CompanyUpdateValidator>(data));

        record.Name = data.Name;
        record.UpdateDate = DateTime.Now.ToLocalTime();

        record = await context.UpdateAndLogChangesAsync(record);
        ProcessCheckManager.CheckUpdateError(record);

        return await GetAsync(record.Id);
    }

    public async Task<ProcessResult> DeleteAsync(int id)
    {
        ProcessCheckManager.CheckIdError(id);

        await using var context = _factory.CreateDbContext();

        var result = new ProcessResult();

        long dataCount = await context.CountAsyncExt<Company>();

        // When the total company count is exactly 1, deletion is refused with CompanyIsIndelible
        // before the id is looked up at all.
        if (dataCount == 1)
        {
            ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.CompanyIsIndelible);
        }

        var record = await context.GetAsync<Company>(id);

        ProcessCheckManager.CheckGetError(record, ErrorTypeEnum.CompanyNotFound);

        // The result of SoftDeleteAsync is handed straight to CheckDeleteError.
        ProcessCheckManager.CheckDeleteError(await context.SoftDeleteAsync(record));

        // An empty ProcessResult is returned, and success is signalled only by no check having
        // thrown.
        return result;
    }
}
