/*
 * Reads and maintains the printer names registered for each client. Two read methods return
 * non-deleted PrinterClientDevice rows projected to DTOs through PrinterClientQuery. UpdateAsync
 * brings a client's stored names in line with a submitted list. Every method opens its own context
 * from DbContextFactory and disposes it on return, so no tracked entities are shared between
 * calls. Devices are retired by setting the Deleted flag; no method here removes rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Query;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restoran.Guids;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.Business.Services
{
    public class PrinterClientDeviceService
    {
        /// <summary>
        /// Builds the DTO projection for both read methods, so the shape returned by them stays
        /// identical.
        /// </summary>
        private readonly PrinterClientQuery _querySchema;
        private readonly ValidatorManager _validator;
        private readonly DbContextFactory _factory;

        public PrinterClientDeviceService(PrinterClientQuery querySchema, ValidatorManager validator,
            DbContextFactory factory)
        {
            _querySchema = querySchema;
            _validator = validator;
            _factory = factory;
        }

        /// <summary>
        /// Returns every non-deleted device across all clients, then hands the list to
        /// CheckGetError with the not-found error type.
        /// </summary>
        public async Task<ServiceResult<List<PrinterClientDeviceDto>>> GetAllPrinterClientDevice()
        {
            using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<PrinterClientDeviceDto>>();
            IQueryable<PrinterClientDevice> query =
                context.PrinterClientDevices.Where(x => x.Deleted == false);
            var selectQuery = _querySchema.SelectPrinterClientDevice(query, 0, 0);
            result.Data =
                await selectQuery.ToListAsync();

            ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.PrinterClientDeviceNotFound);

            return result;
        }

        public async Task<ServiceResult<List<PrinterClientDeviceDto>>> GetPrinterClientDevice(string clientUuid)
        {
            // The id check runs before a context is created, so an invalid uuid never opens a
            // database connection.
            ProcessCheckManager.CheckIdError(clientUuid);
            using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<PrinterClientDeviceDto>>();
            IQueryable<PrinterClientDevice> query = context.PrinterClientDevices.Where(x => x.Deleted == false && x.ClientUuid == clientUuid);
            var selectQuery = _querySchema.SelectPrinterClientDevice(query, 0, 0);
            result.Data =
                await selectQuery.ToListAsync();

            ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.PrinterClientDeviceNotFound);

            return result;
        }

        /// <summary>
        /// Treats PrinterNameList as the complete desired set for the client. For example, with
        /// stored names A and B and an incoming list of b and C, A is marked deleted, B is kept
        /// because names are matched with Equal_Invariant_CI, and C is inserted. An empty list
        /// marks every stored device deleted.
        /// </summary>
        public async Task<ServiceResult<ProcessResult>> UpdateAsync(PrinterClientDeviceCreateDto data)
        {
            ProcessCheckManager.CheckIdError(data.ClientUuid);
            await using var ctx = _factory.CreateDbContext();
            // All deletions and inserts share this transaction, so the catch block can undo both
            // together.
            var tx = ctx.BeginTransactionWrapper();
            var result = new ServiceResult<ProcessResult>();

            try
            {
                // Only live rows are loaded; devices already marked deleted are neither revived
                // nor compared again.
                var existingDevices = await ctx.PrinterClientDevices.Where(x => x.ClientUuid == data.ClientUuid && !x.Deleted).ToListAsync();

                if (existingDevices.Count > 0)
                {
                    List<PrinterClientDevice> updateList = new List<PrinterClientDevice>();
                    existingDevices.ForEach(device =>
                    {
                        // A stored device whose name appears in the incoming list is left
                        // untouched.
                        if (data.PrinterNameList.Any(x => x.PrinterName.Equal_Invariant_CI(device.PrinterName)))
                        {
                            return;
                        }

                        device.Deleted = true;
                        updateList.Add(device);
                    });
                    if (updateList.HasItems())
                    {
                        ProcessCheckManager.CheckUpdateError(await ctx.UpdateRangeAsyncExt(updateList));
                    }
                }
                // Validation runs after the deletions are saved but still inside the transaction,
                // so an exception thrown here is rolled back with them.
                ProcessCheckManager.CheckValidation(_validator.Validate<PrinterClientDeviceListValidator>(data));
                List<PrinterClientDevice> clientNewList = new List<PrinterClientDevice>();
                data.PrinterNameList.ForEach(deviceName =>
                {
                    // Checked against existingDevices rather than clientNewList, so only names
                    // already stored are skipped.
                    if (existingDevices.Any(x => x.PrinterName.Equal_Invariant_CI(deviceName.PrinterName)))
                    {
                        return;
                    }
                    clientNewList.Add(new PrinterClientDevice
                    {
                        CreateDate = DateTime.Now,
                        Deleted = false,
                        PrinterName = deviceName.PrinterName,
                        ClientUuid = data.ClientUuid
                    });
                });
                if (clientNewList.HasItems())
                {
                    ProcessCheckManager.CheckRangeSaveError(await ctx.AddRangeAsyncExt(clientNewList));
                }
                // The returned result carries no Data; callers only learn of failure through the
                // exception path.
                await tx.CommitAsync();
                return result;
            }
            catch (Exception e)
            {
                // Logs, rolls back and rethrows, so the caller still sees the original exception.
                Serilog.Log.Error(e, "Can not add or update printer device");
                await tx.RollbackAsync();
                throw;
            }
        }
    }
}
