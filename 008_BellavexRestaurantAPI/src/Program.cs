/*
 * Entry point that prints a console banner and sets the working directory to the executable's
 * folder. It then creates the Serilog logger, builds the generic host and runs it. The host uses
 * Autofac as the container, supports running as a Windows service, uses Startup for the web host,
 * and has Serilog as its only logging provider. Host failures are logged, and the finally block
 * flushes the logger whether Run returns normally or throws.
 */
using Autofac.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting.WindowsServices;
using Serilog;
using Bellavex.Restaurant.Entity.Core.Logger;
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.API;

public static class Program
{
    /// <summary>
    /// Check windows firewall settings if it blocks response
    /// </summary>
    private static void Main(string[] args)
    {
        DisplayAppName();

        // The first command-line element is the process path, and its folder becomes the working
        // directory.
        var procDir = Environment.GetCommandLineArgs()[0];
        var workingDir = Path.GetDirectoryName(procDir) ?? string.Empty;

        // If no folder can be derived, the process exits with code 1 before any host is built.
        if (string.IsNullOrWhiteSpace(workingDir))
        {
            Log.Error("Current directory is null or empty");
            Environment.Exit(1);
        }

        // Must be before host builder
        Environment.CurrentDirectory = workingDir;

        // Configure Logging
        Log.Logger = AppLoggerConfiguration.CreateLogger();

        try
        {
            // Run blocks until the host shuts down, so the code after it runs only at process end.
            CreateHostBuilder(args).Build().Run();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Host terminated unexpectedly");
        }
        finally
        {
            // Flushes buffered log events both after a normal shutdown and after a failure.
            Log.CloseAndFlush();
        }
    }

    /// <summary>
    /// ClearProviders removes the default Microsoft logging providers, such as the console.
    /// UseSerilog with no arguments routes framework logging through the static Log.Logger that
    /// Main has already set.
    /// </summary>
    private static IHostBuilder CreateHostBuilder(string[] args) =>
        Host.CreateDefaultBuilder(args)
            .UseServiceProviderFactory(new AutofacServiceProviderFactory())
            .UseWindowsService()
            .ConfigureWebHostDefaults(webBuilder => { webBuilder.UseStartup<Startup>(); })
            .ConfigureLogging(config =>
            {
                // Log console output is unnecessary
                config.ClearProviders();
            })
            .UseSerilog();

    /// <summary>
    /// Writes a fixed colored banner, the current local time and a start message to the console
    /// before logging is configured.
    /// </summary>
    private static void DisplayAppName()
    {
        ConsoleUtilities.WriteLine(
            " _____                                     _            _____ _____ ",
            ConsoleColor.Magenta);
        ConsoleUtilities.WriteLine(
            "|  __ \\                                   | |     /\\   |  __ \\_   _|",
            ConsoleColor.Magenta);
        ConsoleUtilities.WriteLine(
            "| |__) |___  ___ _ __ ___   ___  _ __   __| |    /  \\  | |__) || |  ",
            ConsoleColor.Magenta);
        ConsoleUtilities.WriteLine(
            "|  _  // _ \\/ __| '_ ` _ \\ / _ \\| '_ \\ / _` |   / /\\ \\ |  ___/ | |  ",
            ConsoleColor.Magenta);
        ConsoleUtilities.WriteLine(
            "| | \\ \\  __/\\__ \\ | | | | | (_) | | | | (_| |  / ____ \\| |    _| |_ ",
            ConsoleColor.Magenta);
        ConsoleUtilities.WriteLine(
            "|_|  \\_\\___||___/_| |_| |_|\\___/|_| |_|\\__,_| /_/    \\_\\_|   |_____|",
            ConsoleColor.Magenta);

        Console.WriteLine();
        ConsoleUtilities.WriteLine($"| vendor.example | {DateTime.Now}", ConsoleColor.Magenta);
        ConsoleUtilities.WriteLine("Resmond Restoran API Started", ConsoleColor.Green);
    }
}
