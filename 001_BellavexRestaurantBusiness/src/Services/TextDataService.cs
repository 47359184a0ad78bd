/*
 * Stores and serves organization-scoped key/value text records. Reads return key summaries, sorted
 * lists or single DTOs. Writes add or update one record after validation and a duplicate key/value
 * check. Seeding inserts or refreshes system-defined entries for one or all organizations. Each
 * public method opens its own context from the factory. Add and update run inside a transaction
 * wrapper, roll back and rethrow on failure, and finish by re-reading the record through GetAsync.
 * ProcessCheckManager checks guard each step.
 */
using Microsoft.EntityFrameworkCore;
using Serilog;
using Bellavex.Restaurant.Business.Config;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Data.Seed.Source;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services;
public class TextDataService
{
    private readonly DbContextFactory _factory;
    private readonly ValidatorManager _validator;
    private readonly AppConfig _config;


    public TextDataService(DbContextFactory factory, ValidatorManager validator, AppConfig config)
    {
        _factory = factory;
        _validator = validator;
        _config = config;
    }


    public async Task<ServiceResult<List<TextDataKeyValuesDto>>> GetSummaryByKeyAsync(TextDataParams prm)
    {
        return await _GetSummaryAsync(prm);
    }


    public async Task<ServiceResult<List<TextDataKeyValuesDto>>> GetAllSummaryAsync()
    {
        return await _GetSummaryAsync();
    }


    /// <summary>
    /// Both summary entry points share this query. With a null prm or empty Key, every non-deleted
    /// row is read with no organization filter; otherwise rows whose Key contains prm.Key are kept.
    /// Rows are grouped by Key in memory, so (Color, Red), (Color, Blue) and (Size, L) become two
    /// DTOs: Color with [Red, Blue] and Size with [L].
    /// </summary>
    private async Task<ServiceResult<List<TextDataKeyValuesDto>>> _GetSummaryAsync(TextDataParams prm = null)
    {
        await using var context = _factory.CreateDbContext();

        var list = await context.TextDatas
            .Where(x => !x.Deleted)
            .WhereIf(prm != null && !string.IsNullOrEmpty(prm.Key), x => x.Key.Contains(prm.Key))
            .ToListAsync();

        var dto = list.GroupBy(e => e.Key).Select(g => new TextDataKeyValuesDto { Key = g.Key, Values = g.Select(td => td.Value).ToList() }).ToList();

        var result = new ServiceResult<List<TextDataKeyValuesDto>> { Data = dto };

        ProcessCheckManager.CheckGetError(result.Data);

        return result;
    }

    /// <summary>
    /// A null deleted returns both deleted and active rows of the organization, while true or false
    /// keeps only that state. Results are sorted by Key, then by Value.
    /// </summary>
    public async Task<ServiceResult<List<TextDataDto>>> GetAllAsync(int organizationId, bool? deleted)
    {
        await using var context = _factory.CreateDbContext();

        var list = await context.TextDatas
            .Include(x => x.Language)
            .Where(x => x.OrganizationId == organizationId)
            .WhereIf(deleted.HasValue, x => x.Deleted == deleted)
            .OrderBy(x => x.Key)
            .ThenBy(x => x.Value)
            .ToListAsync();


        var result = new ServiceResult<List<TextDataDto>>
        {
            Data = list.Select(x => new TextDataDto
            {
                Id = x.Id,
                Key = x.Key,
                Value = x.Value,
                LanguageId = x.LanguageId,
                SystemDefinedKey = x.SystemDefinedKey,
                LanguageName = x.Language?.Name,
                Deleted = x.Deleted
            }).ToList()
        };
        return result;
    }

