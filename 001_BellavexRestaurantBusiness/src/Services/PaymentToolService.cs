/*
 * Manages payment tool records, opening a fresh context from the factory for each call. Reads
 * project rows through the query schema's summary selection into DTOs. Writes validate the
 * incoming DTO and reject duplicate names before saving, then re-read the saved row through
 * GetAsync so callers get the same DTO shape as a read. Deletion is soft: it sets the Deleted flag
 * and keeps the row. Each step is checked through ProcessCheckManager.
 */
using FluentValidation;
using Microsoft.EntityFrameworkCore;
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

namespace Bellavex.Restaurant.Business.Services
{
    public class PaymentToolService
    {
        private readonly DbContextFactory _factory;
        private readonly PaymentToolQuery _querySchema;
        private readonly ValidatorManager _validator;

        public PaymentToolService(DbContextFactory factory, PaymentToolQuery querySchema, ValidatorManager validator)
        {
            _factory = factory;
            _querySchema = querySchema;
            _validator = validator;
        }

        public async Task<ServiceResult<List<PaymentToolDto>>> GetAllAsync(PaymentToolGetAllParams prm)
        {
            using var context = _factory.CreateDbContext();

            var result = new ServiceResult<List<PaymentToolDto>>();

            // The Deleted filter comes from the caller, so one method lists either active or
            // soft-deleted tools. Any further narrowing is left to the query schema's Filter.
            var query = context.PaymentTools
                .Where(x => x.Deleted == prm.Deleted)
                .AsQueryable();

            query = _querySchema.Filter(query, prm);

            result.Data = await _querySchema.SelectSummary(query).ToListAsync();

            ProcessCheckManager.CheckGetAllError(result.Data);

            return result;
        }

        public async Task<ServiceResult<PaymentToolDto>> GetAsync(int id)
        {
            using var context = _factory.CreateDbContext();

            var result = new ServiceResult<PaymentToolDto>();

            ProcessCheckManager.CheckIdError(id);

            // Only non-deleted rows are found here, so Add and Update, which finish through this
            // method, also depend on the saved row being active. The read is untracked because
            // nothing is changed.
            var data = context.PaymentTools.Where(x => x.Deleted == false && x.Id == id).AsNoTracking();

            result.Data = await _querySchema.SelectSummary(data).FirstOrDefaultAsync();

            ProcessCheckManager.CheckGetError(result.Data);

            return result;
        }

        public async Task<ServiceResult<PaymentToolDto>> AddAsync(PaymentToolCreateDto data)
        {
            using var context = _factory.CreateDbContext();

            var transactionWrapper = context.BeginTransactionWrapper();

            var result = new ServiceResult<PaymentTool>();

            try
            {
                result = await AddActionAsync(data, context);

                await transactionWrapper.CommitAsync();

                // This runs after CommitAsync because GetAsync opens its own context. The new row
                // must be committed before that separate context reads it by Id.
                return await GetAsync(result.Data.Id);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, $"PaymentToolService.AddAsync");

                // The transaction is rolled back before rethrowing, so the caller still receives
                // the original exception.
                await transactionWrapper.RollbackAsync();

                throw;
            }
        }

        public async Task CheckNameAlreadyAsync(string name, int id = 0)
        {
            using var context = _factory.CreateDbContext();

            // An id of 0 excludes no row, which fits creation. On update, the row's own id is
            // excluded, so keeping the current name passes. Both sides are lowered, so "Cash" and
            // "cash" clash. Deleted is not filtered, so names of soft-deleted tools also count.
            var checkType = await context.PaymentTools
                .Where(x => (id == 0 || x.Id != id) && x.Name.ToLower().Equals(name.ToLower()))
                .FirstOrDefaultAsync();

            if (checkType != null)
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.NameAlreadyExists);
        }

        /// <summary>
        /// The context parameter defaults to null but is checked at once. AddAsync passes its
        /// transactional context so the insert belongs to that transaction.
        /// </summary>
        public async Task<ServiceResult<PaymentTool>> AddActionAsync(PaymentToolCreateDto data, PrisarelContext context = null)
        {
            var result = new ServiceResult<PaymentTool>();

            ProcessCheckManager.CheckContextError(context);

            var validatorResult = _validator.Validate<PaymentToolCreateValidator>(data);

            ProcessCheckManager.CheckValidation(validatorResult);

            await CheckNameAlreadyAsync(data.Name);

            var enti = new PaymentTool();

            enti.Name = data.Name;
            // Creation and update stamps start equal, both in local time.
            enti.CreateDate = DateTime.Now;
            enti.UpdateDate = DateTime.Now;
            enti.ErpIntegrationKey = data.ErpIntegrationKey;
            enti.Deleted = false;
            enti.PaymentMethodId = data.PaymentMethodId;

            result.Data = await context.AddAsyncExt(enti);

            ProcessCheckManager.CheckSaveError(result.Data);

            // Data is replaced with the entity itself so the caller can read the Id assigned on
            // save.
            result.Data = enti;

            return result;
        }

        public async Task<ServiceResult<PaymentToolDto>> UpdateAsync(int id, PaymentToolUpdateDto data)
        {
            ProcessCheckManager.CheckIdError(id);

            using var context = _factory.CreateDbContext();

            var result = new ServiceResult<PaymentTool>();

            var validatorResult = _validator.Validate<PaymentToolUpdateValidator>(data);

            ProcessCheckManager.CheckValidation(validatorResult);

            // This lookup does not filter on Deleted, unlike GetAsync, which is used for the final
            // read.
            var enti = await context.PaymentTools.Where(x => x.Id == id).FirstOrDefaultAsync();

            ProcessCheckManager.CheckGetError(enti);

            // The name check runs after the row is confirmed to exist and passes its id, so the
            // row's own name is ignored.
            await CheckNameAlreadyAsync(data.Name, id);

            enti.Name = data.Name;
            enti.UpdateDate = DateTime.Now;
            enti.ErpIntegrationKey = data?.ErpIntegrationKey;
            enti.PaymentMethodId = data.PaymentMethodId;

            result.Data = await context.UpdateAndLogChangesAsync(enti);

            ProcessCheckManager.CheckUpdateError(result.Data);

            return await GetAsync(enti.Id);
        }

        public async Task<ProcessResult> DeleteAsync(int id)
        {
            ProcessCheckManager.CheckIdError(id);

            using var context = _factory.CreateDbContext();

            var result = new ProcessResult();

            var data = await context.GetAsync<PaymentTool>(id);

            ProcessCheckManager.CheckGetError(data);

            // Setting the flag instead of removing the row keeps it available to GetAllAsync when
            // Deleted is requested.
            data.Deleted = true;

            ProcessCheckManager.CheckUpdateError(await context.UpdateAndLogChangesAsync(data));

            return result;
        }

        public async Task<ProcessResult> PatchAsync(int id, PatchPaymentToolDto data)
        {
            ProcessCheckManager.CheckIdError(id);

            using var context = _factory.CreateDbContext();

            var result = new ProcessResult();

            var paymenttool = await context.PaymentTools.Where(x => x.Id == id).FirstOrDefaultAsync();

            ProcessCheckManager.CheckGetError(paymenttool);

            // Deleted is nullable here: the test holds only when a value is present, so null
            // leaves the flag as it is. The row is still saved either way.
            if (data.Deleted == true || data.Deleted == false)
            {
                paymenttool.Deleted = data.Deleted.Value;
            }

            ProcessCheckManager.CheckUpdateError(await context.UpdateAndLogChangesAsync(paymenttool));

            return result;
        }
    }
}
