/*
 * Manages an organization's stock receipts and their items, turns processed receipts into stock
 * transactions, and keeps a per-organization table of latest material unit prices. A receipt is
 * created against the organization's open end-of-day and gets items while it is unprocessed.
 * Processing copies each item into a stock transaction and flags the receipt; undo removes those
 * transactions again. Processing, undo and clearing then rebuild the unit-price table from the
 * newest Entry transactions. Public entry points open their own context from the factory, while
 * underscore-prefixed helpers reuse the caller's context so a just-committed row can be reloaded
 * as a DTO.
 */
using Bogus;
using FluentValidation;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restoran.Contracts;
using ExceptionHandler = Bellavex.Restaurant.Entity.Core.ExceptionHandler;


namespace Bellavex.Restaurant.Business.Services.Stock;
public class StockService
{
    private readonly DbContextFactory _factory;
    private readonly ValidatorManager _validator;
    /// <summary>
    /// Ids for receipts, items, transactions and unit-price rows are all generated here before the
    /// rows are added, rather than being left to the database.
    /// </summary>
    private readonly IGuidGenerator _guidGenerator;
    private readonly ICurrentUser _currentUser;
    /// <summary>
    /// Built in the constructor rather than injected; the receipt and item reads pass their
    /// IQueryable to it to get the DTO shapes.
    /// </summary>
    private readonly StockReceiptQuery _stockReceiptQuery;

    public StockService(DbContextFactory factory, ValidatorManager validator,IGuidGenerator guidGenerator,ICurrentUser currentUser)
    {
        _factory = factory;
        _validator = validator;
        _guidGenerator = guidGenerator;
        _currentUser = currentUser;
        _stockReceiptQuery = new StockReceiptQuery();
    }

    /// <summary>
    /// Both the id and the organization must match, so an id that belongs to another organization
    /// gives no record.
    /// </summary>
    public async Task<ServiceResult<StockReceiptDto>> GetStockReceiptByIdAsync(Guid id,int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();

        var query = ctx.StockReceipts.Where(x => x.Id == id)
            .Where(x => x.OrganizationId == organizationId);

        var record = await _stockReceiptQuery.GetFirstOrDefaultAsync(query);

        return new ServiceResult<StockReceiptDto>(record);
    }

    /// <summary>
    /// The organization restriction is applied before the query is handed to ApplyFilter, so the
    /// caller's filter works on that organization's receipts.
    /// </summary>
    public async Task<ServiceListResult<StockReceiptDto>> GetStockReceiptsAsync(GetStockReceiptsFilter filter, int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();

        var query = ctx.StockReceipts.Where(x => x.OrganizationId == organizationId);

        query = _stockReceiptQuery.ApplyFilter(query, filter);


        var records = await _stockReceiptQuery.ToListAsync(query);

        return new ServiceListResult<StockReceiptDto>(records);
    }

    /// <summary>
    /// Reuses the caller's context; the write methods call it after committing to return the saved
    /// receipt in its DTO form.
    /// </summary>
    private async Task<StockReceiptDto> _GetStockReceiptByIdAsync(PrisarelContext ctx, Guid id, int organizationId)
    {
        var query = ctx.StockReceipts.Where(x => x.Id == id)
            .Where(x => x.OrganizationId == organizationId);

        var record = await _stockReceiptQuery.GetFirstOrDefaultAsync(query);

        return record;
    }

    public async Task<ServiceResult<StockReceiptItemDto>> GetStockReceiptItemByIdAsync(Guid id, int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();

        var record = await _GetStockReceiptItemByIdAsync(ctx, id, organizationId);

        return new ServiceResult<StockReceiptItemDto>(record);
    }
    /// <summary>
    /// Items are scoped to an organization through their parent receipt's OrganizationId, using the
    /// navigation property.
    /// </summary>
    private async Task<StockReceiptItemDto> _GetStockReceiptItemByIdAsync(PrisarelContext ctx,Guid id,int organizationId)
    {
        var query = ctx.StockReceiptItems.Where(x=>x.Id == id)
            .Where(x=>x.StockReceipt.OrganizationId == organizationId);

        var record = await _stockReceiptQuery.GetFirstOrDefaultAsync(query);

        return record;
    }