    /// <summary>
    /// The row must match both id and organizationId, so an id from another organization is
    /// reported as TextDataNotFound. Language is included only to fill LanguageName, and the row is
    /// read untracked because it is never modified here.
    /// </summary>
    public async Task<ServiceResult<TextDataDto>> GetAsync(int id, int organizationId = 0)
    {
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = _factory.CreateDbContext();

        //get it from db
        var result = new ServiceResult<TextDataDto>();
        var textData = await context.TextDatas
            .Include(x => x.Language)
            .Where(x => x.Id == id)
            .Where(x => x.OrganizationId == organizationId)
            .AsNoTracking()
            .FirstOrDefaultAsync();

        ProcessCheckManager.CheckGetError(textData, ErrorTypeEnum.TextDataNotFound);

        result.Data = new TextDataDto()
        {
            Id = textData.Id,
            Key = textData.Key,
            Value = textData.Value,
            LanguageId = textData.LanguageId,
            SystemDefinedKey = textData.SystemDefinedKey,
            LanguageName = textData.Language?.Name,
            Deleted = textData.Deleted,
        };

        return result;
    }


    /// <summary>
    /// Insertion runs inside one transaction on this context. Any exception is logged, rolled back
    /// and rethrown.
    /// </summary>
    public async Task<ServiceResult<TextDataDto>> AddAsync(TextDataCreateDto data, int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = _factory.CreateDbContext();
        var transactionWrapper = context.BeginTransactionWrapper();
        ServiceResult<TextData> result;
        try
        {
            result = await _AddAsync(data, organizationId, context);
            await transactionWrapper.CommitAsync();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Error in TextDataService.AddAsync");
            await transactionWrapper.RollbackAsync();
            throw;
        }

        // The stored record is re-read after commit, so the caller gets the full DTO including
        // LanguageName rather than the raw entity.
        return await GetAsync(result.Data.Id, organizationId);
    }

    /// <summary>
    /// This method needs the caller's open context and does not commit; AddAsync owns the
    /// transaction around it. A missing LanguageId falls back to AppConfig.SystemLanguageId.
    /// </summary>
    private async Task<ServiceResult<TextData>> _AddAsync(TextDataCreateDto data, int organizationId = 0, PrisarelContext context = null)
    {
        var result = new ServiceResult<TextData>();

        ProcessCheckManager.CheckContextError(context);

        //validate data
        var errorList = _validator.Validate<TextDataCreateValidator>(data);
        ProcessCheckManager.CheckValidation(errorList);

        //check if textdata key & value combination already exists
        await CheckKeyAlreadyExistsAsync(data.Key, data.Value, organizationId);

        //prepare data
        var textData = new TextData()
        {
            Key = data.Key,
            Value = data.Value,
            LanguageId = data.LanguageId ?? AppConfig.SystemLanguageId,
            OrganizationId = organizationId
        };

        //save record to DB
        result.Data = await context.AddAsyncExt(textData);
        ProcessCheckManager.CheckSaveError(result.Data);

        //return result
        result.Data = textData;
        return result;
    }

    /// <summary>
    /// Only Key, Value and Deleted are changed; LanguageId and SystemDefinedKey keep their stored
    /// values. The duplicate check excludes this record's own id, so saving an unchanged pair
    /// passes.
    /// </summary>
    public async Task<ServiceResult<TextDataDto>> UpdateAsync(int id, TextDataUpdateDto data, int organizationId = 0)
    {
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = _factory.CreateDbContext();
        var transactionWrapper = context.BeginTransactionWrapper();
        var result = new ServiceResult<TextData>();

        try
        {
            //validate data
            var errorList = _validator.Validate<TextDataUpdateValidator>(data);
            ProcessCheckManager.CheckValidation(errorList);

            // The entity is loaded with tracking because it is modified below and then passed to
            // UpdateAndLogChangesAsync.
            var textData = await context.TextDatas.FirstOrDefaultAsync(x => x.Id == id && x.OrganizationId == organizationId);
            ProcessCheckManager.CheckGetError(textData, ErrorTypeEnum.TextDataNotFound);

            //check if textdata key & value combination already exists
            await CheckKeyAlreadyExistsAsync(data.Key, data.Value, organizationId, textData.Id);

            textData.Key = data.Key;
            textData.Value = data.Value;
            textData.Deleted = data.Deleted;

            //save record to DB
            result.Data = await context.UpdateAndLogChangesAsync(textData);
            ProcessCheckManager.CheckUpdateError(result.Data);
            await transactionWrapper.CommitAsync();
        }
        catch
        {
            await transactionWrapper.RollbackAsync();
            throw;
        }
        finally
        {
            // The transaction is disposed whether the update committed or rolled back.
            await transactionWrapper.DisposeTransactionAsync();
        }

        return await GetAsync(id, organizationId);
    }


