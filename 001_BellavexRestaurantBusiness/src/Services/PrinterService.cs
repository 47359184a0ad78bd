/*
 * Manages printer records for one organization: listing, reading, creating, updating, patching and
 * soft-deleting them through Entity Framework. Each public method checks its ids, creates its own
 * context from the factory and disposes it when done. Create and update run inside a transaction
 * wrapper. After committing, they return the saved printer by calling GetAsync, which reads it
 * back through a fresh context. Printer name and client UUID are always copied from the linked
 * client device rather than taken from the incoming data.
 */
using Microsoft.EntityFrameworkCore;
using Serilog;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services;

public class PrinterService
{
    /// <summary>
    /// Used once per public call to open a short-lived context, so no tracked entities are shared
    /// between calls.
    /// </summary>
    private readonly DbContextFactory _factory;
    /// <summary>
    /// Builds the projections to DTOs and the extra list filters, so list and read methods share
    /// one shape.
    /// </summary>
    private readonly PrinterQuery _querySchema;
    private readonly ValidatorManager _validator;

    public PrinterService(DbContextFactory factory, PrinterQuery querySchema, ValidatorManager validator)
    {
        _factory = factory;
        _querySchema = querySchema;
        _validator = validator;
    }

    public async Task<ServiceResult<List<PrinterDto>>> GetAllSummaryAsync(PrinterGetAllParams prm, int organizationId)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = _factory.CreateDbContext();
        var result = new ServiceResult<List<PrinterDto>>();

        // The caller's Deleted flag picks live or soft-deleted rows; deleted rows are not excluded
        // by default here.
        var sqlQuery = context.Printers.Where(x => x.Deleted == prm.Deleted)
            .Where(x => x.OrganizationId == organizationId);

        sqlQuery = CheckParameter(prm, sqlQuery);
        var query = _querySchema.SelectSummary(sqlQuery);

        result.Data = await query.ToListAsync();
        ProcessCheckManager.CheckGetAllError(result.Data);

