/*
 * Exposes create, read, update, patch and soft-delete operations for Monitor records, each opening
 * its own context from the factory and disposing it when the call ends. Reads start from the
 * Deleted flag, narrow by search text and the query schema's filters, then pick one projection.
 * Each outcome is passed to a ProcessCheckManager check before the ServiceResult wrapper is
 * returned. AddAsync is the only method wrapped in a transaction: it inserts through _AddAsync,
 * commits, and then re-reads the row through GetAsync. UpdateAsync also re-reads through GetAsync,
 * while PatchAsync returns the saved entity as it is.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Config;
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

namespace Bellavex.Restaurant.Business
{
    public class MonitorService
    {
        private readonly DbContextFactory _factory;
        private readonly AppConfig? _config;
        private readonly OrganizationBehaviorManagement _management;
        /// <summary>
        /// Supplies the extra filtering and the detail, key-value and summary projections that the
        /// read methods apply.
        /// </summary>
        private readonly MonitorQuery _querySchema;
        private readonly ValidatorManager _validator;
        public MonitorService(DbContextFactory factory, OrganizationBehaviorManagement management, AppConfig? config, MonitorQuery querySchema, ValidatorManager validator)
        {
            _factory = factory;
            _querySchema = querySchema;
            _management = management;
            _config = config;
            _validator = validator;
        }

        #region GetAll
        public async Task<ServiceResult<List<Monitor>>> GetAllAsync(MonitorGetAllParams prm)
        {
            await using PrisarelContext context = _factory.CreateDbContext();
            ServiceResult<List<Monitor>> result = new ServiceResult<List<Monitor>>();
            // The flag is matched exactly, so passing Deleted = true lists only soft-deleted
            // monitors rather than adding them to live ones.
            IQueryable<Monitor> query = context.Monitors.Where(x => x.Deleted == prm.Deleted).AsQueryable();
            if (!string.IsNullOrEmpty(prm.Search))
            {
                query = query.Where(x => x.Name.Contains(prm.Search));
            }

            // Schema filters run after the name search, so both narrow the same query.
            query = _querySchema.Filter(query, prm);

            // Projection precedence: Detail wins even when KeyValue is also set, and summary is
            // used only when both are false.
            if (prm.Detail)
            {
                query = _querySchema.SelectDetail(query, 0, 0);
            }
            else if (prm.KeyValue)
            {
                query = _querySchema.SelectKeyValue(query, 0, 0);
            }
            else
            {
                query = _querySchema.SelectSummary(query, 0, 0);
            }

            result.Data = await query.ToListAsync();
            ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.MonitorNotFound);
            return result;
        }
        #endregion

        #region Get
        public async Task<ServiceResult<Monitor>> GetAsync(int id, bool summary = false)
        {
            await using PrisarelContext context = _factory.CreateDbContext();
            ServiceResult<Monitor> result = new ServiceResult<Monitor>();
            // Soft-deleted rows are excluded here, so fetching a deleted id fails the not-found
            // check.
            IQueryable<Monitor> query = context.Monitors.Where(x => x.Deleted == false && x.Id == id).AsQueryable();

            // The default summary = false gives the detail projection, which Add and Update rely
            // on when they re-read.
            query = summary ?
                _querySchema.SelectSummary(query, 0, 0) :
                _querySchema.SelectDetail(query, 0, 0);

            result.Data = await query.FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.MonitorNotFound);
            return result;
        }
        #endregion

        #region Add
        public async Task<ServiceResult<Monitor>> AddAsync(MonitorCreateDto data, int organizationId)
        {
            await using PrisarelContext context = _factory.CreateDbContext();
            var transactionWrapper = context.BeginTransactionWrapper();
            try
            {
                var result = await _AddAsync(data, organizationId, context);
                await transactionWrapper.CommitAsync();
                // The re-read runs after the commit on a fresh context, so it sees the committed
                // row in the detail projection instead of the raw inserted entity.
                return await GetAsync(result.Data.Id);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "Error in MonitorService.AddAsync");
                await transactionWrapper.RollbackAsync();
                throw;
            }
        }
        /// <summary>
        /// The context is optional in the signature, but CheckContextError guards it, which is what
        /// the null-forgiving operator on the insert relies on.
        /// </summary>
        async Task<ServiceResult<Monitor>> _AddAsync(MonitorCreateDto data, int organizationId, PrisarelContext? context = null)
        {
            ProcessCheckManager.CheckContextError(context);

            ServiceResult<Monitor> result = new ServiceResult<Monitor>();
            Monitor entity = new Monitor();

            // Validation runs before any field is copied, so invalid input never reaches the
            // entity.
            ProcessCheckManager.CheckValidation(_validator.Validate<MonitorCreateValidator>(data));

            entity.Name = data.Name;
            entity.Deleted = false;
            entity.OrganizationId = organizationId;
            // Each timestamp reads DateTime.Now on its own, in local time, so CreateDate and
            // UpdateDate can differ by a few ticks.
            entity.CreateDate = DateTime.Now;
            entity.UpdateDate = DateTime.Now;

            result.Data = await context!.AddAsyncExt(entity);
            ProcessCheckManager.CheckSaveError(result.Data);


            // The entity is put back into Data after the save check, so AddAsync reads the Id from
            // the instance it built.
            result.Data = entity;
            return result;
        }
        #endregion

        #region Update
        public async Task<ServiceResult<Monitor>> UpdateAsync(int id, MonitorUpdateDto data)
        {
            ProcessCheckManager.CheckIdError(id);
            await using PrisarelContext context = _factory.CreateDbContext();
            ServiceResult<Monitor> result = new ServiceResult<Monitor>();

            // This runs without a transaction; the not-found check comes before validation, so a
            // missing id is reported even when the data is also invalid.
            var entity = await context.GetAsync<Monitor>(id);
            ProcessCheckManager.CheckGetError(entity, ErrorTypeEnum.MonitorNotFound);
            ProcessCheckManager.CheckValidation(_validator.Validate<MonitorUpdateValidator>(data));

            // Only Name and UpdateDate change; other columns keep their stored values.
            entity.Name = data.Name;
            entity.UpdateDate = DateTime.Now;

            result.Data = await context.UpdateAndLogChangesAsync(entity);
            ProcessCheckManager.CheckUpdateError(result.Data);

            return await GetAsync(entity.Id);
        }
        #endregion

        #region Patch
        public async Task<ServiceResult<Monitor>> PatchAsync(int id, MonitorPatchParams prm)
        {
            ProcessCheckManager.CheckIdError(id);
            await using PrisarelContext context = _factory.CreateDbContext();
            ServiceResult<Monitor> result = new ServiceResult<Monitor>();

            var entity = await context.GetAsync<Monitor>(id, null, true);
            ProcessCheckManager.CheckGetError(entity, ErrorTypeEnum.MonitorNotFound);

            // A null Deleted leaves the flag unchanged, so an empty patch still saves and logs
            // with no field altered; UpdateDate is not touched here.
            if (prm.Deleted != null) entity.Deleted = prm.Deleted.Value;

            result.Data = await context.UpdateAndLogChangesAsync(entity);
            ProcessCheckManager.CheckUpdateError(result.Data);

            // Unlike UpdateAsync, this returns the saved entity rather than re-reading it through
            // GetAsync.
            return result;
        }
        #endregion

        #region Delete
        public async Task<ServiceResult<Monitor>> DeleteAsync(int id)
        {
            ProcessCheckManager.CheckIdError(id);
            await using PrisarelContext context = _factory.CreateDbContext();
            ServiceResult<Monitor> result = new ServiceResult<Monitor>();

            var entity = await context.GetAsync<Monitor>(id);
            ProcessCheckManager.CheckGetError(entity, ErrorTypeEnum.MonitorNotFound);
            // The entity is handed to SoftDeleteAsync, and its outcome goes to CheckDeleteError.
            ProcessCheckManager.CheckDeleteError(await context.SoftDeleteAsync(entity));

            // The returned result carries no Data; callers learn of success only because no error
            // was raised.
            return result;
        }
        #endregion
    }
}