    /// <summary>
    /// Lists the items of one receipt, using the same receipt-based organization check as the
    /// single-item read.
    /// </summary>
    public async Task<ServiceListResult<StockReceiptItemDto>> GetStockReceiptItemsAsync(Guid receiptId,int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();

        var query = ctx.StockReceiptItems.Where(x=>x.StockReceiptId == receiptId)
            .Where(x=>x.StockReceipt.OrganizationId == organizationId);
        var records = await _stockReceiptQuery.Select(query)
            .ToListAsync();

        return new ServiceListResult<StockReceiptItemDto>(records);
    }

    /// <summary>
    /// The DTO is validated before any database work. The new receipt is bound to the
    /// organization's open end-of-day and starts unprocessed, so items can be added until it is
    /// processed.
    /// </summary>
    public async Task<ServiceResult<StockReceiptDto>> CreateReceiptAsync(StockReceiptCreateDto dto,int organizationId)
    {
        _validator.Validate<StockReceiptCreateDtoValidator>(dto)
            .CheckValidation();
        await using var ctx = _factory.CreateDbContext();

        //Query end of day
        var endOfDay = await ctx.EndOfDays.FirstOrDefaultAsync(x => x.OrganizationId == organizationId
            && x.Open);
        // EndOfDayId is read from this record below, so creation is refused with EndOfDayNotFound
        // when the organization has no open end-of-day.
        ExceptionHandler.ProcessCheckManager.RaiseConditionalError(endOfDay == null,ErrorTypeEnum.EndOfDayNotFound);
        // If any step inside the try throws, the error is logged, the transaction is rolled back
        // and the exception is rethrown to the caller.
        var tx = ctx.BeginTransactionWrapper();
        try
        {
            var entity = new Bellavex.Restaurant.Entity.StockReceipt
            {
                Id = _guidGenerator.Create(),
                Description = dto.Description,
                StockReceiptType = dto.StockReceiptType,
                EndOfDayId = endOfDay.Id,
                TranDate = dto.TranDate,
                CreatedByUserId = _currentUser.Id,
                CreatedOn = DateTime.Now,
                IsProcessed = false,
                OrganizationId = organizationId
            };
            await ctx.AddAsyncExt(entity);

            await tx.CommitAsync();

            // The receipt is re-read through the projection on the same context after the commit,
            // so the caller gets the DTO shape rather than the entity.
            var result = new ServiceResult<StockReceiptDto>()
            {
                Data = await _GetStockReceiptByIdAsync(ctx,entity.Id,organizationId)
            };

            return result;
        }
        catch(Exception ex)
        {
            Serilog.Log.Error(ex, "Can not create stock receipt");
            await tx.RollbackAsync();
            throw;
        }
    }

