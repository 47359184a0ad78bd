/*
 * Reads, creates, patches, updates, reorders and soft-deletes servings, each public call opening
 * its own context from the factory and disposing it on return. Reads use no-tracking queries
 * shaped by ServingQuery's filter and projections; a positive organizationId narrows every query
 * to that organization, while zero or less skips that filter. Add, patch and update run inside a
 * transaction wrapper and call _CheckAndUpdateDefaultServing with the same context, so the default
 * re-balancing across a product's servings commits or rolls back together with the change.
 * AddAsync and UpdateAsync then re-read the committed row through GetAsync to return a detail DTO.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Bellavex.Restaurant.Business.Common.Dto.Predicate;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Query;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business
{
    /// <summary>
    /// serving
    /// </summary>
    public class ServingService
    {
        /// <summary>
        /// Creates a fresh context for each public call, so no context or tracked entity is shared
        /// between calls.
        /// </summary>
        private readonly DbContextFactory _factory;
        private readonly ServingQuery _querySchema;
        /// <summary>
        /// Provides the organization record configuration (record scope and default currency) used
        /// for new servings, and the rule-set step run before patching.
        /// </summary>
        private readonly OrganizationBehaviorManagement _management;
        private readonly ValidatorManager _validator;

        public ServingService(DbContextFactory factory, ServingQuery querySchema, OrganizationBehaviorManagement management, ValidatorManager validator)
        {
            _factory = factory;
            _querySchema = querySchema;
            _management = management;
            _validator = validator;
        }

        public async Task<ServiceResult<List<ServingDetailDto>>> GetAllDetailAsync(ServingGetAllParams prm, int organizationId = 0)
        {
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<ServingDetailDto>>();
            // Deleted is matched to prm.Deleted, so the same call lists either live or
            // soft-deleted servings; the organization filter is added only when organizationId is
            // positive.
            var query = context.Servings.Where(x => x.Deleted == prm.Deleted).WhereIf(organizationId > 0, x => x.OrganizationId == organizationId).AsNoTracking().AsQueryable();
            query = _querySchema.Filter(query, prm);
            var serving = _querySchema.SelectDetail(query, organizationId);
            result.Data = (await serving.ToListAsync());
            ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.ServingNotFound);
            return result;
        }

        /// <summary>
        /// Same pipeline as GetAllDetailAsync, but projected with SelectSummary into ServingDto.
        /// </summary>
        public async Task<ServiceResult<List<ServingDto>>> GetAllSummaryAsync(ServingGetAllParams prm, int organizationId = 0)
        {

            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<ServingDto>>();
            var query = context.Servings.Where(x => x.Deleted == prm.Deleted).WhereIf(organizationId > 0, x => x.OrganizationId == organizationId).AsNoTracking().AsQueryable();
            query = _querySchema.Filter(query, prm);
            var serving = _querySchema.SelectSummary(query, organizationId);
            result.Data = (await serving.ToListAsync());
            ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.ServingNotFound);
            return result;
        }

        public async Task<ServiceResult<ServingDetailDto>> GetAsync(int id, int organizationId = 0, ServingGetParams prm = null)
        {
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            ProcessCheckManager.CheckIdError(id);

            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<ServingDetailDto>();
            // Soft-deleted servings are never returned here, unlike the list methods that follow
            // prm.Deleted; FirstOrDefaultAsync yields null when nothing matches, which
            // CheckGetError reports as ServingNotFound.
            var query = context.Servings.Where(x => x.Deleted == false && x.Id == id).WhereIf(organizationId > 0, x => x.OrganizationId == organizationId).AsNoTracking().AsQueryable();
            var serving = _querySchema.SelectDetail(query, organizationId);
            result.Data = (await serving.FirstOrDefaultAsync());
            ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.ServingNotFound);
            return result;
        }

        public async Task<ServiceResult<ServingDetailDto>> AddAsync(ServingCreateDto data, int organizationId = 0)
        {
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            await
            using var context = _factory.CreateDbContext();
            // The insert and the default re-balancing in AddInternalAsync share this transaction,
            // so a failure in either rolls back both.
            await using var transactionWrapper = context.BeginTransactionWrapper();
            ServiceResult<Entity.Serving> result;
            try
            {
                result = await AddInternalAsync(data, organizationId, context);
                await transactionWrapper.CommitAsync();
            }
            catch
            {
                await transactionWrapper.RollbackAsync();
                throw;
            }
            // Read after commit in a fresh context via GetAsync, so the returned DTO reflects
            // committed state, including any default change.
            return await GetAsync(result.Data.Id, organizationId);
        }
        /// <summary>
        /// Loads each listed serving with its own query and sets DisplayOrder, then saves them all
        /// in one UpdateRangeAsyncExt call without a transaction wrapper; a missing id fails the
        /// check before anything is saved.
        /// </summary>
        public async Task PatchOrderDisplay(OrderDisplayPatchDto data, int organizationId)
        {
            await using var context = _factory.CreateDbContext();
            var items = new List<Entity.Serving>();
            foreach (var item in data.Items)
            {
                var customerAddressOrder = await context.Servings.Where(x => x.Id == item.ItemId).WhereIf(organizationId > 0, x => x.OrganizationId == organizationId).FirstOrDefaultAsync();
                ProcessCheckManager.CheckGetError(customerAddressOrder, default(ErrorTypeEnum));
                customerAddressOrder.DisplayOrder = item.OrderDisplay;
                items.Add(customerAddressOrder);
            }
            await context.UpdateRangeAsyncExt(items);
        }

        /// <summary>
        /// Requires the caller's context, checked first, so its writes join the caller's
        /// transaction. It saves twice because MainId is set to the serving's own Id, which is only
        /// read after the first save.
        /// </summary>
        internal async Task<ServiceResult<Entity.Serving>> AddInternalAsync(ServingCreateDto data, int organizationId = 0, PrisarelContext context = null)
        {
            ProcessCheckManager.CheckContextError(context);
            var result = new ServiceResult<Entity.Serving>();

            //Factors affecting the state
            var record = await _management.RecordConfigurationAsync(organizationId);

            ProcessCheckManager.CheckValidation(_validator.Validate<ServingCreateValidator>(data));

            // Missing Active or Default flags become false; scope and currency come from the
            // organization's record configuration, not from the input.
            var serving = new Entity.Serving
            {
                ServingTypeId = data.ServingTypeId,
                Value = data.Value,
                Active = data.Active.GetValueOrDefault(),
                Default = data.Default.GetValueOrDefault(),
                Price = data.Price,
                Barcode = data.Barcode,
                Deleted = false,
                CreateDate = DateTime.Now,
                UpdateDate = DateTime.Now,
                RecordScopeId = record.RecordScopeId,
                Clone = false,
                CurrencyUnitId = record.DefaultCurrencyUnitId,
                OrganizationId = organizationId,
                ProductId = data.ProductId,
            };

            result.Data = await context.AddAsyncExt(serving);
            ProcessCheckManager.CheckSaveError(result.Data);
            serving.MainId = serving.Id;
            result.Data = await context.UpdateAsyncExt(serving);
            ProcessCheckManager.CheckUpdateError(result.Data);
            // Runs after the insert so the new serving is part of the product list. Example:
            // adding C with Default false to a product whose older serving A is default keeps A as
            // default; if C is the product's first serving, C itself becomes default.
            if (!await _CheckAndUpdateDefaultServing(serving.Id, serving.Default, context))
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.ServingNotFound);
            result.Data = serving;
            return result;
        }

        /// <summary>
        /// Keeps exactly one default per product: every serving of the product is cleared, then
        /// either the given serving, the product's other current default or the earliest created one
        /// is set. Returns false only when the serving id does not exist.
        /// </summary>
        private async Task<bool> _CheckAndUpdateDefaultServing(int servingId, bool defaultServing, PrisarelContext ctx)
        {
            var serving = await ctx.Servings.Where(x => x.Id == servingId).FirstOrDefaultAsync();
            if (serving == null)
                return false;

            var pservings = await ctx.Servings.Where(x => x.ProductId == serving.ProductId && !x.Deleted).OrderBy(x => x.CreateDate).ToListAsync();
            // Example: servings A (default, oldest) and B, with servingId B and defaultServing
            // false: pserving is A, both are cleared, and A is set back to true.
            var pserving = pservings.FirstOrDefault(x => x.Default && x.Id != servingId) ?? pservings.FirstOrDefault();
            // Only entities in pservings are cleared; the serving itself is among them unless it
            // is soft-deleted.
            pservings.ForEach(w => w.Default = false);

            if (defaultServing)
            {
                serving.Default = true;
            }
            else if (pserving != null)
            {
                pserving.Default = true;
            }
            else
            {
                // Also reached when the serving exists but is soft-deleted and no other live
                // serving of its product remains, since pservings is then empty; callers turn this
                // false into ServingNotFound.
                return false;
            }

            // Saves every live serving of the product in one call, so the cleared flags and the
            // newly set default are written together.
            await ctx.UpdateRangeAsyncExt(pservings);

            return true;
        }

        public async Task<ServiceResult<Entity.Serving>> PatchAsync(int id, ServingPatchParams prm, int organizationId = 0)
        {
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            ProcessCheckManager.CheckIdError(id);

            await using var context = _factory.CreateDbContext();
            await using var transactionWrapper = context.BeginTransactionWrapper();
            var result = new ServiceResult<Entity.Serving>();

            try
            {
                // Update serving in the database
                var servingx = await context.GetAsync<Entity.Serving>(id, null, true);

                // When organizationId is positive, a serving belonging to another organization is
                // treated the same as a missing one.
                var serving = servingx != null && (organizationId <= 0 || servingx.OrganizationId == organizationId) ? servingx : null;
                ProcessCheckManager.CheckGetError(serving, ErrorTypeEnum.ServingNotFound);
                await _management.UpdateProcessRuleSet(organizationId, serving.RecordScopeId);
                if (prm.Deleted.HasValue)
                    serving.Deleted = prm.Deleted.Value;
                if (prm.Active.HasValue)
                    serving.Active = prm.Active.Value;
                if (prm.Default.HasValue)
                    serving.Default = prm.Default.Value;

                result.Data = await context.UpdateAndLogChangesAsync(serving);
                ProcessCheckManager.CheckUpdateError(result.Data);

                // Re-balancing runs only when Default was supplied; patching only Deleted or
                // Active leaves the Default flags of the product's servings unchanged.
                if (prm.Default.HasValue)
                    if (!await _CheckAndUpdateDefaultServing(serving.Id, serving.Default, context))
                        ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.ServingNotFound);



                await transactionWrapper.CommitAsync();
                return result;
            }
            catch (Exception e)
            {
                // The error is logged before rollback, and the exception is rethrown unchanged to
                // the caller.
                Serilog.Log.Error(e, "Error in PatchAsync");
                await transactionWrapper.RollbackAsync();
                throw;
            }
        }

        public async Task<ServiceResult<ServingDetailDto>> UpdateAsync(int id, ServingUpdateDto data, int organizationId = 0)
        {
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            ProcessCheckManager.CheckIdError(id);
            await using var context = _factory.CreateDbContext();

            var result = new ServiceResult<Entity.Serving>();
            await using var transactionWrapper = context.BeginTransactionWrapper();
            try
            {
                //Factors affecting the state
                var record = await _management.RecordConfigurationAsync(organizationId);

                ProcessCheckManager.CheckValidation(_validator.Validate<ServingUpdateValidator>(data));


                // Get the existing serving from the database
                var serving = await context.Servings.Where(x => x.Id == id).WhereIf(organizationId > 0, x => x.OrganizationId == organizationId).FirstOrDefaultAsync();
                ProcessCheckManager.CheckGetError(serving, ErrorTypeEnum.ServingNotFound);

                // Map the updated model to the existing serving
                serving.ServingTypeId = data.ServingTypeId;
                serving.Value = data.Value;
                serving.Barcode = data.Barcode;
                serving.Default = data.Default;
                serving.UpdateDate = DateTime.Now;
                serving.Active = data.Active;
                serving.Price = data.Price;
                // Update the serving in the database
                result.Data = await context.UpdateAndLogChangesAsync(serving);
                ProcessCheckManager.CheckUpdateError(result.Data);
                // Always re-balances here because data.Default is always applied, so setting
                // Default true moves the product's default onto this serving.
                if (!await _CheckAndUpdateDefaultServing(serving.Id, serving.Default, context))
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.ServingNotFound);
                await transactionWrapper.CommitAsync();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "Can not update serving");
                await transactionWrapper.RollbackAsync();
                throw;
            }

            // Like AddAsync, returns a detail DTO re-read in a new context after the commit.
            return await GetAsync(result.Data.Id, organizationId);
        }

        public async Task<ServiceResult<Entity.Serving>> DeleteAsync(int id, int organizationId)
        {
            ProcessCheckManager.CheckOrganizationIdError(organizationId);
            ProcessCheckManager.CheckIdError(id);

            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<Entity.Serving>();
            var ServingValueType = await context.GetAsync<Entity.Serving>(id, null, false);
            // A serving from another organization is reported as not found when organizationId is
            // positive.
            if (ServingValueType != null && organizationId > 0 && ServingValueType.OrganizationId != organizationId)
                ServingValueType = null;
            ProcessCheckManager.CheckGetError(ServingValueType, ErrorTypeEnum.ServingNotFound);
            // The product's default serving is refused, so another serving must be made default
            // through UpdateAsync or PatchAsync first.
            if (ServingValueType.Default)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.ServingDefaultNotDelete);
            }
            ProcessCheckManager.CheckDeleteError(await context.SoftDeleteAndLogChangesAsync(ServingValueType));
            // The result carries no Data; callers only learn of success from the absence of an
            // exception.
            return result;
        }
    }
}
