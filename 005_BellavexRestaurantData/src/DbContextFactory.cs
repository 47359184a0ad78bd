using System;
using System.IO;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.Extensions.Configuration;

namespace Bellavex.Restaurant.Data;

/// <summary>
/// Design-time factory used by EF Core tooling when running migrations; it can also rebuild a
/// context from the options of an existing one.
/// </summary>
public class DbContextFactory : IDesignTimeDbContextFactory<PrisarelContext>
{
	private readonly DbContextOptions _options;

	public DbContextFactory()
	{
	}

	/// <summary>
	/// Captures the options of a live context so CreateDbContext() can produce fresh contexts
	/// against the same database.
	/// </summary>
	public DbContextFactory(PrisarelContext context)
	{
		_options = context.ContextOptions;
	}

	public PrisarelContext CreateDbContext()
	{
		return new PrisarelContext(_options);
	}

    /// <summary>
    /// Called by the EF tools; args are ignored and the connection string named "MSSQL" is read
    /// from the migrator project's settings.
    /// </summary>
    public PrisarelContext CreateDbContext(string[] args)
    {
        var configuration = BuildConfiguration();
        var optionsBuilder = new DbContextOptionsBuilder<PrisarelContext>();
        optionsBuilder.UseSqlServer(configuration.GetConnectionString("MSSQL"));
                
        return  new PrisarelContext(optionsBuilder.Options);
    }

    private static IConfigurationRoot BuildConfiguration()
    {
        // Paths are resolved relative to the working directory, so the tools must run from a
        // sibling folder of the migrator project.
        var basePath = Path.Combine(Directory.GetCurrentDirectory(), "../Bellavex.Restoran.DbMigrator/");
        var environmentName = "Development";

        environmentName = "";

        // With no environment variable set, the empty fallback selects plain appsettings.json;
        // "Staging" would select appsettings.Staging.json.
        var environment = Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT") ?? environmentName;

        var settingsFile = string.IsNullOrWhiteSpace(environment)
            ? "appsettings.json"
            : $"appsettings.{environment}.json";

        Console.WriteLine("Base Path:" + basePath);
        Console.WriteLine("Will use settings file:" + settingsFile);

        // The file is not optional, so a missing settings file throws here rather than yielding a
        // null connection string.
        return new ConfigurationBuilder()
            .SetBasePath(basePath)
            .AddJsonFile(settingsFile, optional: false)
            .Build();
    }
}
