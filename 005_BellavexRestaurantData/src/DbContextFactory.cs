using System;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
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

    /// <summary>
    /// Runs a report query (T-SQL) and maps its rows to T by column name (every property of T needs
    /// its column). Each arg adds a condition where the text has /*filters*/ (else at its end), its
    /// value always sent as a parameter: a key "alias.Column" compares for equality (IS NULL for a
    /// null value, IN for a comma-joined value), values like "%x%" are searched with LIKE, all of
    /// them joined by OR into one condition; a key that starts with "AND " is written as given,
    /// followed by the parameter ("AND x.Date >= ").
    /// </summary>
    public async Task<List<T>> ExecuteSql<T>(string sql, (string key, object? value)[] args)
    {
        await using var context = CreateDbContext();
        using var command = context.Database.GetDbConnection().CreateCommand();
        var parameters = new List<DbParameter>();
        string Parameter(object? value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = "@p" + parameters.Count;
            parameter.Value = value ?? DBNull.Value;
            parameters.Add(parameter);
            return parameter.ParameterName;
        }

        var filters = new StringBuilder();
        var searches = new List<string>();
        foreach (var (key, value) in args)
        {
            var column = key.Trim();
            if (column.StartsWith("AND ", StringComparison.OrdinalIgnoreCase))
                filters.Append($" {column} {Parameter(value)}");
            else if (!Regex.IsMatch(column, @"^\w+\.\w+$"))
                throw new ArgumentException($"Not a column: {key}", nameof(args));
            else if (value == null)
                filters.Append($" AND {column} IS NULL");
            else if (value is string like && like.Length > 1 && like.StartsWith('%') && like.EndsWith('%'))
                searches.Add($"{column} LIKE {Parameter(like)}");
            else if (value is string list && list.Contains(','))
                filters.Append($" AND {column} IN ({string.Join(", ", list.Split(',').Select(x => Parameter(x.Trim())))})");
            else
                filters.Append($" AND {column} = {Parameter(value)}");
        }
        if (searches.Count > 0)
            filters.Append($" AND ({string.Join(" OR ", searches)})");

        sql = sql.Contains(SqlFilters) ? sql.Replace(SqlFilters, filters.ToString()) : sql + filters;
        return await context.Database.SqlQueryRaw<T>(sql, parameters.ToArray()).ToListAsync();
    }

    /// <summary>Where ExecuteSql puts the conditions of its args.</summary>
    public const string SqlFilters = "/*filters*/";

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
