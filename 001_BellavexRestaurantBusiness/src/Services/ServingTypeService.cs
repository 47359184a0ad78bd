/*
 * Manages serving-type records that belong to organizations: listing, single reads, create,
 * update, patch, soft delete, and seeding of system-defined entries. Each public method creates
 * its own context from `_factory` and disposes it in `finally`, so no context is shared between
 * calls. Reads build a query, narrow it through `_querySchema` and project it to DTOs. Writes
 * validate the input, check that the name is unique ignoring case, refuse system-defined rows,
 * save, and then call `GetAsync` to return the detail shape. Seeding walks a fixed data set,
 * matched to existing rows by `SystemDefinedKey`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Config;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Result;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Data.Common;
using Bellavex.Restaurant.Data.Common.Interfaces;
using Bellavex.Restaurant.Data.Seed.Source;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services
{
    public class ServingTypeService
    {
        /// <summary>
        /// Supplies `Filter`, `SelectDetail` and `SelectKeyValue`, shared by both list methods and
        /// by `GetAsync`, so a projection change shows up in all of them.
        /// </summary>
        private readonly ServingTypeQuery _querySchema;
        private readonly DbContextFactory _factory;
        /// <summary>
        /// Gives the record scope for new rows in `_AddAsync` and is called with a row's scope
        /// before `UpdateAsync` changes it.
        /// </summary>
        private readonly OrganizationBehaviorManagement _management;
        private readonly ValidatorManager _validator;
        private readonly AppConfig _config;

        public ServingTypeService(ServingTypeQuery querySchema, DbContextFactory factory, OrganizationBehaviorManagement management, ValidatorManager validator, AppConfig config)
        {
            _querySchema = querySchema;
            _factory = factory;
            _management = management;
            _validator = validator;
            _config = config;
        }

        /// <summary>
        /// Lists serving types as detail DTOs, either as one page or as the full list.
        /// </summary>
        public async Task<ServiceResult<List<ServingTypeDetailDto>>> GetAllDetailAsync(ServingTypeGetAllParams prm, int organizationId)
        {
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            var context = _factory.CreateDbContext();
            try
            {
                var result = new ServiceResult<List<ServingTypeDetailDto>>();
                // An `organizationId` of 0 adds no organization filter. `Deleted` must equal
                // `prm.Deleted`, so `Deleted = true` returns only soft-deleted rows. Ordering by
                // `Name` comes before `_querySchema.Filter`.
                var query = context.ServingTypes.Where(x => x.Deleted == prm.Deleted).WhereIf(organizationId > 0, x => x.OrganizationId == organizationId).OrderBy(x => x.Name).AsNoTracking().AsQueryable();
                query = _querySchema.Filter(query, prm);
                var queryToList = _querySchema.SelectDetail(query, organizationId);
                // Only the unpaged branch passes the list to `CheckGetAllError`. The paged branch
                // returns the page as `GetAllPaginedAsync` builds it.
                if (prm.Pagination)
                {
                    var data = await context.GetAllPaginedAsync(queryToList, prm);
                    return result.LoadFromPaginationResult(data);
                }
                else
                {
                    result.Data = await queryToList.ToListAsync();
                    ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.ServingTypeNotFound);
                    return result;
                }
            }
            finally
            {
                await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Same flow as `GetAllDetailAsync`, but projects to key-value DTOs for lookup lists.
        /// </summary>
        public async Task<ServiceResult<List<ServingTypeKeyValueDto>>> GetAllKeyValueAsync(ServingTypeGetAllParams prm, int organizationId)
        {
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            var context = _factory.CreateDbContext();
            try
            {
                var result = new ServiceResult<List<ServingTypeKeyValueDto>>();
                var query = context.ServingTypes.Where(x => x.Deleted == prm.Deleted).WhereIf(organizationId > 0, x => x.OrganizationId == organizationId).OrderBy(x => x.Name).AsNoTracking().AsQueryable();
                query = _querySchema.Filter(query, prm);
                var queryToList = _querySchema.SelectKeyValue(query, organizationId);
                if (prm.Pagination)
                {
                    var data = await context.GetAllPaginedAsync(queryToList, prm);
                    return result.LoadFromPaginationResult(data);
                }
                else
                {
                    result.Data = await queryToList.ToListAsync();
                    ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.ServingTypeNotFound);
                    return result;
                }
            }
            finally
            {
                await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Reads one serving type as a detail DTO. Soft-deleted rows are always excluded here,
        /// whatever the caller's other parameters.
        /// </summary>
        public async Task<ServiceResult<ServingTypeDetailDto>> GetAsync(int id, int organizationId = 0, ServingTypeGetParams prm = default)
        {
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            ProcessCheckManager.CheckIdError(id);
            var context = _factory.CreateDbContext();
            try
            {
                var result = new ServiceResult<ServingTypeDetailDto>();
                // Example: if id 7 exists but `Deleted` is true, `FirstOrDefaultAsync` yields null
                // and `CheckGetError` reports `ServingTypeNotFound`.
                var query = context.ServingTypes.Where(x => !x.Deleted && x.Id == id).WhereIf(organizationId > 0, x => x.OrganizationId == organizationId).AsNoTracking().AsQueryable();
                var query2 = _querySchema.SelectDetail(query, organizationId);
                result.Data = await query2.FirstOrDefaultAsync();
                ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.ServingTypeNotFound);
                return result;
            }
            finally
            {
                await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Raises `NameAlreadyExists` when another row has the same name. A nonzero `id` excludes
        /// that row, so an update can keep its own name.
        /// </summary>
        private async Task CheckNameAlreadyAsync(string name, int organizationId = 0, int id = 0)
        {
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            var context = _factory.CreateDbContext();
            try
            {
                // The comparison lowers both sides, so "Buffet" clashes with an existing "buffet".
                // Soft-deleted rows are not filtered out, so they also count. With
                // `organizationId` 0, rows of every organization are compared.
                if ((await context.ServingTypes.Where(x => id == 0 || x.Id != id).WhereIf(organizationId > 0, x => x.OrganizationId == organizationId).Where(x => x.Name.ToLower().Equals(name.ToLower())).AsNoTracking().FirstOrDefaultAsync()) != null)
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.NameAlreadyExists);
            }
            finally
            {
                await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Creates a serving type inside a transaction, then returns it re-read as a detail DTO.
        /// </summary>
        public async Task<ServiceResult<ServingTypeDetailDto>> AddAsync(ServingTypeCreateDto data, int organizationId, bool systemDefined = false)
        {
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            var context = _factory.CreateDbContext();
            try
            {
                // Covers both the insert and the follow-up update in `_AddAsync`, so a failure in
                // the second write rolls back the first.
                DbContextTransactionWrapper transactionWrapper = context.BeginTransactionWrapper();
                ServiceResult<ServingType> result;
                try
                {
                    result = await _AddAsync(data, organizationId, systemDefined, context);
                    await transactionWrapper.CommitAsync();
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "Error in AddAsync");
                    await transactionWrapper.RollbackAsync();
                    throw;
                }
                // Runs after the commit. `GetAsync` opens its own context, so it sees the
                // committed row and returns the same shape as the read endpoints.
                var service = await GetAsync(result.Data.Id, organizationId);
                return service;
            }
            finally
            {
                await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Does the insert on the caller's context and transaction, which `CheckContextError`
        /// requires to be present.
        /// </summary>
        private async Task<ServiceResult<ServingType>> _AddAsync(ServingTypeCreateDto data, int organizationId, bool systemDefined = false, PrisarelContext context = default)
        {
            ProcessCheckManager.CheckContextError(context);
            var result = new ServiceResult<ServingType>();
            // The record scope is fetched before validation, so this call runs even for input that
            // fails validation.
            RecordConfigurationResult recordResult = await _management.RecordConfigurationAsync(organizationId);
            ProcessCheckManager.CheckValidation(_validator.Validate<ServingTypeCreateValidator>(data));
            await CheckNameAlreadyAsync(data.Name, organizationId);
            // `LanguageId` comes from `AppConfig.SystemLanguageId`, not from the DTO. `Clone`
            // starts false, and `SystemDefined` follows the caller's flag.
            var servingType = new ServingType
            {
                Name = data.Name,
                LanguageId = AppConfig.SystemLanguageId,
                Deleted = false,
                CreateDate = DateTime.Now,
                UpdateDate = DateTime.Now,
                RecordScopeId = recordResult.RecordScopeId,
                Clone = false,
                SystemDefined = systemDefined,
                OrganizationId = organizationId,
            };
            // The first save is needed to obtain the generated `Id` that `MainId` copies.
            result.Data = await context.AddAsyncExt(servingType);
            ProcessCheckManager.CheckSaveError(result.Data);
            // Creating a row therefore takes two writes: insert, then update with `MainId` equal
            // to `Id`.
            servingType.MainId = servingType.Id;
            result.Data = await context.UpdateAsyncExt(servingType);
            ProcessCheckManager.CheckUpdateError(result.Data);
            result.Data = servingType;
            return result;
        }
        /// <summary>
        /// Replaces the name and language of an existing serving type and returns the refreshed
        /// detail DTO.
        /// </summary>
        public async Task<ServiceResult<ServingTypeDetailDto>> UpdateAsync(int id, ServingTypeUpdateDto data, int organizationId)
        {
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            ProcessCheckManager.CheckIdError(id);
            var context = _factory.CreateDbContext();
            try
            {
                var result = new ServiceResult<ServingType>();
                ProcessCheckManager.CheckValidation(_validator.Validate<ServingTypeUpdateValidator>(data));
                // The name check runs before the row is loaded. The row's own id is excluded, so
                // an unchanged name passes.
                await CheckNameAlreadyAsync(data.Name, organizationId, id);
                var existingRecord = await context.GetAsync<ServingType>(id);
                // A row owned by another organization is turned into null. It then gets the same
                // not-found error as an id that does not exist.
                if (existingRecord != null && organizationId > 0 && existingRecord.OrganizationId != organizationId)
                    existingRecord = null;
                ProcessCheckManager.CheckGetError(existingRecord, ErrorTypeEnum.ServingTypeNotFound);
                // System-defined rows cannot be edited through this method.
                if (existingRecord.SystemDefined)
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.ServingTypeDefinedNotDelete);
                // Called with the row's current scope before any field is changed.
                await _management.UpdateProcessRuleSet(organizationId, existingRecord.RecordScopeId);
                existingRecord.Name = data.Name;
                existingRecord.LanguageId = data.LanguageId;
                existingRecord.UpdateDate = DateTime.Now;

                // Saves through `UpdateAndLogChangesAsync`. `result.Data.Id` then feeds the
                // re-read through `GetAsync`.
                result.Data = await context.UpdateAndLogChangesAsync(existingRecord);
                ProcessCheckManager.CheckUpdateError(result.Data);
                return await GetAsync(result.Data.Id, organizationId);
            }
            finally
            {
                await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Changes only the `Deleted` flag, so it can soft-delete or restore a row. It returns the
        /// entity itself, not a DTO.
        /// </summary>
        public async Task<ServiceResult<ServingType>> PatchAsync(int id, ServingTypePatchParams prm, int organizationId)
        {
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            ProcessCheckManager.CheckIdError(id);
            var context = _factory.CreateDbContext();
            try
            {
                var result = new ServiceResult<ServingType>();
                // Loaded with tracking, unlike the other write methods, which call `GetAsync`
                // without the flag.
                var existingRecord = await context.GetAsync<ServingType>(id, isTracking: true);
                if (existingRecord != null && organizationId > 0 && existingRecord.OrganizationId != organizationId)
                    existingRecord = null;
                ProcessCheckManager.CheckGetError(existingRecord, ErrorTypeEnum.ServingTypeNotFound);
                if (existingRecord.SystemDefined)
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.ServingTypeDefinedNotDelete);
                // When `prm.Deleted` is null, nothing changes, but the row is still passed to
                // `UpdateAndLogChangesAsync`.
                if (prm.Deleted.HasValue)
                    existingRecord.Deleted = prm.Deleted.Value;
                result.Data = await context.UpdateAndLogChangesAsync(existingRecord);
                ProcessCheckManager.CheckUpdateError(result.Data);
                return result;
            }
            finally
            {
                await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Soft-deletes a serving type after the same organization and system-defined checks as
        /// update and patch.
        /// </summary>
        public async Task<ServiceResult<ServingType>> DeleteAsync(int id, int organizationId)
        {
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            ProcessCheckManager.CheckIdError(id);
            var context = _factory.CreateDbContext();
            try
            {
                var result = new ServiceResult<ServingType>();
                var existingRecord = await context.GetAsync<ServingType>(id);
                if (existingRecord != null && organizationId > 0 && existingRecord.OrganizationId != organizationId)
                    existingRecord = null;
                ProcessCheckManager.CheckGetError(existingRecord, ErrorTypeEnum.ServingTypeNotFound);
                if (existingRecord.SystemDefined)
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.ServingTypeDefinedNotDelete);
                bool controlDelete = await context.SoftDeleteAndLogChangesAsync(existingRecord);
                ProcessCheckManager.CheckDeleteError(controlDelete);
                // On success, `result` is returned as created, so its `Data` is never set.
                return result;
            }
            finally
            {
                await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Seeds system-defined serving types for every organization inside one transaction. A
        /// failure for any organization rolls back all of them.
        /// </summary>
        public async Task SeedSystemDefinedAsync(bool seedDataUpdate)
        {
            var ctx = _factory.CreateDbContext();
            try
            {
                var organizations = await ctx.Organizations.ToListAsync();
                DbContextTransactionWrapper transaction = ctx.BeginTransactionWrapper();
                try
                {
                    foreach (var item in organizations)
                    {
                        await SeedSystemDefinedAsync(ctx, item.Id, seedDataUpdate);
                    }
                    await transaction.CommitAsync();
                }
                catch
                {
                    await transaction.RollbackAsync();
                    throw;
                }
            }
            finally
            {
                await ctx.DisposeAsync();
            }
        }
        /// <summary>
        /// Seeds a single organization on a new context, without opening a transaction here.
        /// </summary>
        public async Task SeedSystemDefinedAsync(int organizationId, bool seedDataUpdate)
        {
            var ctx = _factory.CreateDbContext();
            try
            {
                await SeedSystemDefinedAsync(ctx, organizationId, seedDataUpdate);
            }
            finally
            {
                await ctx.DisposeAsync();
            }
        }
        /// <summary>
        /// Inserts any missing system-defined rows for `organizationId`. When `seedDataUpdate` is
        /// true, it also rewrites the existing ones.
        /// </summary>
        public async Task SeedSystemDefinedAsync(PrisarelContext? ctx, int organizationId, bool seedDataUpdate)
        {
            // Raises `DbContextIsRequired` when no context is passed, since every step below needs
            // `ctx`.
            ProcessCheckManager.RaiseConditionalError(ctx == null, ErrorTypeEnum.DbContextIsRequired);
            var dataSet = new ServingTypeDataSet().DataSet;
            foreach (var item in dataSet)
            {
                // Matches on `SystemDefinedKey` and organization only. A soft-deleted seeded row
                // still counts as present and is not inserted again.
                var record = await ctx.ServingTypes.Where(x => x.SystemDefinedKey == item.SystemDefinedKey && x.OrganizationId == organizationId).AsNoTracking().FirstOrDefaultAsync();
                if (record == null)
                {
                    // The data-set item gets the target organization before it is inserted.
                    item.OrganizationId = organizationId;
                    await ctx.AddAsyncExt(item);
                }
                else
                {
                    // With `seedDataUpdate` false, an existing row is left exactly as it is.
                    if (seedDataUpdate)
                    {
                        record.Name = item.Name;
                        record.LanguageId = item.LanguageId;
                        record.Deleted = item.Deleted;
                        // An update also resets `CreateDate` to now, as well as `UpdateDate`.
                        record.CreateDate = DateTime.Now;
                        record.UpdateDate = DateTime.Now;
                        record.RecordScopeId = item.RecordScopeId;
                        // `SystemDefined` is forced to true, so a seeded row stays blocked from
                        // update, patch and delete even if it had been changed.
                        record.SystemDefined = true;
                        record.SystemDefinedKey = item.SystemDefinedKey;
                        record.Clone = item.Clone;
                        await ctx.UpdateAsyncExt(record);
                    }
                }
            }
        }
    }
}
