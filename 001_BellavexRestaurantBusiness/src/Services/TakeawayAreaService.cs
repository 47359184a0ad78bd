/*
 * Manages takeaway areas for one organization: listing, single read, creation, update, toggling
 * the deleted flag and soft deletion. Each public method opens its own context from the factory,
 * and every query is filtered by organizationId. AddAsync and UpdateAsync validate input and write
 * inside a transaction. After committing, they reload the row through GetAsync on a fresh context,
 * so callers receive the summary DTO rather than the entity. On failure, those two methods log the
 * exception, roll back and rethrow it.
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
using Bellavex.Restaurant.Entity.Core;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services
{
    /// <summary>
    /// Holds no per-call state beyond its three injected collaborators, so one instance can serve
    /// calls that each create and dispose their own context.
    /// </summary>
    public class TakeawayAreaService
    {
        private readonly DbContextFactory _factory;
        private readonly TakeawayAreaQuery _querySchema;
        private readonly ValidatorManager _validator;

        public TakeawayAreaService(DbContextFactory factory, TakeawayAreaQuery querySchema,
            ValidatorManager validator)
        {
            _factory = factory;
            _querySchema = querySchema;
            _validator = validator;
        }


        public async Task<ServiceResult<List<TakeawayAreaDto>>> GetAllSummaryAsync(int organizationId,
            TakeawayAreaGetAllParams prm)
        {
            using var context = _factory.CreateDbContext();

            var result = new ServiceResult<List<TakeawayAreaDto>>();

            // prm.Deleted selects either the live rows or the deleted rows, never both at once.
            var query = context.TakeawayAreas.Where(x => x.Deleted == prm.Deleted && x.OrganizationId == organizationId)
                .AsQueryable();

            // A null or empty Search leaves the name filter off, so the whole organization's list
            // in that deleted state is returned.
            if (!string.IsNullOrEmpty(prm.Search))
            {
                query = query.Where(x => x.Name.Contains(prm.Search));
            }

            // Projection to the summary DTO is left to the query schema, so GetAsync and this
            // method return the same shape.
            var select = _querySchema.SelectSummary(query);
            result.Data = await select.ToListAsync();

            // Runs on the materialized list after the query, so an empty result reaches this check
            // rather than failing earlier.
            ProcessCheckManager.CheckGetAllError(result.Data);

            return result;
        }

        /// <summary>
        /// Rows that are deleted or that belong to another organization are treated the same as a
        /// missing id, because the filter drops them.
        /// </summary>
        public async Task<ServiceResult<TakeawayAreaDto>> GetAsync(int organizationId, int id)
        {
            ProcessCheckManager.CheckIdError(id);

            using var context = _factory.CreateDbContext();

            var result = new ServiceResult<TakeawayAreaDto>();

            var query =
                context.TakeawayAreas.Where(x => x.Deleted == false && x.Id == id && x.OrganizationId == organizationId)
                    .AsQueryable();

            var select = _querySchema.SelectSummary(query);
            // FirstOrDefaultAsync yields null when nothing matches, and that null is what
            // CheckGetError receives.
            result.Data = await select.FirstOrDefaultAsync();

            ProcessCheckManager.CheckGetError(result.Data);

            return result;
        }

        public async Task<ServiceResult<TakeawayAreaDto>> AddAsync(int organizationId, TakeawayAreaCreateDto data)
        {
            await using var context = _factory.CreateDbContext();

            // The transaction spans only the _AddAsync write; the reload in GetAsync uses a
            // separate context after commit.
            var transactionWrapper = context.BeginTransactionWrapper();

            try
            {
                var takeawayAreaResult = await _AddAsync(organizationId, data, context);
                await transactionWrapper.CommitAsync();

                // Reads the new row's Id from the entity that _AddAsync returns, so the caller
                // gets the same projection as a plain get.
                return await GetAsync(organizationId, takeawayAreaResult.Data.Id);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "Error in AddAsync");
                await transactionWrapper.RollbackAsync();
                throw;
            }
        }


        /// <summary>
        /// Takes the caller's context so its write joins that caller's transaction; the null
        /// default is screened by CheckContextError before use.
        /// </summary>
        private async Task<ServiceResult<TakeawayArea>> _AddAsync(int organizationId, TakeawayAreaCreateDto data,
            PrisarelContext? context = null)
        {
            ProcessCheckManager.CheckContextError(context);
            ProcessCheckManager.CheckOrganizationIdError(organizationId);

            var result = new ServiceResult<TakeawayArea>();
            var takeawayArea = new TakeawayArea();

            // Validation runs before any field is copied, so rejected input never touches the new
            // entity.
            ProcessCheckManager.CheckValidation(_validator.Validate<TakeawayAreaCreateValidator>(data));

            takeawayArea.Name = data.Name;
            takeawayArea.MinimumPrice = data.MinimumPrice;
            // Creation and update stamps both use local time from separate DateTime.Now reads.
            takeawayArea.CreateDate = DateTime.Now;
            takeawayArea.UpdateDate = DateTime.Now;
            takeawayArea.Deleted = false;
            takeawayArea.OrganizationId = organizationId;

            result.Data = await context.AddAsyncExt(takeawayArea);

            ProcessCheckManager.CheckSaveError(result.Data);

            // Replaces whatever AddAsyncExt returned with the tracked entity itself, which is the
            // object AddAsync reads the Id from.
            result.Data = takeawayArea;

            return result;
        }

        public async Task<ServiceResult<TakeawayAreaDto>> UpdateAsync(int id, int organizationId,
            TakeawayAreaUpdateDto data)
        {
            ProcessCheckManager.CheckIdError(id);
            ProcessCheckManager.CheckOrganizationIdError(organizationId);

            await using var context = _factory.CreateDbContext();

            var transactionWrapper = context.BeginTransactionWrapper();

            var result = new ServiceResult<TakeawayArea>();

            try
            {
                // The lookup runs inside the transaction, and the organization filter keeps one
                // organization from editing another's area.
                var takeawayArea = await context.TakeawayAreas.Where(x =>
                                                    x.Id == id && x.Deleted == false && x.OrganizationId == organizationId)
                                                .FirstOrDefaultAsync();

                ProcessCheckManager.CheckGetError(takeawayArea);

                // Existence is checked before validation, so an unknown id is reported even when
                // the payload is also invalid.
                ProcessCheckManager.CheckValidation(_validator.Validate<TakeawayAreaUpdateValidator>(data));


                takeawayArea.Name = data.Name;
                takeawayArea.MinimumPrice = data.MinimumPrice;
                takeawayArea.UpdateDate = DateTime.Now;

                result.Data = await context.UpdateAsyncExt(takeawayArea);

                ProcessCheckManager.CheckUpdateError(result.Data);

                // Commit the transaction

                await transactionWrapper.CommitAsync();
                // The reload happens after commit, on a fresh context opened by GetAsync.
                return await GetAsync(organizationId, takeawayArea.Id);
            }
            catch (Exception ex)
            {
                // Log the exception and rollback the transaction
                Serilog.Log.Error(ex, "Error in UpdateAsync");
                await transactionWrapper.RollbackAsync();
                throw;
            }
        }


        public async Task<ServiceResult<TakeawayArea>> PatchAsync(int id, int organizationId,
            TakeawayAreaPatchDto prm)
        {
            ProcessCheckManager.CheckIdError(id);
            ProcessCheckManager.CheckOrganizationIdError(organizationId);

            await using var context = _factory.CreateDbContext();

            var result = new ServiceResult<TakeawayArea>();

            // Unlike the other lookups this one does not filter on Deleted, so a soft-deleted area
            // can be found here and restored.
            var takeawayArea = await context.TakeawayAreas.Where(x =>
                                                x.Id == id && x.OrganizationId == organizationId)
                                            .FirstOrDefaultAsync();

            ProcessCheckManager.CheckGetError(takeawayArea);

            // A null Deleted leaves the entity unchanged, but the update call below still runs.
            if (prm.Deleted != null)
            {
                takeawayArea.Deleted = prm.Deleted.Value;
                takeawayArea.UpdateDate = DateTime.Now;
            }

            // No transaction wraps this write, and the raw entity rather than a DTO is returned.
            result.Data = await context.UpdateAndLogChangesAsync(takeawayArea);

            ProcessCheckManager.CheckUpdateError(result.Data);

            return result;
        }

        /// <summary>
        /// Only id is checked up front; organizationId reaches the query unchecked.
        /// </summary>
        public async Task<ServiceResult<TakeawayArea>> DeleteAsync(int id, int organizationId)
        {
            //validation
            ProcessCheckManager.CheckIdError(id);

            using var context = _factory.CreateDbContext();

            var result = new ServiceResult<TakeawayArea>();

            // Only live rows qualify, so deleting an area that is already soft-deleted fails the
            // get check instead of deleting it twice.
            var takeawayArea = await context.TakeawayAreas.Where(x => x.Id == id && x.Deleted == false
                                                                                 && x.OrganizationId == organizationId)
                                                          .FirstOrDefaultAsync();

            ProcessCheckManager.CheckGetError(takeawayArea);

            // The outcome of SoftDeleteAsync is handed to the delete check, and result.Data is
            // never assigned in this method.
            ProcessCheckManager.CheckDeleteError(await context.SoftDeleteAsync(takeawayArea));

            return result;
        }
    }
}
