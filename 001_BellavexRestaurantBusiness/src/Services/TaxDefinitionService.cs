/*
 * Manages an organization's tax definitions through EF Core. Each public method opens its own
 * context from the factory. Reads return the organization's rows plus system-defined rows,
 * projected to DTOs by the query schema. Writes only find rows whose OrganizationId matches.
 * AddAsync and UpdateAsync run in a transaction, commit, then re-read through GetAsync on a fresh
 * context, so the caller gets the projected DTO. AddActionAsync is public and takes the caller's
 * context, so it can run inside a transaction the caller owns.
 */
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
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Bellavex.Restaurant.Business.Services
{
    public class TaxDefinitionService
    {
        private readonly DbContextFactory _factory;
        private readonly OrganizationBehaviorManagement _management;
        private readonly TaxDefinitionQuery _querySchema;
        private readonly ValidatorManager _validator;

        public TaxDefinitionService(DbContextFactory factory,
            OrganizationBehaviorManagement management,
            TaxDefinitionQuery querySchema,
            ValidatorManager validator)
        {
            _factory = factory;
            _management = management;
            _querySchema = querySchema;
            _validator = validator;
        }

        public async Task<ServiceResult<List<TaxDefinitionDto>>> GetAllSummaryAsync(int organizationId, TaxDefinitionGetAllParams prm)
        {
            using PrisarelContext context = _factory.CreateDbContext();

            var result = new ServiceResult<List<TaxDefinitionDto>>();
            // The Deleted filter follows prm.Deleted, so the same call lists either live or
            // soft-deleted rows. System-defined rows appear for every organization.
            var query = context.TaxDefinitions.Where(x => x.Deleted == prm.Deleted && (x.OrganizationId == organizationId || x.SystemDefined == true)).AsQueryable();
            if (!string.IsNullOrEmpty(prm.Search))
            {
                // The name filter is skipped when Search is null or empty.
                query = query.Where(x => x.Name.Contains(prm.Search));
            }
            var queryableData = _querySchema.SelectSummary(query);

            result.Data = await queryableData.ToListAsync();
            @ProcessCheckManager.CheckGetAllError(result.Data);

            return result;
        }

        public async Task<ServiceResult<TaxDefinitionDto>> GetAsync(int organizationId, int id)
        {
            // An invalid id is rejected before any context is opened.
            @ProcessCheckManager.CheckIdError(id);

            using PrisarelContext context = _factory.CreateDbContext();

            var result = new ServiceResult<TaxDefinitionDto>();
            // Soft-deleted rows are excluded here, so a row that PatchAsync has marked deleted is
            // no longer returned.
            var query = context.TaxDefinitions.Where(x => x.Deleted == false && x.Id == id && (x.OrganizationId == organizationId || x.SystemDefined == true)).AsQueryable();
            var queryableData = _querySchema.SelectSummary(query);

            result.Data = await queryableData.FirstOrDefaultAsync();
            @ProcessCheckManager.CheckGetError(result.Data);

            return result;
        }

        public async Task<ServiceResult<TaxDefinitionDto>> AddAsync(int organizationId, TaxDefinitionCreateDto data)
        {
            using PrisarelContext context = _factory.CreateDbContext();
            var transactionWrapper = context.BeginTransactionWrapper();

            ServiceResult<TaxDefinition> result = new ServiceResult<TaxDefinition>();

            try
            {
                result = await AddActionAsync(organizationId, data, context);
                await transactionWrapper.CommitAsync();
                // The row is re-read only after commit because GetAsync uses a separate context.
                // The Id comes from the entity that AddActionAsync puts into result.Data.
                return await GetAsync(organizationId, result.Data.Id);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "TaxDefinitionService.AddAsync");
                // The transaction is rolled back before rethrowing, so the caller still receives
                // the original exception.
                await transactionWrapper.RollbackAsync();
                throw;
            }
        }

        public async Task CheckNameAlreadyAsync(string name, int id = 0)
        {
            using PrisarelContext context = _factory.CreateDbContext();
            // An id of 0 means an add, so every row is compared. Otherwise the row's own Id is
            // excluded, so saving an unchanged name passes. Both sides are lowercased, so "VAT"
            // and "vat" count as the same name. The lookup has no organization or Deleted filter
            // and uses its own context, outside any open transaction.
            if (await context.TaxDefinitions.Where(x => (id == 0 || x.Id != id) && x.Name.ToLower().Equals(name.ToLower())).FirstOrDefaultAsync() != null)
            {
                @ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.NameAlreadyExists);
            }
        }

        /// <summary>
        /// The context parameter defaults to null but is required. CheckContextError rejects a
        /// missing one before any other work.
        /// </summary>
        public async Task<ServiceResult<TaxDefinition>> AddActionAsync(int organizationId, TaxDefinitionCreateDto data, PrisarelContext context = null)
        {
            @ProcessCheckManager.CheckContextError(context);
            @ProcessCheckManager.CheckOrganizationIdError(organizationId);

            var result = new ServiceResult<TaxDefinition>();
            var taxDefinition = new TaxDefinition();

            // Validation and the name check both run before the entity is filled, so a failure
            // leaves nothing added to the context.
            @ProcessCheckManager.CheckValidation(_validator.Validate<TaxDefinitionCreateValidator>(data));
            await CheckNameAlreadyAsync(data.Name);
            taxDefinition.Name = data.Name;
            taxDefinition.Tax = data.Tax;
            taxDefinition.CreateDate = DateTime.Now;
            taxDefinition.UpdateDate = DateTime.Now;
            taxDefinition.Deleted = false;
            taxDefinition.OrganizationId = organizationId;

            // CheckSaveError inspects the value returned by AddAsyncExt. That value is then
            // replaced with the local entity, which is the one the caller reads Id from.
            result.Data = await context.AddAsyncExt(taxDefinition);
            @ProcessCheckManager.CheckSaveError(result.Data);

            result.Data = taxDefinition;
            return result;
        }

        public async Task<ServiceResult<TaxDefinitionDto>> UpdateAsync(int id, int organizationId, TaxDefinitionUpdateDto data)
        {
            @ProcessCheckManager.CheckIdError(id);
            @ProcessCheckManager.CheckOrganizationIdError(organizationId);

            using PrisarelContext context = _factory.CreateDbContext();
            var transactionWrapper = context.BeginTransactionWrapper();

            var result = new ServiceResult<TaxDefinition>();

            try
            {
                // Unlike the reads, this lookup has no SystemDefined branch. A system-defined row
                // belonging to another organization is not found and fails CheckGetError.
                var taxDefinition = await context.TaxDefinitions.Where(x => x.Id == id && x.Deleted == false && x.OrganizationId == organizationId).FirstOrDefaultAsync();
                @ProcessCheckManager.CheckGetError(taxDefinition);

                @ProcessCheckManager.CheckValidation(_validator.Validate<TaxDefinitionUpdateValidator>(data));
                // Passing id excludes this row from the duplicate-name check.
                await CheckNameAlreadyAsync(data.Name, id);
                taxDefinition.Name = data.Name;
                taxDefinition.Tax = data.Tax;
                taxDefinition.UpdateDate = DateTime.Now;

                result.Data = await context.UpdateAsyncExt(taxDefinition);
                @ProcessCheckManager.CheckUpdateError(result.Data);

                await transactionWrapper.CommitAsync();
                // The row is re-read after commit so the response carries the projected DTO rather
                // than the entity.
                return await GetAsync(organizationId, taxDefinition.Id);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "TaxDefinitionService.UpdateAsync");
                await transactionWrapper.RollbackAsync();
                throw;
            }
        }

        public async Task<ServiceResult<TaxDefinition>> PatchAsync(int id, int organizationId, TaxDefinitionPatchDto prm)
        {
            @ProcessCheckManager.CheckIdError(id);
            @ProcessCheckManager.CheckOrganizationIdError(organizationId);

            using PrisarelContext context = _factory.CreateDbContext();

            var result = new ServiceResult<TaxDefinition>();
            // There is no Deleted filter, so a patch can restore a soft-deleted row as well as
            // delete one.
            var taxDefinition = await context.TaxDefinitions.Where(x => x.Id == id && x.OrganizationId == organizationId).FirstOrDefaultAsync();
            @ProcessCheckManager.CheckGetError(taxDefinition);

            // Deleted is the only patchable field. When it is null, the row is still passed to
            // UpdateAndLogChangesAsync with UpdateDate unchanged.
            if (prm.Deleted != null)
            {
                taxDefinition.Deleted = prm.Deleted.Value;
                taxDefinition.UpdateDate = DateTime.Now;
            }

            // This update runs without a transaction wrapper, unlike UpdateAsync.
            result.Data = await context.UpdateAndLogChangesAsync(taxDefinition);
            @ProcessCheckManager.CheckUpdateError(result.Data);

            return result;
        }

        public async Task<ServiceResult<TaxDefinition>> DeleteAsync(int id, int organizationId)
        {
            @ProcessCheckManager.CheckIdError(id);
            @ProcessCheckManager.CheckOrganizationIdError(organizationId);

            using PrisarelContext context = _factory.CreateDbContext();

            var result = new ServiceResult<TaxDefinition>();
            // Already-deleted rows are filtered out, so deleting the same row twice fails at
            // CheckGetError.
            var taxDefinition = await context.TaxDefinitions.Where(x => x.Id == id && x.Deleted == false && x.OrganizationId == organizationId).FirstOrDefaultAsync();
            @ProcessCheckManager.CheckGetError(taxDefinition);

            @ProcessCheckManager.CheckDeleteError(await context.SoftDeleteAsync(taxDefinition));
            // On success the result is returned with Data left unset.
            return result;
        }
    }
}
