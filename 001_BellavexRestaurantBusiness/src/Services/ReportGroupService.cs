/*
 * Provides organization-scoped listing, lookup, creation, renaming, deleted-flag patching and soft
 * deletion of report groups, with every method opening its own context from the factory. Reads
 * filter by organization and project through the query schema into DTOs. Writes validate input and
 * reject a name already used in the same organization. Add and update run inside a transaction
 * wrapper that is rolled back, and the exception rethrown, on any failure. After either commits,
 * the caller receives a fresh GetAsync read rather than the saved entity.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services;

public class ReportGroupService
{
    private readonly DbContextFactory _factory;
    private readonly ReportGroupQuery  _querySchema;
    private readonly ValidatorManager  _validator;

    public ReportGroupService(DbContextFactory factory, ReportGroupQuery querySchema, ValidatorManager validator)
    {
        _factory = factory;
        _querySchema = querySchema;
        _validator  = validator;
    }

    public async Task<ServiceResult<List<ReportGroupDto>>> GetAllSummaryAsync(ReportGroupGetAllParams prm, int organizationId)
    {
        await using var context = _factory.CreateDbContext();

        ServiceResult<List<ReportGroupDto>> result = new();

        // Each optional filter applies only when its parameter is set. With prm null, both WhereIf
        // conditions are false, so only the organization filter remains and deleted and live
        // groups are returned alike. Search is a substring match on Name.
        var dataset = context.ReportGroups.WhereIf(prm?.Deleted is not null, x => x.Deleted == prm!.Deleted).WhereIf(!string.IsNullOrWhiteSpace(prm?.Search), x => x.Name.Contains(prm!.Search!)).Where(x => x.OrganizationId == organizationId);

        result.Data = await _querySchema.SelectSummary(dataset).ToListAsync();

        ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.ReportGroupNotFound);

        return result;
    }

    public async Task<ServiceResult<ReportGroupDto>> GetAsync(int organizationId, int id)
    {
        ProcessCheckManager.CheckIdError(id);

        await using var context = _factory.CreateDbContext();

        var result = new ServiceResult<ReportGroupDto>();

        var dataset = context.ReportGroups.Where(x => x.Id == id)
                                          .Where(x => x.OrganizationId == organizationId);

        // Uses the same SelectSummary projection as the list path, so single and list results
        // share one DTO shape. An id belonging to another organization yields null, the same as a
        // missing id.
        var projectedQuery = _querySchema.SelectSummary(dataset);

        result.Data = await projectedQuery.FirstOrDefaultAsync();

        ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.ReportGroupNotFound);

        return result;
    }

    public async Task<ServiceResult<ReportGroupDto>> AddAsync(int organizationId, ReportGroupCreateDto data)
    {
        await using var context = _factory.CreateDbContext();

        var transactionWrapper = context.BeginTransactionWrapper();

        try
        {
            // _Add saves through this context so its insert belongs to the open transaction.
            // GetAsync opens a separate context, so the re-read is done only after commit.
            var result = await _Add(organizationId, data, context);

            await transactionWrapper.CommitAsync();

            return await GetAsync(organizationId, result.Data.Id);
        }
        catch
        {
            await transactionWrapper.RollbackAsync();

            throw;
        }
    }

    /// <summary>
    /// The context parameter defaults to null, but CheckContextError runs first, so a caller is
    /// expected to pass the transactional context.
    /// </summary>
    private async Task<ServiceResult<ReportGroup>> _Add(int organizationId, ReportGroupCreateDto data, PrisarelContext context = null)
    {
        ProcessCheckManager.CheckContextError(context);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        ServiceResult<ReportGroup> result = new ServiceResult<ReportGroup>();

        var reportGroup = new ReportGroup();

        ProcessCheckManager.CheckValidation(_validator.Validate<ReportGroupCreateValidator>(data));


        // The duplicate-name check opens its own context and so runs outside the caller's
        // transaction.
        await CheckNameAlreadyAsync(data.Name, organizationId);

        reportGroup.Name = data.Name;
        reportGroup.Deleted = false;

        reportGroup.OrganizationId = organizationId;

        result.Data = await context.AddAsyncExt(reportGroup);

        ProcessCheckManager.CheckSaveError(result.Data);
        
        // result.Data is set back to the local entity after the save check, because AddAsync reads
        // its Id to re-fetch the group.
        result.Data = reportGroup;
        return result;
    }

    /// <summary>
    /// Both sides are lowercased, so "Lunch" and "lunch" collide. An id of 0 (add) excludes
    /// nothing, while a nonzero id (update) skips that row, so keeping a group's own name passes.
    /// Groups with Deleted set still count, since no Deleted filter is applied.
    /// </summary>
    private async Task CheckNameAlreadyAsync(string name, int organizationId = 0, int id = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = _factory.CreateDbContext();

        if (await context.ReportGroups.Where(x => id == 0 || x.Id != id).Where(x => x.OrganizationId == organizationId).Where(x => x.Name.ToLower().Equals(name.ToLower())).FirstOrDefaultAsync() is not null)
        {
            ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.NameAlreadyExists);
        }
    }

    public async Task<ServiceResult<ReportGroupDto>> UpdateAsync(int id, int organizationId, ReportGroupUpdateDto data)
    {
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = _factory.CreateDbContext();

        var transactionWrapper = context.BeginTransactionWrapper();

        var result = new ServiceResult<ReportGroup>();

        try
        {
            // The entity is loaded tracked from this context, so setting Name and calling
            // UpdateAsyncExt saves the rename within the transaction.
            var reportGroup = await context.ReportGroups.Where(x => x.Id == id).Where(x => x.OrganizationId == organizationId).FirstOrDefaultAsync();

            ProcessCheckManager.CheckGetError(reportGroup, ErrorTypeEnum.ReportGroupNotFound);

            ProcessCheckManager.CheckValidation(_validator.Validate<ReportGroupUpdateValidator>(data));

            await CheckNameAlreadyAsync(data.Name, organizationId, id);

            reportGroup.Name = data.Name;
            result.Data = await context.UpdateAsyncExt(reportGroup);
            ProcessCheckManager.CheckUpdateError(result.Data);
            await transactionWrapper.CommitAsync();

            return await GetAsync(organizationId, reportGroup.Id);
        }
        catch
        {
            await transactionWrapper.RollbackAsync();

            throw;
        }
    }

    /// <summary>
    /// Runs without a transaction and applies only Deleted, so it can also clear the flag to
    /// restore a group. When prm.Deleted is null, the unchanged entity is still passed to
    /// UpdateAndLogChangesAsync.
    /// </summary>
    public async Task PatchAsync(int id, int organizationId, ReportGroupPatchDto prm)
    {
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = _factory.CreateDbContext();

        var data = await context.ReportGroups.Where(x => x.Id == id).Where(x => x.OrganizationId == organizationId).FirstOrDefaultAsync();

        ProcessCheckManager.CheckGetError(data, ErrorTypeEnum.ReportGroupNotFound);

        if (prm.Deleted != null)
        {
            data.Deleted = prm.Deleted.Value;
        }

        data = await context.UpdateAndLogChangesAsync(data);

        ProcessCheckManager.CheckUpdateError(data);
    }

    public async Task<bool> DeleteAsync(int id, int organizationId)
    {
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = _factory.CreateDbContext();

        // Only groups not yet deleted match, so a second delete of the same id goes to the
        // not-found check instead of being soft-deleted again.
        var projectedQuery = await context.ReportGroups.Where(x=> x.Id == id).Where(x=> x.Deleted == false).Where(x => x.OrganizationId == organizationId).FirstOrDefaultAsync();

        ProcessCheckManager.CheckGetError(projectedQuery, ErrorTypeEnum.ReportGroupNotFound);

        var result = await context.SoftDeleteAsync(projectedQuery);

        ProcessCheckManager.CheckDeleteError(result);

        // Reaching here means every check passed, so true is the only value returned.
        return true;
    }
}
