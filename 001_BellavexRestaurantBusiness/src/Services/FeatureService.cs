/*
 * Manages Feature records for an organization: listing them in three projections, reading one,
 * creating, updating, toggling flags, reordering and soft-deleting. Each public method opens its
 * own context from the factory and adds an organization filter only when organizationId is
 * positive, so 0 reaches rows of every organization. Inserts and updates that also touch
 * feature-group links run inside a transaction wrapper, then reread the saved row through GetAsync
 * so callers receive the detail projection. _AddAsync does the insert work on a caller-supplied
 * context, which lets it join that caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Common.Dto.Predicate;
using Bellavex.Restaurant.Business.Config;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Result;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;
using ExceptionHandler = Bellavex.Restaurant.Entity.Core.ExceptionHandler;

namespace Bellavex.Restaurant.Business.Services
{
    public class FeatureService
    {
        private readonly ValidatorManager _validator;
        private readonly DbContextFactory _factory;
        private readonly AppConfig _config;
        /// <summary>
        /// Supplies the shared Filter step and the Detail, Summary and KeyValue projections used by
        /// the list and single-item reads.
        /// </summary>
        private readonly FeatureQuery _querySchema;
        /// <summary>
        /// Source of the per-organization record configuration (record scope and default currency)
        /// applied to new features.
        /// </summary>
        private readonly OrganizationBehaviorManagement _management;
        /// <summary>
        /// Maintains feature-to-feature-group links and works on the same context it is handed, so
        /// link writes share the caller's transaction.
        /// </summary>
        private readonly FeatureGroupFeatureService _featureGroupFeatureService;

        public FeatureService(ValidatorManager validator, DbContextFactory factory, AppConfig config,
          FeatureQuery querySchema, OrganizationBehaviorManagement management, FeatureGroupFeatureService featureGroupFeatureService)
        {
            _validator = validator;
            _factory = factory;
            _config = config;
            _querySchema = querySchema;
            _management = management;
            _featureGroupFeatureService = featureGroupFeatureService;
        }

        /// <summary>
        /// Base query keeps rows whose Deleted flag equals prm.Deleted, so the same method lists
        /// either live or soft-deleted features; _querySchema.Filter then applies the remaining
        /// parameters before the detail projection.
        /// </summary>
        public async Task<ServiceResult<List<FeatureDetailDto>>> GetAllDetailAsync(FeatureGetAllParams prm, int organizationId)
        {
            ExceptionHandler.ProcessCheckManager.CheckOrganizationIdError(organizationId);

            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<FeatureDetailDto>>();

            var query = context.Features
                .Where(x => x.Deleted == prm.Deleted)
                .WhereIf(organizationId > 0, x => x.OrganizationId == organizationId)
                .AsNoTracking()
                .AsQueryable();

            query = _querySchema.Filter(query, prm);

            var querySelect = _querySchema.SelectDetail(query, context);

            // Only the non-paginated branch sorts by DisplayOrder, and it does so in memory after
            // the query; paged results keep whatever order GetAllPaginedAsync applies.
            if (prm.Pagination)
            {
                return result.LoadFromPaginationResult(await context.GetAllPaginedAsync(querySelect, prm));
            }
            else
            {
                result.Data = await querySelect.ToListAsync();
                // The empty-list check runs before sorting, so an empty result is handed to
                // CheckGetAllError with FeatureNotFound rather than returned as an empty list.
                ExceptionHandler.ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.FeatureNotFound);

                result.Data = result.Data.OrderBy(x => x.DisplayOrder).ToList();
                return result;
            }
        }

        /// <summary>
        /// Same pipeline as GetAllDetailAsync but projected through SelectSummary, which needs no
        /// context argument.
        /// </summary>
        public async Task<ServiceResult<List<FeatureDto>>> GetAllSummaryAsync(FeatureGetAllParams prm, int organizationId)
        {
            ExceptionHandler.ProcessCheckManager.CheckOrganizationIdError(organizationId);

            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<FeatureDto>>();

            var query = context.Features
                .Where(x => x.Deleted == prm.Deleted)
                .WhereIf(organizationId > 0, x => x.OrganizationId == organizationId)
                .AsNoTracking()
                .AsQueryable();

            query = _querySchema.Filter(query, prm);

            var querySelect = _querySchema.SelectSummary(query);

            if (prm.Pagination)
            {
                return result.LoadFromPaginationResult(await context.GetAllPaginedAsync(querySelect, prm));
            }
            else
            {
                result.Data = await querySelect.ToListAsync();
                ExceptionHandler.ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.FeatureNotFound);

                result.Data = result.Data.OrderBy(x => x.DisplayOrder).ToList();
                return result;
            }
        }

        /// <summary>
        /// Same pipeline again, projected to key/value pairs; the DisplayOrder sort shows that this
        /// projection also carries the order field.
        /// </summary>
        public async Task<ServiceResult<List<FeatureKeyValueDto>>> GetAlKeyValueAsync(FeatureGetAllParams prm, int organizationId)
        {
            ExceptionHandler.ProcessCheckManager.CheckOrganizationIdError(organizationId);

            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<FeatureKeyValueDto>>();

            var query = context.Features
                .Where(x => x.Deleted == prm.Deleted)
                .WhereIf(organizationId > 0, x => x.OrganizationId == organizationId)
                .AsNoTracking()
                .AsQueryable();

            query = _querySchema.Filter(query, prm);

            var querySelect = _querySchema.SelectKeyValue(query);

            if (prm.Pagination)
            {
                return result.LoadFromPaginationResult(await context.GetAllPaginedAsync(querySelect, prm));
            }
            else
            {
                result.Data = await querySelect.ToListAsync();
                ExceptionHandler.ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.FeatureNotFound);

                result.Data = result.Data.OrderBy(x => x.DisplayOrder).ToList();
                return result;
            }
        }

        /// <summary>
        /// Looks up each item one query at a time and only after the loop writes all changed
        /// entities in a single UpdateRangeAsyncExt call, so every lookup and check happens before
        /// anything is saved.
        /// </summary>
        public async Task PatchOrderDisplay(OrderDisplayPatchDto data, int organizationId)
        {
            await using var context = _factory.CreateDbContext();
            var items = new List<Feature>();

            foreach (var item in data.Items)
            {
                // With organizationId 0 the organization filter is skipped and any feature id
                // matches; with a positive id, an item from another organization yields null here.
                var entity = await context.Features.Where(x => x.Id == item.ItemId).WhereIf(organizationId > 0, x => x.OrganizationId == organizationId).FirstOrDefaultAsync();
                ExceptionHandler.ProcessCheckManager.CheckGetError(entity);
                entity.DisplayOrder = item.OrderDisplay;

                items.Add(entity);
            }

            await context.UpdateRangeAsyncExt(items);
        }

        /// <summary>
        /// Unlike the list methods, Deleted is fixed to false, so a soft-deleted feature is
        /// reported as not found even if its id exists.
        /// </summary>
        public async Task<ServiceResult<FeatureDetailDto>> GetAsync(int id, int organizationId = 0, FeatureGetParams prm = null)
        {
            ExceptionHandler.ProcessCheckManager.CheckIdError(id);
            ExceptionHandler.ProcessCheckManager.CheckOrganizationIdError(organizationId);
            await using var context = _factory.CreateDbContext();

            var result = new ServiceResult<FeatureDetailDto>();

            var query = context.Features
                        .Where(x => x.Deleted == false && x.Id == id)
                        .WhereIf(organizationId > 0, x => x.OrganizationId == organizationId)
                        .AsNoTracking()
                        .AsQueryable();

            var querySelect = _querySchema.SelectDetail(query, context);

            result.Data = await querySelect.FirstOrDefaultAsync();
            ExceptionHandler.ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.FeatureNotFound);

            return result;
        }

        public async Task<ServiceResult<FeatureDetailDto>> AddAsync(FeatureCreateDto data, int organizationId = 0)
        {
            ExceptionHandler.ProcessCheckManager.CheckOrganizationIdError(organizationId);
            await using var context = _factory.CreateDbContext();
            // The wrapper spans both the feature insert and its group links, so a failure in
            // either is rolled back together.
            var transactionWrapper = context.BeginTransactionWrapper();

            ServiceResult<Entity.Feature> result;
            try
            {
                result = await _AddAsync(data, organizationId, context);
                await transactionWrapper.CommitAsync();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "Error in FeatureService.AddAsync");
                await transactionWrapper.RollbackAsync();
                throw;
            }

            // The reread runs after commit on a fresh context inside GetAsync, so it sees the
            // committed row and returns the detail projection instead of the raw entity.
            var entity = await this.GetAsync(result.Data.Id, organizationId);
            return entity;

        }

        /// <summary>
        /// Expects an open context, normally one already inside a transaction; it neither commits
        /// nor rolls back, leaving that to the caller as AddAsync does.
        /// </summary>
        public async Task<ServiceResult<Feature>> _AddAsync(FeatureCreateDto data, int organizationId = 0, PrisarelContext context = null)
        {
            var result = new ServiceResult<Feature>();

            ExceptionHandler.ProcessCheckManager.CheckContextError(context);
            // The record configuration is fetched before validation and supplies RecordScopeId and
            // the default CurrencyUnitId for the new entity.
            var prmOfRecordConfiguration = await _management.RecordConfigurationAsync(organizationId);

            //Entity
            ExceptionHandler.ProcessCheckManager.CheckValidation(_validator.Validate<FeatureCreateValidator>(data));

            #region Entity
            // Language comes from the system setting rather than the input; Clone and Deleted
            // start false and both dates take the same local time.
            var entity = new Feature()
            {
                Name = data.Name,
                AdditionalPrice = data.AdditionalPrice,
                LanguageId = AppConfig.SystemLanguageId,
                Active = data.Active,

                Deleted = false,
                CreateDate = DateTime.Now,
                UpdateDate = DateTime.Now,

                RecordScopeId = prmOfRecordConfiguration.RecordScopeId,
                CurrencyUnitId = prmOfRecordConfiguration.DefaultCurrencyUnitId,

                Clone = false,
                OrganizationId = organizationId
            };

            result.Data = await context.AddAsyncExt(entity);
            ExceptionHandler.ProcessCheckManager.CheckSaveError(result.Data);
            #endregion

            #region Main Information

            #region UPDATE
            // MainId can only be set from the Id obtained by the insert above, which is why a
            // second update follows the first save.
            entity.MainId = entity.Id;
            entity.DisplayOrder = entity.DisplayOrder;
            result.Data = await context.UpdateAsyncExt(entity);
            ExceptionHandler.ProcessCheckManager.CheckSaveError(result.Data);
            #endregion


            //link feature Group
            if (data.FeatureGroupIds?.Length > 0)
            {
                ExceptionHandler.ProcessCheckManager.CheckSaveError(await _featureGroupFeatureService.FeatureAddAsync(entity.Id, data.FeatureGroupIds, context));
            }
            #endregion

            // Returns the entity object itself, which by now carries the Id and MainId from the
            // two saves.
            result.Data = entity;

            return result;
        }

        public async Task<ServiceResult<FeatureDetailDto>> UpdateAsync(int id, FeatureUpdateDto data, int organizationId = 0)
        {
            ExceptionHandler.ProcessCheckManager.CheckIdError(id);
            ExceptionHandler.ProcessCheckManager.CheckOrganizationIdError(organizationId);
            await using var context = _factory.CreateDbContext();
            var transactionWrapper = context.BeginTransactionWrapper();
            var result = new ServiceResult<Feature>();

            try
            {
                //Entity
                ExceptionHandler.ProcessCheckManager.CheckValidation(_validator.Validate<FeatureUpdateValidator>(data));
                #region Entity
                // WithinOrganization turns a feature owned by another organization into null, so
                // it is reported as FeatureNotFound instead of being updated.
                var entity = WithinOrganization(await context.GetAsync<Entity.Feature>(id), organizationId);
                ExceptionHandler.ProcessCheckManager.CheckGetError(entity, ErrorTypeEnum.FeatureNotFound);
                // Only name, language, price, active flag and update time are copied;
                // organization, currency, scope and display order stay as stored.
                entity.Name = data.Name;
                entity.LanguageId = data.LanguageId;
                entity.AdditionalPrice = data.AdditionalPrice;
                entity.UpdateDate = DateTime.Now;
                entity.Active = data.Active;

                result.Data = await context.UpdateAndLogChangesAsync(entity);
                ExceptionHandler.ProcessCheckManager.CheckUpdateError(result.Data);
                #endregion

                // The group-link update is called on every update, including when FeatureGroupIds
                // is null or empty, and runs in the same transaction as the entity change.
                ExceptionHandler.ProcessCheckManager.CheckUpdateError(await _featureGroupFeatureService.FeatureUpdateAsync(entity.Id, data.FeatureGroupIds, context));
                await transactionWrapper.CommitAsync();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "Error in FeatureService.UpdateAsync");
                await transactionWrapper.RollbackAsync();
                throw;
            }

            var entityx = await this.GetAsync(result.Data.Id, organizationId);
            return entityx;
        }

        /// <summary>
        /// Applies only the flags that have values, so a prm with Deleted = false and Active = null
        /// restores a soft-deleted feature and leaves Active unchanged; there is no validator and
        /// no transaction.
        /// </summary>
        public async Task<ServiceResult<Feature>> PatchAsync(int id, FeaturePatchParams prm, int organizationId)
        {
            ExceptionHandler.ProcessCheckManager.CheckIdError(id);
            ExceptionHandler.ProcessCheckManager.CheckOrganizationIdError(organizationId);
            await using var context = _factory.CreateDbContext();

            var result = new ServiceResult<Feature>();

            var entity = WithinOrganization(await context.GetAsync<Entity.Feature>(id, null, true), organizationId);
            ExceptionHandler.ProcessCheckManager.CheckGetError(entity, ErrorTypeEnum.FeatureNotFound);

            if (prm.Deleted.HasValue)
                entity.Deleted = prm.Deleted.Value;

            if (prm.Active.HasValue)
                entity.Active = prm.Active.Value;

            result.Data = await context.UpdateAndLogChangesAsync(entity);
            ExceptionHandler.ProcessCheckManager.CheckUpdateError(result.Data);

            // Returns the updated entity itself rather than rereading it through GetAsync.
            return result;
        }

        /// <summary>
        /// Marks the row deleted through SoftDeleteAndLogChangesAsync rather than removing it; the
        /// returned result carries no Data.
        /// </summary>
        public async Task<ServiceResult<Feature>> DeleteAsync(int id, int organizationId)
        {
            ExceptionHandler.ProcessCheckManager.CheckIdError(id);
            ExceptionHandler.ProcessCheckManager.CheckOrganizationIdError(organizationId);
            await using var context = _factory.CreateDbContext();

            var result = new ServiceResult<Feature>();

            var entity = WithinOrganization(await context.GetAsync<Entity.Feature>(id), organizationId);
            ExceptionHandler.ProcessCheckManager.CheckGetError(entity, ErrorTypeEnum.FeatureNotFound);

            ExceptionHandler.ProcessCheckManager.CheckDeleteError(await context.SoftDeleteAndLogChangesAsync(entity));
            return result;
        }

        /// <summary>
        /// Example: a feature with OrganizationId 5 requested with organizationId 7 gives null,
        /// with 5 gives the feature, and with 0 gives the feature regardless of owner; a null
        /// entity stays null.
        /// </summary>
        private static Feature WithinOrganization(Feature entity, int organizationId)
        {
            if (entity != null && organizationId > 0 && entity.OrganizationId != organizationId)
                return null;

            return entity;
        }
    }
}
