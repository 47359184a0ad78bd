/*
 * Checks the database setup in two ways. One test counts seeded rows in the running test host,
 * runs ApplicationInitializer again in a fresh scope and expects every count unchanged. The other
 * starts the built migrator as a separate dotnet process on a new empty data directory and expects
 * its completion message and exit code 0.
 */
using System.Diagnostics;
using System.Reflection;
using Bellavex.Restaurant.Business;
using Bellavex.Restaurant.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

// Job P2: the migrator's ApplicationInitializer migrated and seeded the test host's empty database (company,
// organization, roles and claims, users, menu, report templates); a second run adds nothing twice. The built migrator
// does the same on an empty data folder and exits.
[Collection("api")]
public class MigratorTests(ApiHost api)
{
    [Fact]
    public async Task P2_the_seeded_setup_data_is_there_once_and_a_second_run_adds_nothing()
    {
        async Task<int[]> CountAsync()
        {
            using var scope = api.Services.CreateScope();
            var db = scope.ServiceProvider.GetRequiredService<PrisarelContext>();
            return new[] { await db.Companies.CountAsync(), await db.Organizations.CountAsync(), await db.Roles.CountAsync(),
                await db.RoleAuthorityClaims.CountAsync(), await db.Users.CountAsync(u => u.UserName == "admin"),
                await db.Menus.CountAsync(), await db.PelvetroReports.CountAsync(r => r.OrganizationId == 1) };
        }

        var before = await CountAsync();
        // Every count must be nonzero, or an unchanged count after the rerun would prove nothing.
        Assert.DoesNotContain(0, before);

        using (var scope = api.Services.CreateScope())
            await ActivatorUtilities.CreateInstance<ApplicationInitializer>(scope.ServiceProvider).StartAsync();

        Assert.Equal(before, await CountAsync());
    }

    [Fact]
    public async Task P2_the_migrator_seeds_an_empty_database_and_exits()
    {
        // Walks up from the test output folder to the solution root to find the migrator's build
        // output.
        var root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Bellavex.sln"))) root = Path.GetDirectoryName(root)!;
        // This assembly's build configuration picks the migrator's matching bin folder.
        var configuration = typeof(MigratorTests).Assembly.GetCustomAttribute<AssemblyConfigurationAttribute>()!.Configuration;
        var built = Path.Combine(root, "009_BellavexRestoranDbMigrator", "bin", configuration, "net8.0");
        var start = new ProcessStartInfo("dotnet", [Path.Combine(built, "Bellavex.Restoran.DbMigrator.dll")]) { WorkingDirectory = built, RedirectStandardOutput = true };
        // A new temporary data directory makes the migrator start on an empty database.
        start.Environment["SQLSERVER_DATA_DIR"] = Directory.CreateTempSubdirectory().FullName;
        using var migrator = Process.Start(start)!;
        // Output is read while waiting, so a full pipe cannot stall the child process.
        var output = migrator.StandardOutput.ReadToEndAsync();
        try
        {
            // After two minutes the wait is cancelled, which fails the test; finally kills the
            // process so none outlives the test.
            await migrator.WaitForExitAsync(new CancellationTokenSource(TimeSpan.FromMinutes(2)).Token);
        }
        finally
        {
            migrator.Kill();
        }
        Assert.Contains("Migrations and data seed completed", await output);
        Assert.Equal(0, migrator.ExitCode);
    }
}
