/*
 * A console program that prints a banner and moves to the executable's folder. It picks a JSON
 * settings file from the environment variable and sets up Serilog. It then builds a generic host
 * whose hosted service runs the application initializer and stops the host. The logger must be
 * configured before the host is built, because UseSerilog routes host logging through the static
 * Log.Logger.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Events;
using Serilog.Sinks.File;
using Serilog.Sinks.SystemConsole.Themes;
using Bellavex.Restaurant.Business;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Utils;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restoran.DbMigrator;

internal class Program
{
    private static async Task Main(string[] args)
    {
        DisplayAppName();
        // The first command-line argument is the executable path, so this yields its folder. A
        // missing folder becomes an empty string and ends the process with exit code 1.
        var currentDirectory = Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]) ?? string.Empty;
        if (string.IsNullOrWhiteSpace(currentDirectory))
        {
            Log.Error("Current directory is null or empty");
            Environment.Exit(1);
        }

        // Relative paths such as the settings file and the Logs folder now resolve against the
        // executable's folder, wherever the program was launched from.
        Environment.CurrentDirectory = currentDirectory!;

        const string env = "";
        // For example, Development selects appsettings.Development.json. When the variable is
        // unset or blank, the next lines fall back to appsettings.json.
        var environmentName = Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT") ?? env;
        var fileName = "appsettings." + environmentName + ".json";
        if (string.IsNullOrWhiteSpace(environmentName)) fileName = "appsettings.json";

        // Passing false for optional makes Build throw if the chosen file is absent.
        var configBuilder = new ConfigurationBuilder()
            .SetBasePath(Environment.CurrentDirectory)
            .AddJsonFile(fileName, false);

        Console.WriteLine("Current Directory:" + Environment.CurrentDirectory);
        Console.WriteLine("Will use settings file:" + fileName);

        var configuration = configBuilder.Build();

        ConfigLogger();

        // Runs until the hosted service calls StopApplication or the console sends a cancel
        // signal.
        await CreateHostBuilder(args, configuration).RunConsoleAsync(CancellationToken.None);
    }

    private static void ConfigLogger()
    {
        const string logTemplate =
            "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}";
        // The combined path names the log file itself inside a relative Logs folder.
        var logsFolder = Path.Combine(Directory.GetCurrentDirectory(), "Logs/bellavex_restoran_db_migrator.txt");
        // The default minimum level is Information. Microsoft sources are raised to Warning and
        // Bellavex.Restoran sources are lowered to Debug. Each sink writes asynchronously through
        // a 10000-event buffer. Files roll at 10485760 bytes (10 MiB), and 15 files are retained.
        Log.Logger = new LoggerConfiguration()
            .MinimumLevel.Information()
            .MinimumLevel.Override("Microsoft", LogEventLevel.Warning)
            .MinimumLevel.Override("Bellavex.Restoran", LogEventLevel.Debug)
            .Enrich.FromLogContext()
            .WriteTo.Async(c =>
                    c.File(logsFolder, rollOnFileSizeLimit: true,
                        outputTemplate: logTemplate, fileSizeLimitBytes: 10485760, retainedFileCountLimit: 15
                    )
                , bufferSize: 10000
            )
            .WriteTo.Async(c =>
                    c.Console(outputTemplate: logTemplate)
                , bufferSize: 10000
            )
            .CreateLogger();
    }

    private static IHostBuilder CreateHostBuilder(string[] args, IConfiguration configuration)
    {
        var connStr = configuration.GetConnectionString("MSSQL");

        // This separate Microsoft console logger factory is handed only to Entity Framework, so
        // its messages bypass the Serilog sinks.
        ILoggerFactory dbLoggerFactory = LoggerFactory.Create(builder =>
        {
            builder
                .AddConsole()
                .SetMinimumLevel(LogLevel.Information);
        });


        // Clearing the default providers and calling UseSerilog leaves Serilog as the host's only
        // logging pipeline.
        return Host.CreateDefaultBuilder(args)
            .ConfigureLogging((context, logging) => { logging.ClearProviders(); })
            .UseSerilog()
            .ConfigureServices((_, services) =>
            {
                services.AddTransient<ICurrentUser, DbMigratorCurrentUser>();
                BusinessLayerDependencyInjection.Add(services, configuration);

                services.AddScoped<ApplicationInitializer>();
                services.AddSingleton(configuration);
                services.AddHostedService<DbMigratorHostedService>();
                // The context is registered as transient and its options as scoped, so each
                // resolution gets a new context.
                services.AddDbContext<PrisarelContext>(options =>
                    {
                        options.UseLoggerFactory(dbLoggerFactory)
                            .EnableDetailedErrors()
                            .UseSqlServer(connStr, mssql =>
                            {
                                // Migrations are looked up in the same assembly that defines the
                                // context.
                                mssql.MigrationsAssembly(typeof(PrisarelContext).Assembly.FullName);
                            });
                    }
                    , ServiceLifetime.Transient, ServiceLifetime.Scoped);

                services.AddTransient<DbContextFactory>();
                services.AddScoped<DataChangeLogger>();

                services.AddHttpClient();
            });
    }

    /// <summary>
    /// Draws the ASCII-art title in magenta, followed by a line with the current local date and
    /// time.
    /// </summary>
    private static void DisplayAppName()
    {
        const ConsoleColor primaryColor = ConsoleColor.Magenta;
        ConsoleUtilities.WriteLine(@" _____                                     _   _____  _     __  __ _                 _             ", primaryColor);
        ConsoleUtilities.WriteLine(@"|  __ \                                   | | |  __ \| |   |  \/  (_)               | |            ", primaryColor);
        ConsoleUtilities.WriteLine(@"| |__) |___  ___ _ __ ___   ___  _ __   __| | | |  | | |__ | \  / |_  __ _ _ __ __ _| |_ ___  _ __ ", primaryColor);
        ConsoleUtilities.WriteLine(@"|  _  // _ \/ __| '_ ` _ \ / _ \| '_ \ / _` | | |  | | '_ \| |\/| | |/ _` | '__/ _` | __/ _ \| '__|", primaryColor);
        ConsoleUtilities.WriteLine(@"| | \ \  __/\__ \ | | | | | (_) | | | | (_| | | |__| | |_) | |  | | | (_| | | | (_| | || (_) | |   ", primaryColor);
        ConsoleUtilities.WriteLine(@"|_|  \_\___||___/_| |_| |_|\___/|_| |_|\__,_| |_____/|_.__/|_|  |_|_|\__, |_|  \__,_|\__\___/|_|   ", primaryColor);
        ConsoleUtilities.WriteLine(@"                                                                      __/ |                        ", primaryColor);
        ConsoleUtilities.WriteLine(@"                                                                     |___/                         ", primaryColor);

        Console.WriteLine();
        ConsoleUtilities.WriteLine($"| vendor.example | {DateTime.Now}", primaryColor);
        Console.WriteLine();
        Console.WriteLine();
    }
}
