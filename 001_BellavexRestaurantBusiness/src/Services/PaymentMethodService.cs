/*
 * Reads, creates, updates and soft-deletes payment method records. Each public method opens its
 * own database context from the factory and disposes it on return. Reads filter on the Deleted
 * flag and shape rows through the query schema's projections. Writes validate the input, enforce
 * case-insensitive name uniqueness, then save through context extension methods. AddAsync runs
 * AddActionAsync inside a transaction on one context, commits, and only then reloads the new row
 * through GetAsync on a fresh context.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Serilog;
using Bellavex.Restaurant.Business;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Bellavex.Restaurant.Business.Services
{
    public class PaymentMethodService
    {
        private readonly DbContextFactory _factory;
        /// <summary>
        /// Supplies the extra filtering applied after the Deleted check, and the projections to
        /// summary and key-value DTOs.
        /// </summary>
        private readonly PaymentMethodQuery _querySchema;
        private readonly ValidatorManager _validator;
        public PaymentMethodService(DbContextFactory factory, PaymentMethodQuery querySchema, ValidatorManager validator)
        {
            _factory = factory;
            _querySchema = querySchema;
            _validator = validator;
        }

        public async Task<ServiceResult<List<PaymentMethodDto>>> GetAllSummaryAsync(PaymentMethodGetAllParams prm)
        {
            using PrisarelContext context = _factory.CreateDbContext();
            ServiceResult<List<PaymentMethodDto>> result = new ServiceResult<List<PaymentMethodDto>>();
            // Deleted rows are listed only when prm.Deleted is true, and live rows only when it is
            // false; the query schema then narrows the set further from the same params.
            var queryData = context.PaymentMethods.Where(x => x.Deleted == prm.Deleted).AsQueryable();
            queryData = _querySchema.Filter(queryData, prm);

            result.Data = await _querySchema.SelectSummary(queryData).ToListAsync();
            ProcessCheckManager.CheckGetAllError(result.Data);
            return result;
        }

        public async Task<ServiceResult<List<PaymentMethodKeyValueDto>>> GetAllKeyValueAsync(PaymentMethodGetAllParams prm)
        {
            using PrisarelContext context = _factory.CreateDbContext();
            ServiceResult<List<PaymentMethodKeyValueDto>> result = new ServiceResult<List<PaymentMethodKeyValueDto>>();
            var queryData = context.PaymentMethods.Where(x => x.Deleted == prm.Deleted).AsQueryable();
            queryData = _querySchema.Filter(queryData, prm);

            result.Data = await _querySchema.SelectKeyValue(queryData).ToListAsync();
            ProcessCheckManager.CheckGetAllError(result.Data);
            return result;
        }

        public async Task<ServiceResult<PaymentMethodDto>> GetAsync(int id)
        {
            using PrisarelContext context = _factory.CreateDbContext();
            ServiceResult<PaymentMethodDto> result = new ServiceResult<PaymentMethodDto>();
            ProcessCheckManager.CheckIdError(id);
            // Only non-deleted rows match, so a soft-deleted id reaches CheckGetError with null
            // Data. AsNoTracking suits a read whose entity is never saved.
            Task<PaymentMethodDto> queryData = _querySchema.SelectSummary(context.PaymentMethods.Where(x => x.Deleted == false && x.Id == id).AsNoTracking()).FirstOrDefaultAsync();
            result.Data = await queryData;
            ProcessCheckManager.CheckGetError(result.Data);

            return result;

        }

        public async Task<ServiceResult<PaymentMethodDto>> AddAsync(PaymentMethodCreateDto data)
        {
            using PrisarelContext context = _factory.CreateDbContext();
            // The transaction lives on this context, which is why AddActionAsync is handed this
            // same context rather than creating its own.
            DbContextTransactionWrapper transactionWrapper = context.BeginTransactionWrapper();
            ServiceResult<PaymentMethod> result = new ServiceResult<PaymentMethod>();
            try
            {

                result = await AddActionAsync(data, context);

                await transactionWrapper.CommitAsync();


                // The reload runs after the commit and on a new context, so it reads the committed
                // row and returns it in its DTO shape.
                return await GetAsync(result.Data.Id);

            }
            catch (System.Exception e)
            {
                Log.Error(e, $"{nameof(PaymentMethodService)}.AddAsync");
                // Undoes the insert, then rethrows the original exception to the caller.
                await transactionWrapper.RollbackAsync();
                throw;
            }
        }

        /// <summary>
        /// Takes the caller's context so that the insert joins the caller's transaction; the null
        /// default is passed to CheckContextError, so callers are expected to supply a context.
        /// </summary>
        public async Task<ServiceResult<PaymentMethod>> AddActionAsync(PaymentMethodCreateDto data, PrisarelContext context = null)
        {
            ServiceResult<PaymentMethod> result = new ServiceResult<PaymentMethod>();

            ProcessCheckManager.CheckContextError(context);
            ProcessCheckManager.CheckValidation(_validator.Validate<PaymentMethodCreateValidator>(data));

            // The uniqueness check opens its own context, so it cannot see unsaved changes tracked
            // by the context passed in here.
            await CheckNameAlreadyAsync(data.Name);

            // New rows are never system defined or deleted, and both dates start from local time.
            PaymentMethod insertingPaymentMethod = new PaymentMethod()
            {
                Name = data.Name,
                CustomerSelect = data.CustomerSelect,
                CreateDate = DateTime.Now,
                UpdateDate = DateTime.Now,
                ErpIntegrationKey = data.ErpIntegrationKey,
                UsePayment = data.UsePayment,
                UseTakeaway = data.UseTakeaway,
                PaymentSourceId = data.PaymentSourceId,
                SystemDefined = false,
                Deleted = false
            };
            result.Data = await context.AddAsyncExt(insertingPaymentMethod);
            ProcessCheckManager.CheckSaveError(result.Data);

            // Data is set back to the inserted instance, which is the object AddAsync reads the Id
            // from.
            result.Data = insertingPaymentMethod;
            return result;

        }

        /// <summary>
        /// An id of 0 checks every row; any other id excludes that row, so a record can keep its
        /// own name. Deleted rows are not filtered out, so their names count too. Example: with row
        /// 3 named "CASH", checking "Cash" with id 0 conflicts, while checking it with id 3 does
        /// not.
        /// </summary>
        public async Task CheckNameAlreadyAsync(string name, int id = 0)
        {
            using PrisarelContext context = _factory.CreateDbContext();
            if ((await context.PaymentMethods.Where(x => ((id == 0 || x.Id != id) && x.Name.ToLower().Equals(name.ToLower()))).FirstOrDefaultAsync()) != null)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.NameAlreadyExists);
            }
        }

        public async Task<ServiceResult<PaymentMethodDto>> UpdateAsync(int id, PaymentMethodUpdateDto data)
        {
            ProcessCheckManager.CheckIdError(id);
            using PrisarelContext context = _factory.CreateDbContext();
            ServiceResult<PaymentMethod> result = new ServiceResult<PaymentMethod>();
            ProcessCheckManager.CheckValidation(_validator.Validate<PaymentMethodUpdateValidator>(data));
            // The row is loaded through this context so that the edits below are saved through the
            // same context.
            var paymentMethod = await context.GetAsync<PaymentMethod>(id);
            ProcessCheckManager.CheckGetError(paymentMethod);

            await CheckNameAlreadyAsync(data.Name, id);

            // Only the editable fields and UpdateDate change; CreateDate, SystemDefined and
            // Deleted keep their stored values.
            paymentMethod.Name = data.Name;
            paymentMethod.CustomerSelect = data.CustomerSelect;
            paymentMethod.ErpIntegrationKey = data.ErpIntegrationKey;
            paymentMethod.UpdateDate = DateTime.Now;
            paymentMethod.UsePayment = data.UsePayment;
            paymentMethod.UseTakeaway = data.UseTakeaway;
            paymentMethod.PaymentSourceId = data.PaymentSourceId;
            result.Data = await context.UpdateAndLogChangesAsync<PaymentMethod>(paymentMethod);
            ProcessCheckManager.CheckUpdateError(result.Data);

            return await GetAsync(paymentMethod.Id);
        }

        public async Task<ProcessResult> DeleteAsync(int id)
        {
            ProcessCheckManager.CheckIdError(id);
            using PrisarelContext context = _factory.CreateDbContext();
            ProcessResult result = new ProcessResult();
            var payMethod = await context.GetAsync<PaymentMethod>(id);

            ProcessCheckManager.CheckGetError(payMethod);
            // System-defined methods cannot be deleted; other methods are soft-deleted by setting
            // the flag rather than being removed.
            if (payMethod.SystemDefined)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.PaymentMethodCannotOperation);
            }
            payMethod.Deleted = true;
            ProcessCheckManager.CheckUpdateError(await context.UpdateAndLogChangesAsync(payMethod));

            return result;
        }
        public async Task<ProcessResult> PatchAsync(int id, PatchPaymentMethodDto data)
        {
            ProcessCheckManager.CheckIdError(id);
            using PrisarelContext context = _factory.CreateDbContext();
            ProcessResult result = new ProcessResult();
            // Matches the row whether or not it is deleted, so a patch can restore a soft-deleted
            // method. No SystemDefined check is made here, unlike in DeleteAsync.
            var payMethod = await context.PaymentMethods.Where(x => x.Id == id).FirstOrDefaultAsync();

            ProcessCheckManager.CheckGetError(payMethod);
            if (data.Deleted.HasValue)
            {
                payMethod.Deleted = data.Deleted.Value;
            }

            // The save runs even when Deleted was not given, in which case no field has changed.
            ProcessCheckManager.CheckUpdateError(await context.UpdateAndLogChangesAsync(payMethod));

            return result;
        }
    }
}
