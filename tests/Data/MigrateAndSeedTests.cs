using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Data.Seed;
using Bellavex.Restaurant.Entity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging.Abstractions;

namespace Bellavex.Tests.Data;

// Job P2 (data layer): migrate an empty database to the current schema and seed it, on the SQL Server stand-in.
public class MigrateAndSeedTests
{
    [Fact]
    public async Task An_empty_database_is_migrated_and_seeded_once()
    {
        var database = Path.Combine(Directory.CreateTempSubdirectory().FullName, "BellavexRestaurant");
        var options = new DbContextOptionsBuilder<PrisarelContext>()
            .UseSqlServer($"Server=.;Database={database};Trusted_Connection=True").Options;
        await using var context = new PrisarelContext(options);
        context.Database.Migrate();
        Assert.Empty(context.Database.GetPendingMigrations());

        var configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?> { ["AppConfig:SeedDataUpdate"] = "true" }).Build();
        var seeder = new SetupSeeder(new DbContextFactory(context), configuration, NullLogger<SetupSeeder>.Instance);
        Assert.True(await seeder.SeedAsync());
        var counts = new[] { context.Languages.Count(), context.AuthorityClaims.Count(), context.PelvetroReports.Count(),
            context.PelvetroApiConfigs.Count(), context.TaxDefinitions.Count(), context.LookupItems.Count() };
        Assert.True(await seeder.SeedAsync());

        Assert.Equal(counts, new[] { context.Languages.Count(), context.AuthorityClaims.Count(), context.PelvetroReports.Count(),
            context.PelvetroApiConfigs.Count(), context.TaxDefinitions.Count(), context.LookupItems.Count() });
        Assert.Equal(new[] { 1, 88, 8, 1 }, counts[..4]);
        var apiConfig = context.PelvetroApiConfigs.Single();
        Assert.Equal(("TRY", "tr"), (apiConfig.CurrencyUnitCode, apiConfig.SystemLanguageCode));
        Assert.Equal("Türkçe", context.Languages.Single(x => x.Code == "TR").NativeName);
        Assert.Contains("\"Bands\"", context.PelvetroReports.Single(x => x.SeedFileName == "HESAP_FISI.mrt").ContentJson);

        Assert.True(await context.AddRangeAsyncExt(new List<TakeawayArea>
        {
            new() { Name = "Merkez", MinimumPrice = 12.50m, CreateDate = DateTime.Now, UpdateDate = DateTime.Now },
            new() { Name = "Sahil", MinimumPrice = 7.25m, CreateDate = DateTime.Now, UpdateDate = DateTime.Now },
        }));
        Assert.Equal(19.75m, await context.TakeawayAreas.SumAsync(x => x.MinimumPrice));
        Assert.Equal("Sahil", (await context.TakeawayAreas.OrderBy(x => x.MinimumPrice).FirstAsync()).Name);
    }
}