    /// <summary>
    /// Only Description and TranDate change; type, end-of-day and organization stay as created, and
    /// processed receipts are refused.
    /// </summary>
    public async Task<ServiceResult<StockReceiptDto>> UpdateReceiptAsync(StockReceiptUpdateDto dto,int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();

        var entity = await ctx.StockReceipts.FirstOrDefaultAsync(x =>x.Id == dto.Id 
            && x.OrganizationId == organizationId);
        ExceptionHandler.ProcessCheckManager.RaiseConditionalError(entity == null,ErrorTypeEnum.StockReceiptNotFound);
        // The null check has to come first because this line dereferences entity.
        ExceptionHandler.ProcessCheckManager.RaiseConditionalError(entity.IsProcessed,ErrorTypeEnum.StockReceiptAlreadyProcessed);
        var tx = ctx.BeginTransactionWrapper();
        try
        {
            entity.Description = dto.Description;
            entity.TranDate = dto.TranDate;
            await ctx.UpdateAsyncExt(entity);

            await tx.CommitAsync();

            var result = new ServiceResult<StockReceiptDto>()
            {
                Data = await _GetStockReceiptByIdAsync(ctx, entity.Id, organizationId)
            };
            return result;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "Can not create stock receipt");
            await tx.RollbackAsync();
            throw;
        }
    }

    /// <summary>
    /// Before inserting, the receipt must exist and be unprocessed, the given stock unit must
    /// exist, and it must equal the stock unit of the material or product. Adjustment receipts also
    /// reject a second item for the same material or product.
    /// </summary>
    public async Task<ServiceResult<StockReceiptItemDto>> AddReceiptItem(Guid receiptId,int organizationId,StockReceiptItemAddDto dto)
    {
        _validator.Validate<StockReceiptItemAddDtoValidator>(dto)
            .CheckValidation();
        await using var ctx = _factory.CreateDbContext();
        var receipt = ctx.StockReceipts.FirstOrDefault(x => x.Id == receiptId
            && x.OrganizationId == organizationId);
        MeasureUnit measureUnit = null;
        ExceptionHandler.ProcessCheckManager.RaiseConditionalError(receipt == null, ErrorTypeEnum.StockReceiptNotFound);
        ExceptionHandler.ProcessCheckManager.RaiseConditionalError(receipt.IsProcessed, ErrorTypeEnum.StockReceiptAlreadyProcessed);

        measureUnit = await ctx.MeasureUnits.FirstOrDefaultAsync(x => x.Id == dto.StockMeasureUnitId);
        ExceptionHandler.ProcessCheckManager
            .RaiseConditionalError(measureUnit == null, ErrorTypeEnum.MeasureUnitNotFound);

        MeasureUnit materialMeasureUnit = null;
        // MaterialId takes precedence, so when both ids are set only the material's unit is
        // checked. When neither is set, or the item has no stock unit, the
        // StockMeasureUnitNotDefined check below fires.
        if(dto.MaterialId.HasValue)
        {
            materialMeasureUnit = (await ctx.Materials.Include(x=>x.StockMeasureUnit)
                .FirstOrDefaultAsync(x => x.Id == dto.MaterialId))?.StockMeasureUnit;

        }
        else if(dto.ProductId.HasValue)
        {
            materialMeasureUnit = (await ctx.Products.Include(x=>x.StockMeasureUnit)
                .FirstOrDefaultAsync(x => x.Id == dto.ProductId))?.StockMeasureUnit;
        }
        ExceptionHandler.ProcessCheckManager
            .RaiseConditionalError(materialMeasureUnit == null, ErrorTypeEnum.StockMeasureUnitNotDefined);

        // No unit conversion is done: the item's unit id must equal the material's or product's
        // stock unit id exactly.
        ExceptionHandler.ProcessCheckManager.RaiseConditionalError(measureUnit.Id != materialMeasureUnit.Id,
            ErrorTypeEnum.NotSuitable);


        // On an Adjustment receipt each material or product may appear only once; the lookup
        // follows the same material-before-product order as the unit check.
        if(receipt.StockReceiptType == Entity.Enums.StockReceiptTypes.Adjustment)
        {
            StockReceiptItem receiptItem = null;

            if(dto.MaterialId.HasValue)
            {
                receiptItem = await ctx.StockReceiptItems.FirstOrDefaultAsync(x => x.StockReceiptId == receiptId
                    && x.MaterialId == dto.MaterialId);
                
            }
            else if(dto.ProductId.HasValue)
            {
                receiptItem = await ctx.StockReceiptItems.FirstOrDefaultAsync(x => x.StockReceiptId == receiptId
                    && x.ProductId == dto.ProductId);
            }
            ExceptionHandler.ProcessCheckManager.RaiseConditionalError(receiptItem != null,
                ErrorTypeEnum.DuplicateItemNotAllowedOnAdjustmentStockReceipt);
        }

        // Loss receipts subtract stock and every other type adds. For example, a Loss item with
        // Quantity 3 gets QuantityTran -3.
        var direction = receipt.StockReceiptType == Entity.Enums.StockReceiptTypes.Loss ? -1 : 1;

        var tx = ctx.BeginTransactionWrapper();
        try
        {
            //Create item
            var entity = new Entity.StockReceiptItem
            {
                Id = _guidGenerator.Create(),
                StockReceiptId = receiptId,
                ProductId = dto.ProductId,
                MaterialId = dto.MaterialId,
                StockMeasureUnitId = dto.StockMeasureUnitId,
                UnitPrice = dto.UnitPrice,
                TotalPrice = dto.UnitPrice * dto.Quantity,
                Quantity = dto.Quantity,
                OrganizationCurrencyExchangeRate = 1

            };
            // The rate is fixed at 1 above, so CurrencyTotalPrice equals TotalPrice: UnitPrice 2.5
            // and Quantity 4 give 10 for both.
            entity.CurrencyTotalPrice = entity.TotalPrice * entity.OrganizationCurrencyExchangeRate;
            // CurrentQuantity is kept only for Adjustment receipts. For example, an Entry item
            // with Quantity 10 gives QuantityTran 10, while an Adjustment item with Quantity 8 and
            // CurrentQuantity 10 gives 1 * (8 - 10) = -2.
            entity.CurrentQuantity = receipt.StockReceiptType == Entity.Enums.StockReceiptTypes.Adjustment ?
                dto.CurrentQuantity : 0;
            entity.QuantityTran = direction * (entity.Quantity - entity.CurrentQuantity);


            await ctx.AddAsyncExt(entity);

            await tx.CommitAsync();

            // Re-read after the commit through the receipt-scoped item query, so the returned DTO
            // reflects what was stored.
            var record = await _GetStockReceiptItemByIdAsync(ctx, entity.Id,organizationId);
            return new ServiceResult<StockReceiptItemDto>(record);

        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "Can not delete stock receipt");
            await tx.RollbackAsync();
            throw;
        }

    }

    /// <summary>
    /// Copies every item of an unprocessed receipt into a stock transaction and marks the receipt
    /// processed in one transaction. After the commit it rebuilds unit prices and returns the
    /// reloaded receipt.
    /// </summary>
    public async Task<ServiceResult<StockReceiptDto>> ProcessStockReceiptAsync(Guid receiptId,int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();

        var receipt = await ctx.StockReceipts.FirstOrDefaultAsync(x => x.Id == receiptId 
            && x.OrganizationId == organizationId);
        ExceptionHandler.ProcessCheckManager.RaiseConditionalError(receipt == null,ErrorTypeEnum.StockReceiptNotFound);
        ExceptionHandler.ProcessCheckManager.RaiseConditionalError(receipt.IsProcessed,ErrorTypeEnum.StockReceiptAlreadyProcessed);
        var tx = ctx.BeginTransactionWrapper();
        try
        {
            var now = DateTime.Now;
            // Adjustment is not mapped here, so it falls to None at first; each of its rows gets
            // its real type in the loop below.
            var transactionType = receipt.StockReceiptType switch
            {
                Entity.Enums.StockReceiptTypes.Loss => Entity.Enums.StockTransactionTypes.Loss,
                Entity.Enums.StockReceiptTypes.Entry => Entity.Enums.StockTransactionTypes.Entry,
                _ => Entity.Enums.StockTransactionTypes.None
            };
            // Quantity takes the signed QuantityTran, while QuantityReceipt keeps the item's
            // unsigned Quantity. Every row shares the same TranDate and CreatedOn, taken from one
            // clock read.
            var transactions = await ctx.StockReceiptItems.Where(x => x.StockReceiptId == receiptId)
                .Select(x => new Entity.StockTransaction
                {
                    StockReceiptId = receiptId,
                    ProductId = x.ProductId,
                    MaterialId = x.MaterialId,
                    StockMeasureUnitId = x.StockMeasureUnitId,
                    UnitPrice = x.UnitPrice,
                    QuantityReceipt = x.Quantity,
                    Quantity = x.QuantityTran,
                    TotalPrice = x.TotalPrice,
                    CurrencyTotalPrice = x.CurrencyTotalPrice,
                    OrganizationCurrencyExchangeRate = x.OrganizationCurrencyExchangeRate,
                    EndOfDayId = receipt.EndOfDayId,
                    TranDate = now,
                    CreatedByUserId = _currentUser.Id,
                    CreatedOn = now,
                    StockTransactionType = transactionType,
                    OrganizationId = organizationId,
                })
                .ToListAsync();
            // Ids are assigned after the rows are loaded into memory, one new id per transaction.
            transactions.ForEach(x=>
            {
                x.Id = _guidGenerator.Create();
                if(receipt.StockReceiptType == Entity.Enums.StockReceiptTypes.Adjustment)
                {
                    // A negative difference becomes UnderAdjustment and zero or more becomes
                    // OverAdjustment. For example, -2 gives UnderAdjustment and 0 gives
                    // OverAdjustment.
                    x.StockTransactionType = x.Quantity < 0 ? Entity.Enums.StockTransactionTypes.UnderAdjustment :
                        Entity.Enums.StockTransactionTypes.OverAdjustment;
                }
            });

            // The processed flag and the new transactions are saved by a single SaveChanges inside
            // the transaction, so they persist together or not at all.
            receipt.IsProcessed = true;
            receipt.UpdatedByUserId = _currentUser.Id;
            receipt.UpdatedOn = now;
            ctx.AddRange(transactions);
            await ctx.SaveChangesAsync();
            await tx.CommitAsync();
        }
        catch(Exception ex)
        {
            Serilog.Log.Error(ex, "Can not create stock receipt");
            await tx.RollbackAsync();
            throw;
        }
        // Runs after the commit in its own context and transaction, so the processed receipt stays
        // committed even if this rebuild throws.
        await UpdateMaterialUnitPricesAsync(organizationId);

        
        var result = await _GetStockReceiptByIdAsync(ctx, receiptId, organizationId);

        return new ServiceResult<StockReceiptDto>(result);
        
    }

    /// <summary>
    /// Reverses processing by deleting every stock transaction linked to the receipt and clearing
    /// the flag. The items are kept, so the receipt can be edited and processed again.
    /// </summary>
    public async Task<ServiceResult<StockReceiptDto>> UndoProcessStockReceiptAsync(Guid receiptId,int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();
        //Validations
        var receipt = await ctx.StockReceipts.FirstOrDefaultAsync(x => x.Id == receiptId
            && x.OrganizationId == organizationId);
        ExceptionHandler.ProcessCheckManager.RaiseConditionalError(receipt == null, ErrorTypeEnum.StockReceiptNotFound);
        ExceptionHandler.ProcessCheckManager.RaiseConditionalError(!receipt.IsProcessed,ErrorTypeEnum.StockReceiptNotProcessed);
        var tx = ctx.BeginTransactionWrapper();
        try
        {
            // RemoveRange enumerates this query, loading the matching transactions and marking
            // them deleted; the rows are removed at SaveChangesAsync.
            var transactions = ctx.StockTransactions.Where(x => x.StockReceiptId == receiptId);
            ctx.RemoveRange(transactions);
            receipt.IsProcessed = false;
            receipt.UpdatedByUserId = _currentUser.Id;
            receipt.UpdatedOn = DateTime.Now;
            await ctx.SaveChangesAsync();
            await tx.CommitAsync();
        }
        catch(Exception ex)
        {
            Serilog.Log.Error(ex, "Can not create stock receipt");
            await tx.RollbackAsync();
            throw;

        }
        await UpdateMaterialUnitPricesAsync(organizationId);
        var result = await _GetStockReceiptByIdAsync(ctx, receiptId, organizationId);

        return new ServiceResult<StockReceiptDto>(result);
    }

    /// <summary>
    /// Deletes all items of an unprocessed receipt but keeps the receipt itself, stamping who
    /// changed it and when.
    /// </summary>
    public async Task<ProcessResult> ClearStockReceiptItemsAsync(Guid receiptId,int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();
        //Validations
        var receipt = await ctx.StockReceipts.FirstOrDefaultAsync(x => x.Id == receiptId
            && x.OrganizationId == organizationId);
        ExceptionHandler.ProcessCheckManager.RaiseConditionalError(receipt == null, ErrorTypeEnum.StockReceiptNotFound);
        ExceptionHandler.ProcessCheckManager.RaiseConditionalError(receipt.IsProcessed, ErrorTypeEnum.StockReceiptAlreadyProcessed);
        var tx = ctx.BeginTransactionWrapper();
        try
        {
            var items = ctx.StockReceiptItems.Where(x => x.StockReceiptId == receiptId);
            ctx.RemoveRange(items);
            receipt.UpdatedByUserId = _currentUser.Id;
            receipt.UpdatedOn = DateTime.Now;
            await ctx.SaveChangesAsync();
            await tx.CommitAsync();
        }
        catch(Exception ex)
        {
            Serilog.Log.Error(ex, "Can not create stock receipt");
            await tx.RollbackAsync();
            throw;
        }
        await UpdateMaterialUnitPricesAsync(organizationId);
        return ProcessResult.Success();
    }

    /// <summary>
    /// Wraps the rebuild in its own context and transaction, so its delete and insert saves commit
    /// together or roll back together.
    /// </summary>
    public async Task UpdateMaterialUnitPricesAsync(int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();

        var tx = ctx.BeginTransactionWrapper();
        try
        {
            await _UpdateMaterialUnitPricesAsync(ctx,organizationId);
            await tx.CommitAsync();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "Can not update material stock prices");
            await tx.RollbackAsync();
            throw;
        }
    }
    

    /// <summary>
    /// Deletes every stored unit price of the organization, then inserts one row for each material
    /// and stock unit taken from the latest Entry transactions. The two SaveChangesAsync calls are
    /// atomic only when the caller supplies a transaction, as UpdateMaterialUnitPricesAsync does.
    /// </summary>
    public async Task _UpdateMaterialUnitPricesAsync(PrisarelContext ctx, int organizationId)
    {

        var unitPrices = ctx.MaterialUnitPrices.Where(x => x.OrganizationId == organizationId);
        ctx.RemoveRange(unitPrices);
        await ctx.SaveChangesAsync();
        var latestTransactions = await _GetLatestMaterialUnitPrices(ctx, organizationId);
        var now = DateTime.Now;
        // The null filters come before the .Value reads below, so a row is written only when both
        // MaterialId and UnitPrice are present.
        var records = latestTransactions.Where(p => p.MaterialId != null)
                .Where(p => p.UnitPrice != null)
                .Select(p => new MaterialUnitPrice
                {
                    MaterialId = p.MaterialId.Value,
                    UnitPrice = p.UnitPrice.Value,
                    OrganizationCurrencyExchangeRate = p.OrganizationCurrencyExchangeRate,
                    StockMeasureUnitId = p.StockMeasureUnitId,
                    TranDate = p.TranDate,
                    CreatedOn = now,
                    OrganizationId = organizationId
                })
                .ToList();
        records.ForEach(x => x.Id = _guidGenerator.Create());
        ctx.AddRange(records);
        await ctx.SaveChangesAsync();
    }

    /// <summary>
    /// The receipt must belong to the organization and be unprocessed, otherwise NotSuitable is
    /// raised. A false result from DeleteAsync is reported as DataNotFound.
    /// </summary>
    public async Task<ProcessResult> DeleteReceipt(Guid id,int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();

        var record = await ctx.StockReceipts.FirstOrDefaultAsync(x => x.Id == id
            && x.OrganizationId == organizationId);
        ExceptionHandler.ProcessCheckManager.RaiseConditionalError(record == null, Entity.Enums.ErrorTypeEnum.DataNotFound);
        ExceptionHandler.ProcessCheckManager.RaiseConditionalError(record.IsProcessed, ErrorTypeEnum.NotSuitable);
        ExceptionHandler.ProcessCheckManager.RaiseConditionalError(!(await ctx.DeleteAsync<StockReceipt>(id)),ErrorTypeEnum.DataNotFound);

        return ProcessResult.Success();
    }
    /// <summary>
    /// The Include loads the parent receipt so that its organization and processed flag can be
    /// checked before the item is deleted by id.
    /// </summary>
    public async Task<ProcessResult> DeleteReceiptItem(Guid id,int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();

        var record = await ctx.StockReceiptItems.Include(x=>x.StockReceipt).FirstOrDefaultAsync(x =>x.Id == id
            && x.StockReceipt.OrganizationId == organizationId);  
        ExceptionHandler.ProcessCheckManager.RaiseConditionalError(record == null, Entity.Enums.ErrorTypeEnum.DataNotFound);
        ExceptionHandler.ProcessCheckManager.RaiseConditionalError(record.StockReceipt.IsProcessed, ErrorTypeEnum.NotSuitable);
        ExceptionHandler.ProcessCheckManager.RaiseConditionalError(!(await ctx.DeleteAsync<StockReceiptItem>(id)), ErrorTypeEnum.DataNotFound);

        return ProcessResult.Success();
    }


    public async Task<ServiceListResult<StockSummaryDto>> SearchMaterialByNameAsync(string materialName,int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();

        // Names are matched without an organization filter; the organization limit comes only from
        // the procedure's parameter below.
        var materialIds = ctx.Materials
            .Where(x=>x.Name.Contains(materialName))
            .Select(x=>x.Id)
            .ToList();

        // A procedure's output cannot be composed in SQL, so its rows are brought in and filtered in
        // memory; rows with a null MaterialId are excluded. The organization id is passed as a
        // parameter because SqlQuery turns the interpolation into one.
        var records = (await ctx.Database.SqlQuery<StockSummaryDto>($"exec spGetMaterialStockSummary @organizationId={organizationId}").ToListAsync())
            .Where(x=>x.MaterialId is int id && materialIds.Contains(id))
            .ToList();

        return new ServiceListResult<StockSummaryDto>(records);
    }
    
    /// <summary>
    /// Works like the material search but matches product names and ProductId, on the same
    /// procedure output and with the same in-memory filtering.
    /// </summary>
    public async Task<ServiceListResult<StockSummaryDto>> SearchProductByName(string productName,int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();

        var productIds = ctx.Products.Where(x=>x.Name.Contains(productName))
            .Select(x=>x.Id)
            .ToList();

        var records = (await ctx.Database.SqlQuery<StockSummaryDto>($"exec spGetMaterialStockSummary @organizationId={organizationId}").ToListAsync())
            .Where(x => x.ProductId is int id && productIds.Contains(id))
            .ToList();

        return new ServiceListResult<StockSummaryDto>(records);
    }

    /// <summary>
    /// Public wrapper that opens a context and returns the latest priced Entry transaction for each
    /// material and stock unit.
    /// </summary>
    public async Task<List<StockTransaction>> GetLatestMaterialUnitPrices(int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();

        return await _GetLatestMaterialUnitPrices(ctx,organizationId);
    }
    /// <summary>
    /// Materials are joined to their Entry transactions that have a unit price, then grouped by
    /// material and unit, keeping the newest by TranDate. For example, a material priced 3 on one
    /// day and 4 on a later day in unit 2 keeps only the 4 row, and a row in unit 7 is kept on its
    /// own. When several rows share the newest TranDate, which one is kept is not determined.
    /// </summary>
    private async Task<List<StockTransaction>> _GetLatestMaterialUnitPrices(PrisarelContext ctx,int organizationId)
    {
        var grouped = await ctx.Materials.Join(ctx.StockTransactions,
            material => material.Id,
            stockTrans => stockTrans.MaterialId,
            (material, stockTransaction) => new { Material = material, StockTransaction = stockTransaction })
            .Where(x=>x.StockTransaction.UnitPrice != null
                && x.StockTransaction.StockTransactionType == Entity.Enums.StockTransactionTypes.Entry
                && x.StockTransaction.OrganizationId == organizationId)
            .GroupBy(x => new { x.StockTransaction.MaterialId, x.StockTransaction.StockMeasureUnitId })
            .Select(x=>x.OrderByDescending(m=>m.StockTransaction.TranDate).Take(1))
            .ToListAsync();

        // Each group holds at most one row, so flattening gives one transaction per material and
        // unit; the joined material is discarded.
        return grouped.SelectMany(x=>x)
            .Select(x=>x.StockTransaction)
            .ToList();
    }

    /// <summary>
    /// Returns the stored rows as of the last rebuild, without recomputing them from transactions.
    /// </summary>
    public async Task<List<MaterialUnitPrice>> GetMaterialUnitPrices(int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();

        return await ctx.MaterialUnitPrices.Where(x => x.OrganizationId == organizationId)
            .ToListAsync();
    }
}