        return result;
    }

    public async Task<ServiceResult<List<PrinterKeyValueDto>>> GetAllKeyValueAsync(PrinterGetAllParams prm,
        int organizationId)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = _factory.CreateDbContext();
        var result = new ServiceResult<List<PrinterKeyValueDto>>();

        var sqlQuery = context.Printers.Where(x => x.Deleted == prm.Deleted)
            .Where(x => x.OrganizationId == organizationId);

        sqlQuery = CheckParameter(prm, sqlQuery);
        var query = _querySchema.SelectKeyValue(sqlQuery);

        result.Data = await query.ToListAsync();
        ProcessCheckManager.CheckGetAllError(result.Data);

        return result;
    }

    /// <summary>
    /// Only composes the IQueryable and runs nothing. A non-empty Search adds a substring match on
    /// Name, then the query schema applies its own filters from the same parameters.
    /// </summary>
    private IQueryable<Printer> CheckParameter(PrinterGetAllParams prm, IQueryable<Printer> query)
    {
        if (!string.IsNullOrEmpty(prm.Search))
        {
            query = query.Where(x => x.Name.Contains(prm.Search));
        }

        query = _querySchema.Filter(query, prm);

        return query;
    }

    public async Task<ServiceResult<PrinterDto>> GetAsync(int id, int organizationId)
    {
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = _factory.CreateDbContext();
        var result = new ServiceResult<PrinterDto>();
        // Unlike PatchAsync and DeleteAsync, this lookup skips soft-deleted rows, so a deleted
        // printer reads as not found.
        var sqlQuery = context.Printers.Where(x => x.Id == id && !x.Deleted)
            .Where(x => x.OrganizationId == organizationId);

        var query = _querySchema.SelectSummary(sqlQuery);

        result.Data = await query.FirstOrDefaultAsync();
        ProcessCheckManager.CheckGetError(result.Data);

        return result;
    }

    public async Task<ServiceResult<PrinterDto>> AddAsync(PrinterCreateDto data, int organizationId)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        await using var context = _factory.CreateDbContext();

        // The transaction covers everything _AddAsync saves, including the product links. Any
        // exception rolls it back and is rethrown after logging.
        await using var transactionWrapper = context.BeginTransactionWrapper();
        try
        {
            var printer = await _AddAsync(data, organizationId, context);
            await transactionWrapper.CommitAsync();
            // Runs only after commit and uses its own context, so the returned DTO reflects the
            // committed row and its generated Id.
            return await GetAsync(printer.Data.Id, organizationId);
        }
        catch (Exception e)
        {
            Log.Error(e, "Can not add printer");
            await transactionWrapper.RollbackAsync();
            throw;
        }
    }

    /// <summary>
    /// Needs the caller's context so its writes join the caller's transaction. The null default is
    /// rejected by CheckContextError.
    /// </summary>
    private async Task<ServiceResult<Printer>> _AddAsync(PrinterCreateDto data, int organizationId,
        PrisarelContext context = null)
    {
        ProcessCheckManager.CheckContextError(context);
        var result = new ServiceResult<Printer>();
        var printer = new Printer();
        // Validation runs before any database read, so invalid input never triggers the device
        // lookup.
        ProcessCheckManager.CheckValidation(_validator.Validate<PrinterCreateValidator>(data));


        // The device is looked up by id alone. A missing device raises PrinterClientDeviceNotFound
        // instead of a generic not-found error.
        var client = await context.PrinterClientDevices.FirstOrDefaultAsync(x => x.Id == data.PrinterClientDeviceId);
        ProcessCheckManager.CheckGetError(client, ErrorTypeEnum.PrinterClientDeviceNotFound);

        printer.Name = data.Name;
        printer.PrinterName = client.PrinterName;
        printer.ClientUUID = client.ClientUuid;
        printer.PrinterClientDeviceId = client.Id;
        printer.Deleted = false;
        printer.CreateDate = DateTime.Now;
        printer.OrganizationId = organizationId;
        printer.UpdateDate = DateTime.Now;
        printer.TableGroupId = data.TableGroupId;
        printer.PrinterTypeId = data.PrinterTypeId;
        printer.ServeWriter = data.ServeWriter;
        printer.ComeGetWriter = data.ComeGetWriter;
        printer.SelfServiceWriter = data.SelfServiceWriter;
        printer.NamedServiceWriter = data.NamedServiceWriter;
        printer.PacketWriter = data.PacketWriter;
        printer.AnyTimeWriter = data.AnyTimeWriter;
        printer.IsActive = data.IsActive;

        // Each product id becomes one link row, so ProductIds [3, 7] creates two ProductPrinter
        // entries. An empty array leaves Products unset and adds no links.
        if (data.ProductIds.Length > 0)
        {
            printer.Products = new List<ProductPrinter>();
            foreach (var pid in data.ProductIds)
            {
                printer.Products.Add(new ProductPrinter { ProductId = pid });
            }
        }

        // The helper's return value is only used for the save check. It is then replaced by the
        // tracked printer, whose Id is needed by AddAsync.
        result.Data = await context.AddAsyncExt(printer);
        ProcessCheckManager.CheckSaveError(result.Data);

        result.Data = printer;
        return result;
    }

    public async Task<ServiceResult<PrinterDto>> UpdateAsync(int id, PrinterUpdateDto data, int organizationId)
    {
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = _factory.CreateDbContext();
        await using var transactionWrapper = context.BeginTransactionWrapper();

        var result = new ServiceResult<Printer>();

        try
        {
            // Products is loaded so that the replacement list below is compared against the
            // existing links in the change tracker.
            var printerQuery = await context.Printers.Include(y => y.Products).Where(x => x.Id == id)
                .Where(x => x.Deleted == false)
                .Where(x => x.OrganizationId == organizationId).FirstOrDefaultAsync();

            var printer = printerQuery;
            ProcessCheckManager.CheckGetError(printer);

            ProcessCheckManager.CheckValidation(_validator.Validate<PrinterUpdateValidator>(data));

            // The device can change on update, so its name and UUID are copied again and kept in
            // step with PrinterClientDeviceId.
            var client = await context.PrinterClientDevices.FirstOrDefaultAsync(x => x.Id == data.PrinterClientDeviceId);
            ProcessCheckManager.CheckGetError(client, ErrorTypeEnum.PrinterClientDeviceNotFound);

            printer.Name = data.Name;
            printer.PrinterClientDeviceId = data.PrinterClientDeviceId;
            printer.PrinterName = client.PrinterName;
            printer.ClientUUID = client.ClientUuid;
            printer.UpdateDate = DateTime.Now;
            printer.TableGroupId = data.TableGroupId;
            printer.PrinterTypeId = data.PrinterTypeId;
            printer.ServeWriter = data.ServeWriter;
            printer.ComeGetWriter = data.ComeGetWriter;
            printer.SelfServiceWriter = data.SelfServiceWriter;
            printer.PacketWriter = data.PacketWriter;
            printer.NamedServiceWriter = data.NamedServiceWriter;
            printer.AnyTimeWriter = data.AnyTimeWriter;
            printer.IsActive = data.IsActive;
            // Replaces the whole product link set with the incoming ids. An empty ProductIds array
            // clears every link.
            printer.Products = data.ProductIds.Select(pid => new ProductPrinter
                    { ProductId = pid }
                )
                .ToList();

            result.Data = await context.UpdateAsyncExt(printer);
            ProcessCheckManager.CheckUpdateError(result.Data);
            await transactionWrapper.CommitAsync();
        }
        catch (Exception)
        {
            await transactionWrapper.RollbackAsync();
            throw;
        }

        // Runs after the transaction block, and GetAsync uses its own context, so it reads the
        // committed state.
        return await GetAsync(id, organizationId);
    }

    /// <summary>
    /// Changes only the flags that were supplied, leaving the others as stored. The lookup does not
    /// filter on Deleted, so passing Deleted=false can restore a soft-deleted printer. Unlike
    /// create and update, no transaction wrapper is used.
    /// </summary>
    public async Task<ServiceResult<Printer>> PatchAsync(int id, PrinterPatchParams prm, int organizationId)
    {
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        await using var context = _factory.CreateDbContext();
        var result = new ServiceResult<Printer>();

        var printerQuery = await context.Printers.Where(x => x.Id == id)
            .Where(x => x.OrganizationId == organizationId).FirstOrDefaultAsync();

        var printer = printerQuery;

        ProcessCheckManager.CheckGetError(printer);

        if (prm.Deleted.HasValue) printer.Deleted = prm.Deleted.Value;

        if (prm.IsActive.HasValue) printer.IsActive = prm.IsActive.Value;

        // Saves through the change-logging helper, so patches are recorded differently from the
        // plain update path.
        result.Data = await context.UpdateAndLogChangesAsync(printer);
        ProcessCheckManager.CheckUpdateError(result.Data);

        return result;
    }

    /// <summary>
    /// Deletion is soft, via SoftDeleteAsync. The returned result carries no Data, so callers get
    /// only success or an exception from the checks.
    /// </summary>
    public async Task<ServiceResult<Printer>> DeleteAsync(int id, int organizationId)
    {
        ProcessCheckManager.CheckIdError(id);

        await using var context = _factory.CreateDbContext();
        var result = new ServiceResult<Printer>();
        // Like PatchAsync, this lookup does not filter on Deleted, so an already-deleted printer
        // is still found.
        var printerQuery = await context.Printers.Where(x => x.Id == id).Where(x => x.OrganizationId == organizationId)
            .FirstOrDefaultAsync();

        var printer = printerQuery;
        ProcessCheckManager.CheckGetError(printer);

        var deleteResult = await context.SoftDeleteAsync(printer);
        ProcessCheckManager.CheckDeleteError(deleteResult);

        return result;
    }
}
