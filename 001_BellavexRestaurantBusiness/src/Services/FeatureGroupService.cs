/*
 * Manages feature groups that belong to an organization: listing, reading, creating, updating,
 * patching, reordering and soft-deleting them. The three list methods share one pipeline: a
 * no-tracking query filtered by the deleted flag and, when organizationId is positive, by
 * organization, then the query schema's filter and one of its projections, then either pagination
 * or a full load sorted by DisplayOrder. Create and update run inside a transaction and write the
 * feature links through FeatureGroupFeatureService on the same context, then reload the result
 * through GetAsync. Every public method opens and disposes its own context from the factory.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Serilog;
using Bellavex.Restaurant.Business.Common.Dto.Predicate;
using Bellavex.Restaurant.Business.Config;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Result;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Services;

public class FeatureGroupService
{
    private readonly ValidatorManager _validator;
    private readonly FeatureGroupQuery _querySchema;
    /// <summary>
    /// Each method creates its own short-lived context from this factory, so no tracked state is
    /// shared between calls.
    /// </summary>
    private readonly DbContextFactory _factory;
    /// <summary>
    /// Supplies the organization's record configuration, whose RecordScopeId is stamped on each new
    /// feature group.
    /// </summary>
    private readonly OrganizationBehaviorManagement _management;
    private readonly AppConfig _config;
    /// <summary>
    /// Writes the links between a feature group and its features; callers pass their own context so
    /// these writes join the open transaction.
    /// </summary>
    private readonly FeatureGroupFeatureService _featureGroupFeatureService;

    public FeatureGroupService(DbContextFactory factory, FeatureGroupQuery querySchema, ValidatorManager validator, OrganizationBehaviorManagement management, FeatureGroupFeatureService featureGroupFeatureService, AppConfig config)
    {
        _featureGroupFeatureService = featureGroupFeatureService;
        _factory = factory;
        _querySchema = querySchema;
        _management = management;
        _validator = validator;
        _config = config;
    }


    /// <summary>
    /// Returns full detail projections. An organizationId of 0 skips the organization filter, so
    /// groups of every organization are returned.
    /// </summary>
    public async Task<ServiceResult<List<FeatureGroupDetailDto>>> GetAllDetailAsync(FeatureGroupGetAllParams prm, int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        var result = new ServiceResult<List<FeatureGroupDetailDto>>();
        await using var context = this._factory.CreateDbContext();

        var query = context.FeatureGroups
            .Where(x => x.Deleted == prm.Deleted)
            .WhereIf(organizationId > 0, x => x.OrganizationId == organizationId)
            .AsQueryable().AsNoTracking();
        query = _querySchema.Filter(query, prm);
        var queryResult = _querySchema.SelectDetail(query, organizationId);
        // The paginated path returns early, so it skips the empty-result check and the in-memory
        // DisplayOrder sort; its order is whatever GetAllPaginedAsync applies.
        if (prm.Pagination)
            return result.LoadFromPaginationResult(await context.GetAllPaginedAsync(queryResult, prm));

        result.Data = await queryResult.ToListAsync();
        ProcessCheckManager.CheckGetAllError(result.Data);
        // Sorting happens in memory after the projection is loaded, so it works on the DTO's
        // DisplayOrder rather than in SQL.
        result.Data = result.Data.OrderBy(x => x.DisplayOrder).ToList();
        return result;
    }
    
    /// <summary>
    /// Same pipeline as GetAllDetailAsync, but projected to key/value pairs.
    /// </summary>
    public async Task<ServiceResult<List<FeatureGroupKeyValueDto>>> GetAllKeyValueAsync(FeatureGroupGetAllParams prm, int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        await using var context = this._factory.CreateDbContext();
        var result = new ServiceResult<List<FeatureGroupKeyValueDto>>();
        var query = context.FeatureGroups
            .Where(x => x.Deleted == prm.Deleted)
            .WhereIf(organizationId > 0, x => x.OrganizationId == organizationId)
            .AsQueryable().AsNoTracking();
        query = _querySchema.Filter(query, prm);
        var queryResult = _querySchema.SelectKeyValue(query, organizationId);
        if (prm.Pagination)
            return result.LoadFromPaginationResult(await context.GetAllPaginedAsync(queryResult, prm));

        result.Data = await queryResult.ToListAsync();
        ProcessCheckManager.CheckGetAllError(result.Data);
        result.Data = result.Data.OrderBy(x => x.DisplayOrder).ToList();
        return result;
    }
    
    /// <summary>
    /// Same pipeline as GetAllDetailAsync, but projected to the summary DTO.
    /// </summary>
    public async Task<ServiceResult<List<FeatureGroupDto>>> GetAllSummaryAsync(FeatureGroupGetAllParams prm, int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        await using var context = this._factory.CreateDbContext();
        var result = new ServiceResult<List<FeatureGroupDto>>();
        var query = context.FeatureGroups
            .Where(x => x.Deleted == prm.Deleted)
            .WhereIf(organizationId > 0, x => x.OrganizationId == organizationId)
            .AsQueryable().AsNoTracking();
        query = _querySchema.Filter(query, prm);
        var queryResult = _querySchema.SelectSummary(query, organizationId);
        if (prm.Pagination)
            return result.LoadFromPaginationResult(await context.GetAllPaginedAsync(queryResult, prm));

        result.Data = await queryResult.ToListAsync();
        ProcessCheckManager.CheckGetAllError(result.Data);
        result.Data = result.Data.OrderBy(x => x.DisplayOrder).ToList();
        return result;
    }

    /// <summary>
    /// Fetches one non-deleted group by id, scoped to the organization when organizationId is
    /// positive. A soft-deleted group is treated the same as a missing one.
    /// </summary>
    public async Task<ServiceResult<FeatureGroupDetailDto>> GetAsync(int id, int organizationId = 0, FeatureGroupGetParams prm = null)
    {
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        await using var context = this._factory.CreateDbContext();
        var result = new ServiceResult<FeatureGroupDetailDto>();
        var query = context.FeatureGroups.Where(x => x.Deleted == false && x.Id == id)
            .WhereIf(organizationId > 0, x => x.OrganizationId == organizationId)
            .AsNoTracking();
        var queryResult = _querySchema.SelectDetail(query, organizationId);
        result.Data = await queryResult.FirstOrDefaultAsync();
        ProcessCheckManager.CheckGetError(result.Data);

        return result;
    }

    /// <summary>
    /// Wraps AddActionAsync in a transaction so the insert, the MainId update and the feature links
    /// are committed together or rolled back together.
    /// </summary>
    public async Task<ServiceResult<FeatureGroupDetailDto>> AddAsync(FeatureGroupCreateDto data, int organizationId = 0)
    {
        await using var context = this._factory.CreateDbContext();
        var transactionWrapper = context.BeginTransactionWrapper();
        ServiceResult<FeatureGroup> result;
        try
        {
            result = await AddActionAsync(data, organizationId, context);
            await transactionWrapper.CommitAsync();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "Error in FeatureGroupService.AddAsync");
            await transactionWrapper.RollbackAsync();
            // Rethrowing keeps the original exception and stack for the caller after the rollback.
            throw;
        }
        // Reloads through GetAsync, which opens a fresh context, so the caller gets the detail
        // projection of the committed row rather than the raw entity.
        return await this.GetAsync(result.Data.Id, organizationId);
    }

    /// <summary>
    /// Requires a caller-supplied context, which lets it run inside another method's transaction.
    /// systemDefinedDefault is copied onto the new group unchanged.
    /// </summary>
    public async Task<ServiceResult<FeatureGroup>> AddActionAsync(FeatureGroupCreateDto data, int organizationId = 0, PrisarelContext context = null, bool? systemDefinedDefault = default(bool?)
    )
    {
        ProcessCheckManager.CheckContextError(context);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        var result = new ServiceResult<FeatureGroup>();
        var recordConfigurationResult = await _management.RecordConfigurationAsync(organizationId: organizationId);
        ProcessCheckManager.CheckValidation(_validator.Validate<FeatureGroupCreateValidator>(data));
        var featureGroup = new FeatureGroup
        {
            MaxSelectCount = data.MultipleSelect == true && data.MaxSelectCount < 2 ? 2 :
                data.MultipleSelect == false ? 1 : data.MaxSelectCount,
            MaxElementSelectCount = data.MaxElementSelectCount > 1 ? data.MaxElementSelectCount : 1,
            Name = data.Name,
            LanguageId = AppConfig.SystemLanguageId,
            MultipleSelect = data.MultipleSelect,
            Active = data.Active,
            Deleted = false,
            CreateDate = DateTime.Now,
            UpdateDate = DateTime.Now,
            RecordScopeId = recordConfigurationResult.RecordScopeId,
            Clone = false,
            SystemDefinedDefault = systemDefinedDefault,
            OrganizationId = organizationId
        };
        result.Data = await context.AddAsyncExt(featureGroup);
        ProcessCheckManager.CheckSaveError(result.Data);
        // MainId is copied from Id only after the first save has produced the Id, which is why a
        // second update follows the insert.
        featureGroup.MainId = featureGroup.Id;
        featureGroup.DisplayOrder = featureGroup.DisplayOrder;
        result.Data = await context.UpdateAsyncExt(featureGroup);
        ProcessCheckManager.CheckSaveError(result.Data);
        
        // A null or empty FeatureIds array skips the link step, so the group is created with no
        // features.
        if (data.FeatureIds?.Length > 0)
            ProcessCheckManager.CheckSaveError(await _featureGroupFeatureService.FeatureGroupAddAsync(
                featureGroup.Id, data.FeatureIds, context));

        result.Data = featureGroup;

        return result;
    }
    
    /// <summary>
    /// Reorders groups by setting each listed item's DisplayOrder. Every row is loaded and changed
    /// before the single range update, so a failure on any item throws before anything is written.
    /// The lookup is by id only, with no organization filter.
    /// </summary>
    public async Task PatchOrderDisplay(OrderDisplayPatchDto data)
    {
        await using var context = this._factory.CreateDbContext();
        var items = new List<FeatureGroup>();
        foreach (var item in data.Items)
        {
            var query = context.FeatureGroups.Where(x => x.Id == item.ItemId).FirstOrDefaultAsync();
            var result = await query;
            ProcessCheckManager.CheckGetError(result, default(ErrorTypeEnum));
            result.DisplayOrder = item.OrderDisplay;
            items.Add(result);
        }

        await context.UpdateRangeAsyncExt(items);
    }

    /// <summary>
    /// Replaces the editable fields and the feature links of one group inside a transaction, then
    /// returns the reloaded detail projection.
    /// </summary>
    public async Task<ServiceResult<FeatureGroupDetailDto>> UpdateAsync(int id, FeatureGroupUpdateDto data,
        int organizationId = 0)
    {
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = this._factory.CreateDbContext();
        var transactionWrapper = context.BeginTransactionWrapper();
        var result = new ServiceResult<FeatureGroup>();
        try
        {
            ProcessCheckManager.CheckValidation(_validator.Validate<FeatureGroupUpdateValidator>(data));
            var featureGroup = await context.GetAsync<FeatureGroup>(id);
            // A group that belongs to another organization is turned into null, so it fails the
            // same not-found check as a missing id.
            if (featureGroup != null && organizationId > 0 && featureGroup.OrganizationId != organizationId)
                featureGroup = null;
            ProcessCheckManager.CheckGetError(featureGroup);
            // Same selection-limit rules as on create: true with 1 becomes 2, false becomes 1.
            featureGroup.MaxSelectCount = data.MultipleSelect == true && data.MaxSelectCount < 2 ? 2 :data.MultipleSelect == false ? 1 : data.MaxSelectCount;
            featureGroup.MaxElementSelectCount = data.MaxElementSelectCount > 1 ? data.MaxElementSelectCount : 1;
            featureGroup.Name = data.Name;
            featureGroup.LanguageId = data.LanguageId;
            featureGroup.Active = data.Active;
            featureGroup.MultipleSelect = data.MultipleSelect;
            featureGroup.UpdateDate = DateTime.Now;
            result.Data = await context.UpdateAndLogChangesAsync(featureGroup);
            ProcessCheckManager.CheckUpdateError(result.Data);
            // FeatureIds is passed on even when null or empty, so what happens to existing links
            // in that case is up to FeatureGroupFeatureService.
            ProcessCheckManager.CheckUpdateError(await _featureGroupFeatureService.FeatureGroupUpdateAsync(featureGroup.Id, data.FeatureIds, context));
            await transactionWrapper.CommitAsync();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "Error in FeatureGroupService.UpdateAsync");
            await transactionWrapper.RollbackAsync();
            throw;
        }

        return await this.GetAsync(result.Data.Id, organizationId);
    }

    /// <summary>
    /// Applies only the flags that are supplied; a null Deleted or Active leaves that field
    /// unchanged. The entity is loaded with tracking and saved without a transaction, and the raw
    /// entity is returned.
    /// </summary>
    public async Task<ServiceResult<FeatureGroup>> PatchAsync(int id, FeatureGroupPatchParams prm, int organizationId)
    {
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        await using var context = this._factory.CreateDbContext();
        var result = new ServiceResult<FeatureGroup>();
        var entity = await context.GetAsync<FeatureGroup>(id, isTracking: true);
        // The ownership check matches UpdateAsync: a group from another organization is reported
        // as not found.
        if (entity != null && organizationId > 0 && entity.OrganizationId != organizationId)
            entity = null;
        ProcessCheckManager.CheckGetError(entity);
        
        if (prm.Deleted.HasValue)
            entity.Deleted = prm.Deleted.Value;

        if (prm.Active.HasValue)
            entity.Active = prm.Active.Value;
        
        result.Data = await context.UpdateAndLogChangesAsync(entity);
        ProcessCheckManager.CheckUpdateError(result.Data);

        return result;
    }

    /// <summary>
    /// Soft-deletes one group through SoftDeleteAndLogChangesAsync. Unlike the other methods, the
    /// organization filter here always applies, so organizationId 0 only matches groups whose
    /// OrganizationId is 0.
    /// </summary>
    public async Task<ServiceResult<FeatureGroup>> DeleteAsync(int id, int organizationId)
    {
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = this._factory.CreateDbContext();
        var result = new ServiceResult<FeatureGroup>();

        var entity = await context.FeatureGroups
            .FirstOrDefaultAsync(x => x.Id == id && x.OrganizationId == organizationId);
        ProcessCheckManager.CheckGetError(entity);
        ProcessCheckManager.CheckDeleteError(await context.SoftDeleteAndLogChangesAsync(entity));

        // The returned result carries no Data; success is signalled by the absence of an
        // exception.
        return result;
    }
}