    /// <summary>
    /// Raises KeyAlreadyExists when another row of the same organization has this Key and the same
    /// Value ignoring case. For example, an existing (Color, "Red") blocks (Color, "red").
    /// Soft-deleted rows also count. A nonzero id excludes that record, which update uses; add
    /// passes 0, so every row is checked. The query runs on its own context.
    /// </summary>
    private async Task CheckKeyAlreadyExistsAsync(string key, string value, int organizationId, int id = 0)
    {
        await using var context = _factory.CreateDbContext();

        var textKeyValue = await context.TextDatas
            .Where(x => id == 0 || x.Id != id)
            .Where(x => x.Key == key)
            .Where(x => x.OrganizationId == organizationId)
            .Where(x => x.Value.ToLower().Equals(value.ToLower()))
            .FirstOrDefaultAsync();

        if (textKeyValue != null)
            ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.KeyAlreadyExists);
    }


    /// <summary>
    /// All organizations are seeded through one context and one transaction, so a failure for any
    /// organization rolls back the seeding of all of them.
    /// </summary>
    public async Task SeedSystemDefinedAsync(bool seedDataUpdate)
    {
        await using var ctx = _factory.CreateDbContext();

        var organizations = await ctx.Organizations.ToListAsync();

        var tx = ctx.BeginTransactionWrapper();
        try
        {
            foreach (var organization in organizations)
                await SeedSystemDefinedAsync(ctx, organization.Id, seedDataUpdate);

            await tx.CommitAsync();
        }
        catch
        {
            await tx.RollbackAsync();
            throw;
        }
    }

    /// <summary>
    /// Seeds a single organization on a fresh context without opening a transaction.
    /// </summary>
    public async Task SeedSystemDefinedAsync(int organizationId, bool seedDataUpdate)
    {
        await using var ctx = _factory.CreateDbContext();

        await SeedSystemDefinedAsync(ctx, organizationId, seedDataUpdate);
    }

    /// <summary>
    /// Each seed item is matched to an existing row by SystemDefinedKey within the organization. A
    /// missing row is inserted with the item's own OrganizationId set. An existing row gets Key,
    /// Value and LanguageId overwritten only when seedDataUpdate is true; otherwise it is left as
    /// is.
    /// </summary>
    public async Task SeedSystemDefinedAsync(PrisarelContext ctx, int organizationId, bool seedDataUpdate)
    {
        ProcessCheckManager.RaiseConditionalError(ctx == null, ErrorTypeEnum.DbContextIsRequired);

        var textDataSet = new TextDataDataSet().DataSet;
        foreach (var item in textDataSet)
        {
            var textData = await ctx.TextDatas.Where(x => x.SystemDefinedKey == item.SystemDefinedKey)
                .Where(x => x.OrganizationId == organizationId).AsNoTracking().FirstOrDefaultAsync();

            if (textData == null)
            {
                item.OrganizationId = organizationId;
                await ctx.AddAsyncExt(item);
            }
            else if (seedDataUpdate)
            {
                textData.Key = item.Key;
                textData.Value = item.Value;
                textData.LanguageId = item.LanguageId;

                await ctx.UpdateAsyncExt(textData);
            }
        }
    }
}
