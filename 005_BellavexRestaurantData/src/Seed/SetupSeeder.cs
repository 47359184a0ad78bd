using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Bellavex.Restaurant.Data.Seed.Source;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Bellavex.Restaurant.Data.Seed;

/// <summary>
/// Setup records seeder
/// </summary>
public class SetupSeeder
{
    #region Privates

    private readonly DbContextFactory _factory;
    private readonly ILogger<SetupSeeder> _logger;
    private readonly bool _seedDataUpdate;

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="factory"></param>
    /// <param name="configuration"></param>
    /// <param name="logger"></param>
    public SetupSeeder(DbContextFactory factory,
                       IConfiguration configuration,
                       ILogger<SetupSeeder> logger)
    {
        _factory = factory;
        _logger = logger;
        // A missing key yields false, because Convert.ToBoolean returns false for a null string.
        // Any text other than "true" or "false" (case-insensitive) throws a FormatException during
        // construction.
        _seedDataUpdate = Convert.ToBoolean(configuration["AppConfig:SeedDataUpdate"]);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Seed database records with given transaction. No one will see your changes if process failed.
    /// </summary>
    /// <returns> Task</returns>
    public async Task<bool> SeedAsync()
    {
        await using var ctx = _factory.CreateDbContext();
        // Every seeder below shares this one context and transaction, so rows saved by an earlier
        // seeder are visible to later ones but to no one else until commit.
        var tx = ctx.BeginTransactionWrapper();
        try
        {
            _logger.LogInformation("Setup Seeder: Seeding setup data");
            await RecordScopeSeeder(ctx);
            await LanguageSeeder(ctx);
            await ApplicationSeeder(ctx);
            // Countries go in before provinces because each province row carries a CountryId.
            await CountrySeeder(ctx);
            await ProvinceSeeder(ctx);
            // Currency units and languages must be seeded before ApiConfigInitialize, which reads
            // them back by id.
            await CurrencyUnitSeeder(ctx);
            await TaxDefinitionSeeder(ctx);
            await PaymentTypeSeeder(ctx);
            // Payment sources precede payment methods (PaymentSourceId), and payment methods
            // precede payment tools, which look them up by SystemDefinedKey.
            await PaymentSourceSeeder(ctx);
            await PaymentMethodSeeder(ctx);
            await AuthorityClaimSeeder(ctx);
            await OrderTypeSeeder(ctx);
            await OrderSourceSeeder(ctx);
            await OrderStatusSeeder(ctx);
            await OrderItemStatusSeeder(ctx);
            await TableStatusSeeder(ctx);
            await PaymentToolSeeder(ctx);
            await ApiConfigInitialize(ctx);
            // Report categories and types are seeded before the report templates that carry
            // ReportCategoryEnum and ReportTypeEnum.
            await PelvetroReportCategoriesSeeder(ctx);
            await PelvetroReportTypesSeeder(ctx);
            await PelvetroReportSeeder(ctx);
            await PrinterTypesSeeder(ctx);
            await LookupItemsSeeder(ctx);
            await tx.CommitAsync();
            _logger.LogInformation("Setup Seeder: Completed setup data seed");
        }
        catch (Exception ex)
        {
            // Every SaveChanges call so far ran inside the transaction, so rolling back discards
            // all seeders' work together. The exception is then logged and rethrown.
            await tx.RollbackAsync();
            _logger.LogError(ex, "Setup Seeder: Failed to seed setup data");
            throw;
        }

        // This is reached only after a commit. A failure always rethrows, so the method never
        // returns false.
        return true;
    }

    #endregion

    #region Seed Methods

    /// <summary>
    /// Initialize default API configuration record if it does not exist
    /// </summary>
    /// <returns> Task</returns>
    private async Task ApiConfigInitialize(PrisarelContext context)
    {
        // generate authority json object
        var claims = new AuthorityClaimDataSet().DataSet;
        var pelvetroApiConfigDataSet = new PelvetroApiConfigDataSet().DataSet;
        var data = new List<object>();
        foreach (var c in claims)
            data.Add(new { c.Id, c.Claim });
        // The result has the shape {"Authority":[{"Id":...,"Claim":...}, ...]}. It is built from
        // the in-code claim set, not from the AuthorityClaims table.
        var authorityDataSetJson = JsonConvert.SerializeObject(new { Authority = data });

        // get defined currency unit and language
        var currencyUnit = await context.CurrencyUnits.Where(x => x.Id == pelvetroApiConfigDataSet.CurrencyUnitId).AsNoTracking().FirstOrDefaultAsync();
        var language = await context.Languages.Where(x => x.Id == pelvetroApiConfigDataSet.SystemLanguageId).AsNoTracking().FirstOrDefaultAsync();

        // check api config record is available
        var isexist = await context.PelvetroApiConfigs.Where(x => x.SystemDefined == true).AsNoTracking().FirstOrDefaultAsync();
        // The config row is inserted only when no system-defined one exists. An existing row is
        // never refreshed, even when _seedDataUpdate is set.
        if (isexist == null)
        {
            pelvetroApiConfigDataSet.Authority              = authorityDataSetJson;
            // This requires the currency unit and language with the configured ids to exist
            // already. Both are seeded earlier in the same transaction.
            pelvetroApiConfigDataSet.CurrencyUnitCode       = currencyUnit.Code;
            pelvetroApiConfigDataSet.SystemLanguageCode     = language.Code;
            await context.AddAsyncExt(pelvetroApiConfigDataSet);
        }
    }

    /// <summary>
    /// Seed record scopes
    /// </summary>
    /// <returns> Task</returns>
    private async Task RecordScopeSeeder(PrisarelContext context)
    {
        var seedData = new RecordScopeDataSet().DataSet;
        // The whole table is loaded once and matched in memory. The rows are untracked, so Update
        // attaches each one and marks all of its columns as modified, not only those assigned
        // here.
        var entities = await context.RecordScopes.AsNoTracking().ToListAsync();
        foreach (var data in seedData)
        {
            var existingRecord = entities.FirstOrDefault(x => x.Id == data.Id);
            if (existingRecord == null)
                context.Add(data);
            else if (_seedDataUpdate)
            {
                // A refresh copies only Name. Any other column edited in the database stays as it
                // is.
                existingRecord.Name = data.Name;
                context.Update(existingRecord);
            }
        }

        await context.SaveChangesAsync();
    }

    /// <summary>
    /// Seed languages
    /// </summary>
    /// <returns> Task</returns>
    private async Task LanguageSeeder(PrisarelContext context)
    {
        var seedData = new LanguageDataSet().DataSet;
        // Languages are matched by Id only. A changed Code in the seed data overwrites the stored
        // code on refresh; it does not add a second row.
        var entities = await context.Languages.AsNoTracking().ToListAsync();
        foreach (var data in seedData)
        {
            var existingRecord = entities.FirstOrDefault(x => x.Id == data.Id);
            if (existingRecord == null)
                context.Add(data);
            else if (_seedDataUpdate)
            {
                existingRecord.Name = data.Name;
                existingRecord.NativeName = data.NativeName;
                existingRecord.Code = data.Code;
                // Deleted is copied from the seed data, so a refresh can restore or soft-delete a
                // language.
                existingRecord.Deleted = data.Deleted;
                context.Update(existingRecord);
            }
        }

        await context.SaveChangesAsync();
    }

    /// <summary>
    /// Seed application
    /// </summary>
    /// <returns> Task</returns>
    private async Task ApplicationSeeder(PrisarelContext context)
    {
        var seedData = ApplicationDataSet.DataSet;
        var entities = await context.Applications.AsNoTracking().ToListAsync();
        foreach (var data in seedData)
        {
            var existingRecord = entities.FirstOrDefault(x => x.Id == data.Id);
            if (existingRecord == null)
                context.Add(data);
            else if (_seedDataUpdate)
            {
                existingRecord.Name = data.Name;
                existingRecord.Description = data.Description;
                existingRecord.Deleted = data.Deleted;
                // Configuration is overwritten on refresh, which replaces any value edited in the
                // database.
                existingRecord.Configuration = data.Configuration;
                context.Update(existingRecord);
            }
        }

        await context.SaveChangesAsync();
    }

    /// <summary>
    /// Seed Countries
    /// </summary>
    /// <returns> Task</returns>
    private async Task CountrySeeder(PrisarelContext context)
    {
        var seedData = new CountryDataSet().DataSet;
        var entities = await context.Countries.AsNoTracking().ToListAsync();
        foreach (var data in seedData)
        {
            var existingRecord = entities.FirstOrDefault(x => x.Id == data.Id);
            if (existingRecord == null)
                context.Add(data);
            else if (_seedDataUpdate)
            {
                existingRecord.Name = data.Name;
                context.Update(existingRecord);
            }
        }

        await context.SaveChangesAsync();
    }

    /// <summary>
    /// Seed Provinces
    /// </summary>
    /// <returns> Task</returns>
    private async Task ProvinceSeeder(PrisarelContext context)
    {
        var seedData = new ProvinceDataSet().DataSet;
        var entities = await context.Provinces.AsNoTracking().ToListAsync();
        foreach (var data in seedData)
        {
            var existingRecord = entities.FirstOrDefault(x => x.Id == data.Id);
            if (existingRecord == null)
                context.Add(data);
            else if (_seedDataUpdate)
            {
                existingRecord.Name = data.Name;
                existingRecord.CountryId = data.CountryId;
                context.Update(existingRecord);
            }
        }

        await context.SaveChangesAsync();
    }

    /// <summary>
    /// Seed currency unit
    /// </summary>
    /// <returns> Task</returns>
    private async Task CurrencyUnitSeeder(PrisarelContext context)
    {
        var seedData = new CurrencyUnitDataSet().DataSet;
        var entities = await context.CurrencyUnits.AsNoTracking().ToListAsync();
        foreach (var data in seedData)
        {
            var existingRecord = entities.FirstOrDefault(x => x.Id == data.Id);
            if (existingRecord == null)
                context.Add(data);
            else if (_seedDataUpdate)
            {
                existingRecord.Name = data.Name;
                existingRecord.Number = data.Number;
                existingRecord.UnitName = data.UnitName;
                existingRecord.Code = data.Code;
                existingRecord.UnitSymbol = data.UnitSymbol;
                existingRecord.Deleted = data.Deleted;
                context.Update(existingRecord);
            }
        }

        await context.SaveChangesAsync();
    }

    /// <summary>
    /// Seed tax definitions
    /// </summary>
    /// <returns> Task</returns>
    private async Task TaxDefinitionSeeder(PrisarelContext context)
    {
        // This seeder runs only while the table is empty. If any row exists, the whole set is
        // skipped, including the refresh branch below.
        if (await context.TaxDefinitions.CountAsync() > 0)
            return;

        var seedData = new TaxDefinitionDataSet().DataSet;
        foreach (var data in seedData)
        {
            // Get TaxDefinition entity
            var entity = await context.TaxDefinitions.Where(x => x.SystemDefinedKey == data.SystemDefinedKey).AsNoTracking().FirstOrDefaultAsync();

            // Checking db data and if not available insert to db
            if (entity == null)
            {
                // CreateDate is stamped with local server time and only on insert.
                data.CreateDate = DateTime.Now;
                await context.AddAsyncExt(data);
            }

            // Update record
            else if (_seedDataUpdate)
            {
                entity.Name = data.Name;
                entity.Tax = data.Tax;
                entity.SystemDefined = data.SystemDefined;
                entity.OrganizationId = data.OrganizationId;
                entity.Deleted = data.Deleted;
                // Skipping create date property on update
                await context.UpdateAsyncExt(entity);
            }
        }
    }

    /// <summary>
    /// Seed payment types
    /// </summary>
    /// <returns> Task</returns>
    private async Task PaymentTypeSeeder(PrisarelContext context)
    {
        var seedData = new PaymentTypeDataSet().DataSet;
        foreach (var data in seedData)
        {
            // Get PaymentType entity
            var entity = await context.PaymentTypes.Where(x => x.Id == data.Id).AsNoTracking().FirstOrDefaultAsync();

            // Checking db data and if not available insert to db
            if (entity == null)
            {
                // Skipping create date property on create
                await context.AddAsyncExt(data);
            }

            // Update record
            else if (_seedDataUpdate)
            {
                // Seeder not change Id property
                entity.Name = data.Name;
                // Skipping create date property on update
                await context.UpdateAsyncExt(entity);
            }
        }
    }

    /// <summary>
    /// Seed payment methods
    /// </summary>
    /// <returns> Task</returns>
    private async Task PaymentMethodSeeder(PrisarelContext context)
    {
        var seedData = new PaymentMethodDataSet().DataSet;
        foreach (var data in seedData)
        {
            // Get PaymentMethod entity
            var entity = await context.PaymentMethods.Where(x => x.SystemDefinedKey == data.SystemDefinedKey).AsNoTracking().FirstOrDefaultAsync();

            // Checking db data and if not available insert to db
            if (entity == null)
            {
                // Skipping create date property on create
                await context.AddAsyncExt(data);
            }

            // Update record
            else if (_seedDataUpdate)
            {
                entity.Name = data.Name;
                entity.UsePayment = data.UsePayment;
                entity.UseTakeaway = data.UseTakeaway;
                entity.SystemDefined = data.SystemDefined;
                // This assumes that payment source ids in the seed data equal the stored ones;
                // PaymentSourceSeeder matches and inserts sources by Id.
                entity.PaymentSourceId = data.PaymentSourceId;
                entity.CustomerSelect = data.CustomerSelect;
                // Skipping create date property on update
                await context.UpdateAsyncExt(entity);
            }
        }
    }

    /// <summary>
    /// Seed payment sources
    /// </summary>
    /// <returns> Task</returns>
    private async Task PaymentSourceSeeder(PrisarelContext context)
    {
        var seedData = new PaymentSourceDataSet().DataSet;
        foreach (var data in seedData)
        {
            // Get PaymentSource entity
            var entity = await context.PaymentSources.Where(x => x.Id == data.Id).AsNoTracking().FirstOrDefaultAsync();

            // Checking db data and if not available insert to db
            if (entity == null)
            {
                // Skipping create date property on create
                await context.AddAsyncExt(data);
            }

            // Update record
            else if (_seedDataUpdate)
            {
                // Seeder not change Id property
                entity.Name = data.Name;
                // Skipping create date property on update
                await context.UpdateAsyncExt(entity);
            }
        }
    }

    /// <summary>
    /// Seed Authority Claim types
    /// </summary>
    /// <returns> Task</returns>
    private async Task AuthorityClaimSeeder(PrisarelContext context)
    {
        var seedData = new AuthorityClaimDataSet().DataSet;
        var entities = await context.AuthorityClaims.AsNoTracking().ToListAsync();
        foreach (var data in seedData)
        {
            var existingRecord = entities.FirstOrDefault(x => x.Id == data.Id);
            if (existingRecord == null)
                context.Add(data);
            else if (_seedDataUpdate)
            {
                existingRecord.Claim = data.Claim;
                existingRecord.ClaimType = data.ClaimType;
                context.Update(existingRecord);
            }
        }

        await context.SaveChangesAsync();
    }

    /// <summary>
    /// Seed order types
    /// </summary>
    /// <returns> Task</returns>
    private async Task OrderTypeSeeder(PrisarelContext context)
    {
        var seedData = new OrderTypeDataSet().DataSet;
        foreach (var data in seedData)
        {
            // Get OrderType entity
            var entity = await context.OrderTypes.Where(x => x.Id == data.Id).AsNoTracking().FirstOrDefaultAsync();

            // Checking db data and if not available insert to db
            if (entity == null)
            {
                // Skipping create date property on create
                await context.AddAsyncExt(data);
            }

            // Update record
            else if (_seedDataUpdate)
            {
                entity.Type = data.Type;
                // Skipping create date property on update
                await context.UpdateAsyncExt(entity);
            }
        }
    }

    /// <summary>
    /// Seed order sources
    /// </summary>
    /// <returns> Task</returns>
    private async Task OrderSourceSeeder(PrisarelContext context)
    {
        var seedData = OrderSourceDataSet.DataSet;
        // Unlike the seeders above, order sources are refreshed on every run, whatever
        // _seedDataUpdate says.
        var entities = await context.OrderSources.AsNoTracking().ToListAsync();
        foreach (var data in seedData)
        {
            var existingRecord = entities.FirstOrDefault(x => x.Id == data.Id);
            if (existingRecord == null)
                await context.AddAsync(data);
            else
            {
                existingRecord.Source = data.Source;
                // DisplayOrder is reset to the seed value on each run.
                existingRecord.DisplayOrder = data.DisplayOrder;
                context.Update(existingRecord);
            }
        }

        await context.SaveChangesAsync();
    }

    /// <summary>
    /// Seed order statuses
    /// </summary>
    /// <returns> Task</returns>
    private async Task OrderStatusSeeder(PrisarelContext context)
    {
        var seedData = new OrderStatusDataSet().DataSet;
        foreach (var data in seedData)
        {
            // Get OrderStatus entity
            var entity = await context.OrderStatuses.Where(x => x.Id == data.Id).AsNoTracking().FirstOrDefaultAsync();

            // Checking db data and if not available insert to db
            if (entity == null)
            {
                // Skipping create date property on create
                await context.AddAsyncExt(data);
            }

            // Update record
            else if (_seedDataUpdate)
            {
                entity.Status = data.Status;
                // Skipping create date property on update
                await context.UpdateAsyncExt(entity);
            }
        }
    }

    /// <summary>
    /// Seed order item statuses
    /// </summary>
    /// <returns> Task</returns>
    private async Task OrderItemStatusSeeder(PrisarelContext context)
    {
        var seedData = new OrderItemStatusDataSet().DataSet;
        foreach (var data in seedData)
        {
            // Get OrderItemStatus entity
            var entity = await context.OrderItemStatuses.Where(x => x.Id == data.Id).AsNoTracking().FirstOrDefaultAsync();

            // Checking db data and if not available insert to db
            if (entity == null)
            {
                // Skipping create date property on create
                await context.AddAsyncExt(data);
            }

            // Update record
            else if (_seedDataUpdate)
            {
                entity.Status = data.Status;
                // Skipping create date property on update
                await context.UpdateAsyncExt(entity);
            }
        }
    }

    /// <summary>
    /// Seed table statuses
    /// </summary>
    /// <returns> Task</returns>
    private async Task TableStatusSeeder(PrisarelContext context)
    {
        var seedData = new TableStatusesDataSet().DataSet;
        foreach (var data in seedData)
        {
            // Get TableStatus entity
            var entity = await context.TableStatuses.Where(x => x.Id == data.Id).AsNoTracking().FirstOrDefaultAsync();

            // Checking db data and if not available insert to db
            if (entity == null)
            {
                // Skipping create date property on create
                await context.AddAsyncExt(data);
            }

            // Update record
            else if (_seedDataUpdate)
            {
                entity.Status = data.Status;
                // Skipping create date property on update
                await context.UpdateAsyncExt(entity);
            }
        }
    }

    /// <summary>
    /// Seed payment tools
    /// </summary>
    /// <returns> Task</returns>
    private async Task PaymentToolSeeder(PrisarelContext context)
    {
        var seedData = new PaymentToolDataSet().DataSet;
        foreach (var data in seedData)
        {
            // Get PaymentMethod records
            var paymentMethodIds = await context.PaymentMethods.AsNoTracking().ToListAsync();

            // Get PaymentTool entity
            var entity = await context.PaymentTools.Where(x => x.SystemDefinedKey == data.SystemDefinedKey).AsNoTracking().FirstOrDefaultAsync();

            // Checking db data and if not available insert to db
            if (entity == null)
            {
                // In the seed data, PaymentMethodId holds the method's SystemDefinedKey, and here
                // it is replaced with the stored Id. When no method has that key, the type's
                // default value is stored.
                data.PaymentMethodId =  paymentMethodIds.Where(x => x.SystemDefinedKey == data.PaymentMethodId).Select(y => y.Id).FirstOrDefault();
                await context.AddAsyncExt(data);
            }

            // Update record
            else if (_seedDataUpdate)
            {
                entity.Name = data.Name;
                // The refresh does the same key-to-Id translation as the insert, so the seed value
                // is never written as is.
                entity.PaymentMethodId = paymentMethodIds.Where(x => x.SystemDefinedKey == data.PaymentMethodId).Select(y => y.Id).FirstOrDefault();
                await context.UpdateAsyncExt(entity);
            }
        }
    }

    /// <summary>
    /// Seed report records
    /// </summary>
    /// <returns> Task</returns>
    private async Task PelvetroReportSeeder(PrisarelContext context)
    {
        var seedData = PelvetroReportDataSet.DataSet;
        // Only template reports are loaded. Non-template rows never match and are never touched.
        var existingData = await
            context.PelvetroReports.Where(x => x.IsTemplate == true).AsNoTracking().ToListAsync();
        foreach (var data in seedData)
        {
            var existingRecord = existingData.FirstOrDefault(x => x.SystemDefinedKey == data.SystemDefinedKey && x.OrganizationId == null);

            // The embedded resource is read for every seed entry, so a missing SeedFileName
            // resource fails the whole transaction.
            var reportContent = PelvetroReportDataSet.ReadContentFromResource(data.SeedFileName);

            if (existingRecord == null)
            {
                data.CreateDate = DateTime.Now;
                data.Content = reportContent;
                await context.AddAsyncExt(data);
            }
            else
            {
                // Report templates are always refreshed, whatever _seedDataUpdate says. Content is
                // replaced with the resource text, which drops any edits made to a template in the
                // database.
                existingRecord.Name = data.Name;
                existingRecord.Content = reportContent;
                existingRecord.ReportCategoryEnum = data.ReportCategoryEnum;
                existingRecord.ReportTypeEnum = data.ReportTypeEnum;
                existingRecord.IsTemplate = data.IsTemplate;
                existingRecord.SeedFileName = data.SeedFileName;
                // UpdateDate is set with local server time. CreateDate is left unchanged on
                // refresh.
                existingRecord.UpdateDate = DateTime.Now;
                context.Update(existingRecord);
            }
        }

        await context.SaveChangesAsync();
    }

    /// <summary>
    /// Seed report types
    /// </summary>
    /// <returns> Task</returns>
    private async Task PelvetroReportTypesSeeder(PrisarelContext context)
    {
        var seedData = PelvetroReportType.DataSet;
        // Report types, report categories and printer types are matched by Id and always
        // refreshed, but only their Name is copied.
        var entities = await context.PelvetroReportTypes.AsNoTracking().ToListAsync();
        foreach (var data in seedData)
        {
            var existingRecord = entities.FirstOrDefault(x => x.Id == data.Id);
            if (existingRecord == null)
                await context.AddAsync(data);
            else
            {
                existingRecord.Name = data.Name;
                context.Update(existingRecord);
            }
        }

        await context.SaveChangesAsync();
    }

    /// <summary>
    /// Seed report categories
    /// </summary>
    /// <returns> Task</returns>
    private async Task PelvetroReportCategoriesSeeder(PrisarelContext context)
    {
        var seedData = PelvetroReportCategory.DataSet;
        var entities = await context.PelvetroReportCategories.AsNoTracking().ToListAsync();
        foreach (var data in seedData)
        {
            var existingRecord = entities.FirstOrDefault(x => x.Id == data.Id);
            if (existingRecord == null)
                await context.AddAsync(data);
            else
            {
                existingRecord.Name = data.Name;
                context.Update(existingRecord);
            }
        }

        await context.SaveChangesAsync();
    }

    /// <summary>
    /// Seed printer types
    /// </summary>
    /// <returns> Task</returns>
    private async Task PrinterTypesSeeder(PrisarelContext context)
    {
        var seedData = PrinterTypes.DataSet;
        var entities = await context.PrinterTypes.AsNoTracking().ToListAsync();
        foreach (var data in seedData)
        {
            var existingRecord = entities.FirstOrDefault(x => x.Id == data.Id);
            if (existingRecord == null)
                await context.AddAsync(data);
            else
            {
                existingRecord.Name = data.Name;
                context.Update(existingRecord);
            }
        }

        await context.SaveChangesAsync();
    }

    /// <summary>
    /// Seed lookup items
    /// </summary>
    /// <returns> Task</returns>
    private async Task LookupItemsSeeder(PrisarelContext context)
    {
        // Lookup items are generated from enums, so adding an enum member adds a row on the next
        // run.
        var seedData = LookupItem.GetEnumsAsLookupItems();
        var entities = await context.LookupItems.AsNoTracking().ToListAsync();
        foreach (var data in seedData)
        {
            // Items are matched on Category, Code and Value together. Changing any of these
            // inserts a new row and leaves the old one in place; only Name is ever refreshed.
            var existingRecord = entities.FirstOrDefault(x => x.Category == data.Category && x.Code == data.Code && x.Value == data.Value);
            if (existingRecord == null)
                await context.AddAsync(data);
            else
            {
                existingRecord.Name = data.Name;
                context.Update(existingRecord);
            }
        }

        await context.SaveChangesAsync();
    }

    #endregion
}
